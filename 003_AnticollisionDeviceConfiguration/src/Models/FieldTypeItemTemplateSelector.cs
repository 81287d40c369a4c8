using AnticollisionDataModel.Models;
using System.Windows;
using System.Windows.Controls;

namespace AnticollisionDeviceConfiguration.Models
{
    public class FieldTypeItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultTemplate { get; set; }
        public DataTemplate SelectedTemplate { get; set; }

        /// <summary>
        /// Falls back to DefaultTemplate for anything that is not a selected FieldTypeItem,
        /// including null or other item types.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is FieldTypeItem fieldTypeItem && fieldTypeItem.IsSelected)
            {
                return SelectedTemplate;
            }

            return DefaultTemplate;
        }
    }
}
