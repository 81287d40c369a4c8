using Prism.Events;

namespace PelroVo
{
    /// <summary>
    ///  This class is used for RawDataEvent
    /// </summary>
    public class RawDataVisibilityEvent : PubSubEvent { }
}
