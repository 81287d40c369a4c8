/*
 * Lets an enum value give its [Description] text directly, as EnumDescConverter reads it.
 */
using GallaVik.Converter;

namespace GallaVik.Extensions
{
    public static class EnumExtensions
    {
        public static string GetDescription(this System.Enum value)
        {
            return EnumDescConverter.GetDescription(value);
        }
    }
}
