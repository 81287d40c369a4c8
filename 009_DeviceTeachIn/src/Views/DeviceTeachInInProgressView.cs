/*
 * Hosts the teach-in progress screen. The parameterised constructor builds a
 * DeviceTeachInInProgressViewModel from the zone, field set, unit and reduction it is given, and
 * makes it the DataContext. Once the control is loaded, it hands its owning window to the view
 * model. StartTeachIn only forwards to the view model, so learning begins when the host calls it
 * and not when the view is constructed.
 */
using System.Diagnostics.CodeAnalysis;
using DeviceTeachIn.ViewModels;
using Prism.Events;
using Prism.Regions;
using System.Windows;
using System.Windows.Controls;
using WEnumerations;

namespace DeviceTeachIn.Views
{
    public partial class DeviceTeachInInProgressView : UserControl
    {
        private readonly DeviceTeachInInProgressViewModel _viewModel;
        public DeviceTeachInInProgressView()
        {
            InitializeComponent();
        }

        public DeviceTeachInInProgressView(IRegionManager regionManager, IEventAggregator eventAggregator,
            ZoneTypeEnum currentZoneType,
            int currentFieldSet,
          WUtils.MeasurmentUnit unit = WUtils.MeasurmentUnit.METRIC, double fieldReductionValue = 0)
        {
            InitializeComponent();

            _viewModel = new DeviceTeachInInProgressViewModel(
                regionManager, eventAggregator,
                currentZoneType, currentFieldSet,
                unit, fieldReductionValue
            );

            DataContext = _viewModel;
        }

        private void DeviceTeachInInProgressView_OnLoaded(object sender, RoutedEventArgs e)
        {
            ((DeviceTeachInInProgressViewModel)DataContext).CurrentWindow = Window.GetWindow(this);
        }

        public void StartTeachIn()
        {
            _viewModel.StartTeachIn();
        }
    }
}
