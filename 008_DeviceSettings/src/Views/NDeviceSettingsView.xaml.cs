/*
 * Code-behind of the dialog that lists the navigation sensor's settings; it only loads the XAML, and the rows
 * and commands come from the bound view model.
 */
using System.Windows.Controls;

namespace DeviceSettings.Views
{
    public partial class NDeviceSettingsView : UserControl
    {
        public NDeviceSettingsView()
        {
            InitializeComponent();
        }
    }
}
