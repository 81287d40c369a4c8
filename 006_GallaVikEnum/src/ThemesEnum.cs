/*
 * The colour themes of the program. Light is zero, the theme the registry gives when none was
 * stored; the value is written to the registry as an int.
 */
namespace GallaVik.Enum
{
    public enum ThemesEnum
    {
        Light,
        Dark,

        LIGHT = Light
    }
}
