/*
 * Asks the anticollision screen of the given mode to apply its settings to the sensor.
 */
using AntiCollision.Enum;
using Prism.Events;

namespace PelroVo
{
    public class ApplySettingsEvent : PubSubEvent<AntiCollisionScreenMode>
    {
    }
}
