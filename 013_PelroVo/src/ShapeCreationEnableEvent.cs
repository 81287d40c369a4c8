/*
 * Turns the drawing tools of the field editor on (true) or off (false).
 */
using Prism.Events;

namespace PelroVo
{
    public class ShapeCreationEnableEvent : PubSubEvent<bool>
    {
    }
}
