/*
 * Carries the field set tree after a field set was shown or hidden, so the editor redraws the
 * visible shapes.
 */
using GallaVik.Event;
using Prism.Events;

namespace PelroVo
{
    public class ShapeVisibilityEvent : PubSubEvent<ShapeVisibilityInfo>
    {
    }
}
