/*
 * Code-behind of the dialog that lists the raw data sensor's settings; it only loads the XAML, and the rows
 * and commands come from the bound view model.
 */
using System.Windows.Controls;

namespace DeviceSettings.Views
{
    public partial class DeviceSettingsView : UserControl
    {
        public DeviceSettingsView()
        {
            InitializeComponent();
        }
    }
}
