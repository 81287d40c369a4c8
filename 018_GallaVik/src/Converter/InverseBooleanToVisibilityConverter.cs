/*
 * Inverts a boolean for WPF visibility bindings: true collapses the element, while false or any
 * non-boolean shows it.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace GallaVik.Converter
{
    public class InverseBooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool boolValue)
            {
                return boolValue ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            }

            return System.Windows.Visibility.Visible; // Default to visible if the value is not a boolean
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is System.Windows.Visibility visibility)
            {
                // Both Hidden and Collapsed map back to true, so a Hidden value does not
                // round-trip; Convert never yields Hidden.
                return visibility != System.Windows.Visibility.Visible; // True if Hidden or Collapsed, false if Visible
            }

            return false; // Default to false if the value is not a Visibility enum
        }
    }
}
