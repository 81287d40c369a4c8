/*
 * The raw-data sensor's side panel. Like the anticollision panel, the view builds its own view
 * model from the event aggregator, the region manager and the configuration helper that the
 * container hands to it, and shows it through its bindings.
 */
using System.Windows.Controls;
using GallaVik.Configuration;
using Prism.Events;
using Prism.Regions;
using RawDataDeviceConfiguration.ViewModels;

namespace RawDataDeviceConfiguration.Views
{
    public partial class RawDataDeviceConfigurationView : UserControl
    {
        private readonly RawDataDeviceConfigurationViewModel _viewModel;

        public RawDataDeviceConfigurationView(IEventAggregator eventAggregator, IRegionManager regionManager, ConfigurationHelper configHelper)
        {
            InitializeComponent();

            _viewModel = new RawDataDeviceConfigurationViewModel(eventAggregator, regionManager, configHelper);
            DataContext = _viewModel;
        }
    }
}
