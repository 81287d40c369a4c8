/*
 * Published once a logo has been written to the sensor, so the device details read it back.
 */
using Prism.Events;

namespace PelroVo
{
    public class SentLogoToDevice : PubSubEvent
    {
    }
}
