/*
 * Stands in for the sensor vendor's communication status; it is not the vendor's code. Initialize
 * returns one and CommunicationEvent carries one: the link state and one entry per data channel.
 */
using System.Collections.Generic;
using WEnumerations;

namespace WUtils
{
    public class WCommunicationStatus
    {
        internal WCommunicationStatus(ConnectionStatusEnum status, List<WChannelStatus> channels)
        {
            Status = status;
            Channels = channels;
        }

        public ConnectionStatusEnum Status { get; }

        public List<WChannelStatus> Channels { get; }
    }
}
