using GallaVik.Wizard;
using Prism.Events;

namespace PelroVo
{
    /// <summary>
    /// Prism event whose payload is a ConnectionHistoryWrapper; subscribers receive the same
    /// instance the publisher passed.
    /// </summary>
    public class ConnectionInformationEvent : PubSubEvent<ConnectionHistoryWrapper>
    {
        public ConnectionInformationEvent()
        { }
    }
}
