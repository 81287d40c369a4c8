/*
 * Code-behind for the settings view; it only loads the XAML, and all data, commands and validation
 * come from the bound view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GallaVik.Singletons;


namespace NetworkSettings.Views
{
    /// <summary>
    /// Interaction logic for NetworkSettingsView.xaml
    /// </summary>
    public partial class NetworkSettingsView : UserControl
    {
        public NetworkSettingsView()
        {
            InitializeComponent();
        }
    }
}
