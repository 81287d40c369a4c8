/*
 * Asks the shell to switch to the given colour theme.
 */
using GallaVik.Enum;
using Prism.Events;

namespace PelroVo
{
    public class ChangeThemeEvent : PubSubEvent<ThemesEnum>
    {
    }
}
