/*
 * Code-behind of the device details dialog; it only loads the XAML, and the tabs' data and
 * commands come from the bound view model.
 */
using System.Windows.Controls;

namespace DeviceDetailsWindow.Views
{
    public partial class DeviceDetailsWindowView : UserControl
    {
        public DeviceDetailsWindowView()
        {
            InitializeComponent();
        }
    }
}
