/*
 * Code-behind for the device properties view; it only loads the XAML, and all data and commands
 * come from the bound view model.
 */
using GallaVik.Singletons;
using LanguageSupport.Properties;
using System.Windows.Controls;

namespace DeviceProperties.Views
{
    /// <summary>
    /// Interaktionslogik für DevicePropertiesView.xaml
    /// </summary>
    public partial class DevicePropertiesView : UserControl
    {
        public DevicePropertiesView()
        {
            InitializeComponent();
        }
    }
}
