using AntiCollision.Enum;
using Prism.Events;

namespace AnticollisionsystemEvents
{
    /// <summary>
    /// The screen mode lets subscribers act only on resets meant for their own screen.
    /// </summary>
    public class ResetAntiCollisionDeviceEvent : PubSubEvent<AntiCollisionScreenMode>
    {

    }
}
