/*
 * Carries each new state that the sensor's communication reports (connected, reconnecting, ...).
 */
using Prism.Events;
using WEnumerations;

namespace PelroVo
{
    public class ConnectionStatusChangeEvent : PubSubEvent<ConnectionStatusEnum>
    {
    }
}
