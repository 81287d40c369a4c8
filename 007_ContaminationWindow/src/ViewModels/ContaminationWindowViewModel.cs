/*
 * Feeds the contamination gauge (Window IQ) of the connected sensor. The sensor is the one of the
 * product family selected in AppState. UpdateSensorData, which the view calls every half second,
 * reads the window's contamination status through the SDK and spreads it, in percent, over the
 * gauge's 132 segments per ring, from the gauge's left end to its right end: the outer Tx ring
 * shows the areas left, middle and right (44 segments each), the inner Rx ring the zones Z1 to Z6
 * (22 segments each). While the sensor is not connected the values stay as they were.
 */
using DialogWindow.Dialogs.DialogService;
using GallaVik.Singletons;
using LanguageSupport.Properties;
using Prism.Events;
using Prism.Regions;
using TaltaNia;

namespace ContaminationWindow.ViewModels
{
    public class ContaminationWindowViewModel : DialogViewModelBase
    {
        /// <summary>
        /// Segments per ring of the gauge.
        /// </summary>
        public const int SegmentCount = 132;

        private IRegionManager _regionManager;
        private IEventAggregator _eventAggregator;
        private TaltaNiaSensor _sensorWrapper;

        public ContaminationWindowViewModel(IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
            Title = Resources.NAVIGATION_WINDOWS_IQ;

            _sensorWrapper = AppState.SensorOfFamily(AppState.Instance.SelectedDevice?.ProductType);
        }

        /// <summary>
        /// Contamination of the transmitter window per segment of the outer ring, in percent.
        /// </summary>
        public uint[] TxValues { get; } = new uint[SegmentCount];

        /// <summary>
        /// Contamination of the receiver window per segment of the inner ring, in percent.
        /// </summary>
        public uint[] RxValues { get; } = new uint[SegmentCount];

        /// <summary>
        /// Reads the contamination status of the connected sensor into TxValues and RxValues.
        /// </summary>
        public void UpdateSensorData()
        {
            if (_sensorWrapper == null || _sensorWrapper.Communication == null || !_sensorWrapper.Communication.IsConnected())
            {
                return;
            }

            using (WContaminationStatus status = _sensorWrapper.GetContaminationStatus())
            {
                Spread(TxValues, status.DataLeft, status.DataMiddle, status.DataRight);
                Spread(RxValues, status.Z1, status.Z2, status.Z3, status.Z4, status.Z5, status.Z6);
            }
        }

        /// <summary>
        /// Gives each area an equal run of segments, in the order given.
        /// </summary>
        private static void Spread(uint[] segments, params int[] areas)
        {
            int perArea = segments.Length / areas.Length;
            for (int i = 0; i < segments.Length; i++)
            {
                segments[i] = (uint)areas[i / perArea];
            }
        }
    }
}
