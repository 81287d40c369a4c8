using Prism.Events;

namespace AnticollisionsystemEvents
{
    /// <summary>
    /// Unlike the apply toggle, carries no screen mode, so all subscribers receive the same state.
    /// </summary>
    public class ToggleResetButtonEvent : PubSubEvent<bool>
    {

    }
}
