/*
 * Carries the display mode just applied to the sensor's screen.
 */
using Prism.Events;
using WEnumerations;

namespace PelroVo
{
    public class DisplaySettingEvent : PubSubEvent<DisplayMode>
    {
    }
}
