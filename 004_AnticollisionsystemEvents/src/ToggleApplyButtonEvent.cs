using AntiCollision.Enum;
using Prism.Events;

namespace AnticollisionsystemEvents
{
    /// <summary>
    /// Tuple of the enabled state and the screen mode it applies to.
    /// </summary>
    public class ToggleApplyButtonEvent : PubSubEvent<(bool, AntiCollisionScreenMode)>
    {

    }
}
