/*
 * Published by the shell once the new theme's resources are in place, so views refresh the brushes
 * they read from code.
 */
using Prism.Events;

namespace PelroVo
{
    public class ThemeChangedEvent : PubSubEvent
    {
    }
}
