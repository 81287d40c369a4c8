/*
 * Reads a number typed by the user. A comma and a point both count as the decimal separator, so
 * the text reads the same in every culture and a number shown with either separator reads back.
 */
using System.Globalization;

namespace GallaVik.Extensions
{
    public static class StringExtensions
    {
        public static bool TryConvertToDouble(this string value, out double result)
        {
            result = 0;
            return value != null && double.TryParse(value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }
    }
}
