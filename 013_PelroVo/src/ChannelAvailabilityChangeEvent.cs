/*
 * Carries the new data availability of the sensor channel in use when it changes.
 */
using Prism.Events;
using WEnumerations;

namespace PelroVo
{
    public class ChannelAvailabilityChangeEvent : PubSubEvent<DataAvailabilityEnum>
    {
    }
}
