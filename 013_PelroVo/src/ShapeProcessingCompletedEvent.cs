/*
 * Published once the field editor has drawn the field sets it was sent.
 */
using Prism.Events;

namespace PelroVo
{
    public class ShapeProcessingCompletedEvent : PubSubEvent
    {
    }
}
