/*
 * Reports the active customization; the getter always returns the same fixed enum value.
 */
using GallaVik.Enum;

namespace GallaVik.Singletons
{
    public  static class   Environments
    {
        public static CustomizationEnum Current
        {
            get
            {
                return CustomizationEnum.Quavovik;
            }
        }

    }

}
