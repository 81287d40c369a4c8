using AnticollisionDataModel.TeachInModel;
using Prism.Events;

namespace PelroVo
{
    /// <summary>
    /// Carries a TeachInDto to subscribers; the type, not the namespace, is what the Prism event
    /// aggregator keys on.
    /// </summary>
    public class TeachInStatusEvent : PubSubEvent<TeachInDto>
    {
    }
}
