/*
 * Code-behind for the settings view; it loads the XAML and hands each change of a row's validity
 * to the view model's CheckChangeCommand. All data, commands and validation come from the bound
 * view model.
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

        /// <summary>
        /// A row's value turned invalid or valid again: the view model enables Save only while
        /// every row is valid.
        /// </summary>
        private void DataGrid_ValidationError(object sender, ValidationErrorEventArgs e)
        {
            (DataContext as NetworkSettings.ViewModels.NetworkSettingsViewModel)?.CheckChangeCommand.Execute();
        }
    }
}
