/*
 * The customer customizations the program can be built for.
 */
namespace GallaVik.Enum
{
    public enum CustomizationEnum
    {
        Quavovik
    }
}
