/*
 * Pairs a field set with one of its fields, the parameter the panel's "delete field" command
 * takes: values[0] is the ParentNode, values[1] the ChildNode.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using AnticollisionDataModel.Models;

namespace AnticollisionDeviceConfiguration.Converters
{
    public class FieldOfFieldSetConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return Tuple.Create(values[0] as ParentNode, values[1] as ChildNode);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
