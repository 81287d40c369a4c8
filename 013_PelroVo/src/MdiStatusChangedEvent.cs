using GallaVik.Enum;
using Prism.Events;

namespace PelroVo
{
    /// <summary>
    /// Prism event carrying an MDIStatusEnum value; relies on the implicit parameterless
    /// constructor.
    /// </summary>
    public class MdiStatusChangedEvent : PubSubEvent<MDIStatusEnum> { }
}
