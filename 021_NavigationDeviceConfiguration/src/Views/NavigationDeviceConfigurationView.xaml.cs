/*
 * Code-behind of the navigation sensor's side panel. Like the anticollision panel, the view builds
 * its own view model from the services the container hands it, and the view model's fields and
 * commands are bound in the XAML.
 */
using GallaVik.Configuration;
using NavigationDeviceConfiguration.ViewModels;
using Prism.Events;
using Prism.Regions;
using System.Windows.Controls;

namespace NavigationDeviceConfiguration.Views
{
    /// <summary>
    /// Interaction logic for NavigationDeviceConfigurationView.xaml
    /// </summary>
    public partial class NavigationDeviceConfigurationView : UserControl
    {
        private NavigationDeviceConfigurationViewModel _viewModel;

        public NavigationDeviceConfigurationView(IEventAggregator eventAggregator, IRegionManager regionManager, ConfigurationHelper pConfigHelper)
        {
            InitializeComponent();

            _viewModel = new NavigationDeviceConfigurationViewModel(eventAggregator, regionManager, pConfigHelper);
            this.DataContext = _viewModel;
        }
    }
}
