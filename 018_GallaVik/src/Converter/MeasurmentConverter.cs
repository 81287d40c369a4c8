/*
 * Converts lengths given in millimetres to inches.
 */
namespace GallaVik.Converter
{
    public static class MeasurmentConverter
    {
        private const double MillimetersPerInch = 25.4;

        public static double ToInches(double millimeters)
        {
            return millimeters / MillimetersPerInch;
        }
    }
}
