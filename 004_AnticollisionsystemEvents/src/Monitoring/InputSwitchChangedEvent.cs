using Prism.Events;

namespace AnticollisionsystemEvents.Monitoring
{
    /// <summary>
    /// Named tuple elements First and Second are the two switch states.
    /// </summary>
    public class InputSwitchChangedEvent : PubSubEvent<(bool First,bool Second)>
    {

    }
}
