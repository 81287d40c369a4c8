/*
 * Stands in for one channel entry of the sensor vendor's communication status; it is not the
 * vendor's code. Callers read its transport and whether measurement data flows on it.
 */
using WEnumerations;

namespace WUtils
{
    public class WChannelStatus
    {
        internal WChannelStatus(ChannelTypeEnum type, DataAvailabilityEnum rawDataAvailability)
        {
            Type = type;
            RawDataAvailability = rawDataAvailability;
        }

        public ChannelTypeEnum Type { get; }

        public DataAvailabilityEnum RawDataAvailability { get; }
    }
}
