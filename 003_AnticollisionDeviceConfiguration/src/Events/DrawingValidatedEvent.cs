using GallaVik.GlobalVariables;
using Prism.Events;

namespace AnticollisionDeviceConfiguration.Events
{
    /// <summary>
    /// Payload is the NodeIndex of the node whose drawing passed validation.
    /// </summary>
    public class DrawingValidatedEvent : PubSubEvent<NodeIndex> { }
}
