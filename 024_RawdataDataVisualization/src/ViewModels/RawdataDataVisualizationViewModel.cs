using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Telerik.Charting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Data;
using WUtils;
using TaltaNia;
using WEnumerations;
using WRecorder;
using PelroVo;
using GallaVik.Configuration;
using GallaVik.Connection;
using GallaVik.Enum;
using GallaVik.Menu;
using GallaVik.Plotter;
using GallaVik.Recorder;
using GallaVik.Singletons;
using RawdataDataVisualization.Models;
using DialogWindow.Dialogs.DialogService;
using DeviceDetailsWindow.ViewModels;
using CustomInteractiveMessageBoxPopup.ViewModels;

namespace RawdataDataVisualization.ViewModels
{
    public class RawdataDataVisualizationViewModel : BindableBase
    {

        /// <summary>
        /// Static, so every instance shares the stop signal for the read loop.
        /// </summary>
        private static bool _exitMDILoop = false;

        /// <summary>
        /// Dictionary with mapping of LED Color to SolidColorBrush 
        /// </summary>
        private static readonly Dictionary<LedColor, SolidColorBrush> _ledColorMap = new Dictionary<LedColor, SolidColorBrush>()
        {
            { LedColor.GREEN, (SolidColorBrush)Application.Current.Resources["GreenLEDColor"] },
            { LedColor.ORANGE, (SolidColorBrush)Application.Current.Resources["OrangeLEDColor"] },
            { LedColor.RED, (SolidColorBrush)Application.Current.Resources["RedLEDColor"] },
            { LedColor.BLUE, (SolidColorBrush)Application.Current.Resources["BlueLEDColor"] },
            { LedColor.NOCOLOR, (SolidColorBrush)Application.Current.Resources["DisabledLEDColor"] }
        };

        private const double ZOOM_SEED = 1;
        /// <summary>
        /// Default axis half-range, and the numerator of the basic zoom: range 3000 gives zoom 10.
        /// </summary>
        private const double AXIS_DEFAULT = -30000;
        private const int REFLECTOR_MIN_VALUE = 3700;

        /// <summary>
        /// Data used to share MDI data status between viewmodels
        /// </summary>
        public MDIStatusEnum CurrentMDIStatus { get; set; }

        public RadCartesianChart Chart { get; set; }

        public DataGrid RealTimeGrid { get; set; }

        private IEventAggregator _eventAggregator;
        private IRegionManager _regionManager;
        private GraphPlotInformation _mousePlotInfo;
        private DataTuple _telerikMousePlotInfo;
        private TaltaNia.TaltaNiaSensor _sensorWrapper;
        private bool _isPlayButtonVisible;
        private ConfigurationHelper _configHelper;
        private bool _exitRealTimeMeasurement;
        private bool _isRealTimeMeasurementStarted;
        private readonly object _consumerLock = new object();
        private bool _isConsumerRunning;
        private double _rotationAngleInRadian;
        private bool isMirrorActivated;
        private bool _isReconnecting;
        private bool _isFilterDataPointsActivated;
        private bool _isHighlightDataPointsActivated;
        private MeasurmentUnit _measurementUnit;
        private CoordinatesTypeEnum _coordinateType;
        private Visibility _highlightReflectorsCheckVisibility;
        private GraphTypeEnum _currentGraphType;
        private bool _unitChanged;

        public Point LastMouseWheelPosition = new Point(0, 0);
        private bool _executeBasicZoom = true;

        SubscriptionToken _factorySettingStopMdiEventToken;
        SubscriptionToken _factorySettingStartMdiEventToken;
        SubscriptionToken _zoomInEventToken;
        SubscriptionToken _zoomOutEventToken;
        SubscriptionToken _realtimeStatusChangeEventToken;
        SubscriptionToken _dataRecorderEventToken;
        SubscriptionToken _menuActionsEventToken;
        SubscriptionToken _orientationChangeEventToken;
        SubscriptionToken _mirrorEventToken;
        SubscriptionToken _graphTypeChangeEventToken;
        SubscriptionToken _settingsEventToken; // For unit change fixes
        SubscriptionToken _fitToScreenEventToken;
        SubscriptionToken _resetViewEventToken;
        SubscriptionToken _unitChangeToken;
        SubscriptionToken _gridVisibilityEventToken;
        SubscriptionToken _axisVisibilityEventToken;
        SubscriptionToken _highlightReflectorsVisibilityEventToken;
        SubscriptionToken _lEDStatusTaskChangeEventToken;
        RadObservableCollection<GraphPlotInformation> _totalAsyncData;

        public GraphPlotInformation MousePlotInfo
        {
            get => _mousePlotInfo;
            set
            {
                SetProperty(ref _mousePlotInfo, value);
                // A point without coordinates hides the status readout instead of showing stale
                // values.
                if (_mousePlotInfo != null && _mousePlotInfo.XValue != null && _mousePlotInfo.YValue != null)
                {
                    StatusDataVisibility = Visibility.Visible;

                    SetMousePlotInfoXYString(_mousePlotInfo.XValue.Value, _mousePlotInfo.YValue.Value, _mousePlotInfo.Distance);
                }
                else
                {
                    StatusDataVisibility = Visibility.Hidden;
                }
            }
        }

        public DataTuple TelerikMousePlotInfo
        {
            get => _telerikMousePlotInfo;
            set
            {
                SetProperty(ref _telerikMousePlotInfo, value);
                if (_telerikMousePlotInfo != null && _telerikMousePlotInfo.FirstValue != null && _telerikMousePlotInfo.SecondValue != null)
                {
                    StatusDataVisibility = Visibility.Visible;

                    SetTelerikMousePlotInfo((double)_telerikMousePlotInfo.FirstValue, (double)_telerikMousePlotInfo.SecondValue);
                }
                else
                {
                    StatusDataVisibility = Visibility.Hidden;
                }
            }
        }
        public bool IsReconnecting
        {
            get { return _isReconnecting; }
            set
            {
                SetProperty(ref _isReconnecting, value);
                // Reconnecting stops LED polling immediately. Clearing the flag restarts it,
                // subject to the single-loop guard.
                if (value)
                {
                    StopLedsStatusRunning(); // Stop the LED update immediatly when the device is reconnecting
                }
                else
                {
                    StartLedsStatusRunning();  // if it's not reconnecting anymore, relaunch to get LED status 
                }

            }
        }

        /// <summary>
        /// Defines the state of the mouse when on the graph
        /// the value is relative to the sensor
        /// </summary>
        private string _mousePlotInfoYString;
        public string MousePlotInfoYString
        {
            get => _mousePlotInfoYString;
            set => SetProperty(ref _mousePlotInfoYString, value);
        }

        private string _mousePlotInfoXString;
        public string MousePlotInfoXString
        {
            get => _mousePlotInfoXString;
            set => SetProperty(ref _mousePlotInfoXString, value);
        }

        public string _rulerDistanceMeasureText = null;

        public string RulerDistanceMeasureText
        {
            get => _rulerDistanceMeasureText;
            set
            {
                // The unit suffix is added on every set, so the stored text always includes the
                // unit name.
                if (_measurementUnit == MeasurmentUnit.MILLIMETERS)
                {
                    value = value + " " + LanguageSupport.Properties.Resources.GENERAL_UNIT_MM;
                }
                else
                {
                    value = value + " " + LanguageSupport.Properties.Resources.GENERAL_UNIT_INCH;
                }

                SetProperty(ref _rulerDistanceMeasureText, value);
            }
        }

        public double _rulerDistanceMeasure = 0;

        public double RulerDistanceMeasure
        {
            get => _rulerDistanceMeasure;
            set
            {
                // Formatted to two decimals before being stored, and the text setter then appends
                // the unit.
                RulerDistanceMeasureText = String.Format("{0:N2}", value);
                SetProperty(ref _rulerDistanceMeasure, value);
            }
        }

        private double _lastScale = AXIS_DEFAULT;
        public double LastScale => _lastScale;

        private string _mousePlotInfoDistanceString;
        public string MousePlotInfoDistanceString
        {
            get => _mousePlotInfoDistanceString;
            set => SetProperty(ref _mousePlotInfoDistanceString, value);
        }

        private string _unitString = LanguageSupport.Properties.Resources.GENERAL_UNIT_MM;
        public string UnitString
        {
            get => _unitString;
            set => SetProperty(ref _unitString, value);
        }

        private object _originImage;
        public object OriginImage
        {
            get => _originImage;
            set => SetProperty(ref _originImage, value);
        }

        private string _telerikMousePlotInfoXString;
        public string TelerikMousePlotInfoXString
        {
            get => _telerikMousePlotInfoXString;
            set => SetProperty(ref _telerikMousePlotInfoXString, value);
        }

        private string _telerikMousePlotInfoYString;
        public string TelerikMousePlotInfoYString
        {
            get => _telerikMousePlotInfoYString;
            set => SetProperty(ref _telerikMousePlotInfoYString, value);
        }

        private Visibility _handleLogoVisibility;
        public Visibility HandleLogoVisibility
        {
            get => _handleLogoVisibility;
            set => SetProperty(ref _handleLogoVisibility, value);
        }

        private Visibility _logoLedVisibility;
        public Visibility LogoLedVisibility
        {
            get => _logoLedVisibility;
            set => SetProperty(ref _logoLedVisibility, value);
        }

        private Visibility _led1Visibility;
        public Visibility Led1Visibility
        {
            get => _led1Visibility;
            set => SetProperty(ref _led1Visibility, value);
        }

        private Visibility _led2Visibility;
        public Visibility Led2Visibility
        {
            get => _led2Visibility;
            set => SetProperty(ref _led2Visibility, value);
        }

        private Visibility _led3Visibility;
        public Visibility Led3Visibility
        {
            get => _led3Visibility;
            set => SetProperty(ref _led3Visibility, value);
        }

        private string _led1Text = LanguageSupport.Properties.Resources.TOOLS_TOOLTIP_LOGO_LED_1;
        public string Led1Text
        {
            get => _led1Text;
            set => SetProperty(ref _led1Text, value);
        }

        private string _currentLabel;
        public string CurrentLabel
        {
            get => _currentLabel;
            set => SetProperty(ref _currentLabel, value);
        }

        private List<string> _handleLogoData;
        public List<string> HandleLogoData
        {
            get => _handleLogoData;
            set { SetProperty(ref _handleLogoData, value); }
        }

        private string _selectedHandleLogoData;
        public string SelectedHandleLogoData
        {
            get { return _selectedHandleLogoData; }
            set { SetProperty(ref _selectedHandleLogoData, value); }
        }

        private RadObservableCollection<GraphPlotInformation> _disabledData = new RadObservableCollection<GraphPlotInformation>();
        public RadObservableCollection<GraphPlotInformation> DisabledData
        {
            get => _disabledData;
            set => SetProperty(ref _disabledData, value);
        }

        /// <summary>
        /// Starts with one null point, so the chart has a data item before the first frame arrives.
        /// </summary>
        private RadObservableCollection<GraphPlotInformation> _asyncData = new RadObservableCollection<GraphPlotInformation>() { new GraphPlotInformation { XValue = null, YValue = null } };
        public RadObservableCollection<GraphPlotInformation> TelerikChartData => _asyncData;

        private RadObservableCollection<GraphPlotInformation> _asyncDataAmplitude = new RadObservableCollection<GraphPlotInformation>();
        public RadObservableCollection<GraphPlotInformation> TelerikChartDataAmplitude => _asyncDataAmplitude;

        private RadObservableCollection<GraphPlotInformation> _highlightAsyncData = new RadObservableCollection<GraphPlotInformation>();
        public RadObservableCollection<GraphPlotInformation> HighlightAsyncData => _highlightAsyncData;

        //real data
        private ObservableCollection<RealtimeMeasurementsModel> _realtimeMeasurementsModels;
        public ObservableCollection<RealtimeMeasurementsModel> RealtimeMeasurementsModels
        {
            get => _realtimeMeasurementsModels;
            set => SetProperty(ref _realtimeMeasurementsModels, value);
        }

        public DelegateCommand ManagePlayMDICommand { get; set; }
        public DelegateCommand ManagePauseMDICommand { get; set; }
        public DelegateCommand ManageStopMDICommand { get; set; }
        public DelegateCommand StopPlayerCommand { get; set; }
        public DelegateCommand StartRecordCommand { get; set; }
        public DelegateCommand PlayRecordCommand { get; set; }
        public DelegateCommand PauseRecordCommand { get; set; }
        public DelegateCommand RealtimeMeasurementCommand { get; set; }
        public DelegateCommand CloseRealtimeCommand { get; set; }
        public DelegateCommand ExitFullScreenCommand { get; set; }
        public DelegateCommand WindowsIQCommand { get; set; }
        public DelegateCommand SensorDisplayCommand { get; set; }

        public RawdataDataVisualizationViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, ConfigurationHelper configHelper)
        {
            _eventAggregator = eventAggregator;
            _regionManager = regionManager;
            _configHelper = configHelper;

            _lastScale = AXIS_DEFAULT;
            // Replaces the field-initialiser collection, so bindings must read TelerikChartData
            // only after construction.
            _asyncData = new RadObservableCollection<GraphPlotInformation>();
            _asyncData.Add(new GraphPlotInformation { XValue = null, YValue = null });

            _disabledData = new RadObservableCollection<GraphPlotInformation>();
            _asyncDataAmplitude = new RadObservableCollection<GraphPlotInformation>();
            _highlightAsyncData = new RadObservableCollection<GraphPlotInformation>();
            _totalAsyncData = new RadObservableCollection<GraphPlotInformation>();

            RealtimeMeasurementsModels = new ObservableCollection<RealtimeMeasurementsModel>();
            _highlightReflectorsCheckVisibility = Visibility.Visible;
            _currentGraphType = GraphTypeEnum.LINE_PLOT_SHADED;

            InitializeUI();

            RawDataVisualizationVisibility = Visibility.Hidden;
            RealtimeMeasurementsVisibility = Visibility.Collapsed;
            ResetLedsColors();

            ZoomFactor = ZOOM_SEED;

            _eventAggregator.GetEvent<SensorTypeChangeEvent>().Subscribe((sensorType) =>
            {
                // Changing the sensor ends the running read loop. RawdataVisualizationVisibility
                // then rebinds the wrapper and subscriptions for the new model.
                _exitMDILoop = true;
                RawdataVisualizationVisibility();
            });

            _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Subscribe((status) =>
            {
                // Only the four sensor models shown here drive this view. Connection events for
                // any other product are ignored.
                if (status.ProductType.Equals(ProjectModel.RawDataSensor)
                    || status.ProductType.Equals(ProjectModel.NuwaMicro)
                    || status.ProductType.Equals(ProjectModel.StelaMicro)
                    || status.ProductType.Equals(ProjectModel.StelaMega))
                {
                    switch (status.Status)
                    {
                        case ConnectionStatus.CONNECTED:
                            // A replay must stop before live acquisition takes over the chart, so
                            // replayed and live frames do not mix.
                            if (CheckRecorderPlaying())
                            {
                                StopPlayer();
                            }

                            IsMDIButtonGroupEnabled = true;
                            IsRECButtonEnabled = true;
                            IsWindowsIQEnabled = true;

                            // A navigation sensor offers the pages of its display.
                            if (!status.ProductType.Equals(ProjectModel.RawDataSensor))
                            {
                                InitHandleLogoData();
                            }

                            // The returned task is not awaited. The read loop runs in the
                            // background for as long as the connection lasts.
                            PlotMDIData();

                            StartLedsStatusRunning();

                            break;

                        case ConnectionStatus.CONNECTION_LOST:
                            if (CheckRecorderPlaying())
                            {
                                StopPlayer();
                            }

                            if (_isLEDsStatusRunning)
                            {
                                StopLedsStatusRunning();
                            }

                            StatusDataVisibility = Visibility.Hidden;
                            IsMDIButtonGroupEnabled = false;
                            IsRECButtonEnabled = false;
                            IsWindowsIQEnabled = false;

                            _exitMDILoop = true;
                            ClearChart();
                            // Publishing STOP resets button states through the
                            // MdiStatusChangedEvent handler, not by setting them here.
                            _eventAggregator.GetEvent<MdiStatusChangedEvent>().Publish(MDIStatusEnum.STOP);

                            if (_isRealTimeMeasurementStarted)
                            {
                                RealtimeMeasurementsModels.Clear();
                            }

                            CloseDataPointsPanel();
                            break;


                        default:
                            IsMDIButtonGroupEnabled = false;
                            break;
                    }
                }
            });

            _eventAggregator.GetEvent<MdiStatusChangedEvent>().Subscribe((item) =>
            {
                // Invoke, not BeginInvoke, so the button state is updated before the publisher
                // continues. This matters because ManageStopMDI publishes PLAY and then STOP in
                // sequence.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (AppState.Instance.SelectedDevice.ProductType != ProjectModel.RawDataSensor
                    && AppState.Instance.SelectedDevice.ProductType != ProjectModel.NuwaMicro
                    && AppState.Instance.SelectedDevice.ProductType != ProjectModel.StelaMicro
                    && AppState.Instance.SelectedDevice.ProductType != ProjectModel.StelaMega)
                    {
                        return;
                    }

                    // The sensor wrapper is resolved lazily here, because STOP or PLAY may arrive
                    // before RawdataVisualizationVisibility has run.
                    if (_sensorWrapper == null)
                    {
                        if (AppState.Instance.SelectedDevice.ProductType == ProjectModel.RawDataSensor)
                        {
                            _sensorWrapper = RawDataSingleton.Instance.Sensor;
                        }
                        else
                        {
                            _sensorWrapper = NavigationSingleton.Instance.Sensor;
                        }
                    }

                    CurrentMDIStatus = item;
                    switch (item)
                    {
                        case MDIStatusEnum.PLAY:
                            StartMDIButtonVisibility = Visibility.Collapsed;
                            PauseMDIButtonVisibility = Visibility.Visible;

                            // Start, pause and stop buttons change only while connected. Otherwise
                            // they keep the disabled state set on disconnect.
                            if (_sensorWrapper.Communication != null && _sensorWrapper.Communication.IsConnected())
                            {
                                IsStartMDIButtonEnabled = false;
                                IsPauseMDIButtonEnabled = true;
                                StopMDIButtonEnabled = true;
                            }

                            IsChartTypeGroupEnabled = true;
                            IsRotationGroupEnabled = true;
                            IsToolsGroupEnabled = true;
                            break;
                        case MDIStatusEnum.PAUSE:
                            StartMDIButtonVisibility = Visibility.Visible;
                            PauseMDIButtonVisibility = Visibility.Collapsed;

                            if (_sensorWrapper.Communication != null && _sensorWrapper.Communication.IsConnected())
                            {
                                IsStartMDIButtonEnabled = true;
                                IsPauseMDIButtonEnabled = false;
                                StopMDIButtonEnabled = true;
                            }


                            break;
                        case MDIStatusEnum.STOP:
                            StartMDIButtonVisibility = Visibility.Visible;
                            PauseMDIButtonVisibility = Visibility.Collapsed;

                            if (_sensorWrapper.Communication != null && _sensorWrapper.Communication.IsConnected())
                            {
                                IsStartMDIButtonEnabled = true;
                                IsPauseMDIButtonEnabled = false;
                                StopMDIButtonEnabled = false;
                            }

                            IsChartTypeGroupEnabled = false;
                            IsRotationGroupEnabled = false;
                            IsToolsGroupEnabled = false;

                            CloseDataPointsPanel();
                            break;
                    }
                });
            });

            // for full screen mode
            _eventAggregator.GetEvent<FullScreenEvent>().Subscribe((isFullScreen) =>
            {
                if (isFullScreen)
                    ExitFullScreenVisibility = Visibility.Visible;
                else
                    ExitFullScreenVisibility = Visibility.Collapsed;
            });

            #region CommandBinding

            CartesianCoordinatesCommand = new DelegateCommand(CartesianCoordinates);
            MirrorCommand = new DelegateCommand(Mirror);
            ScatteredPlotCommand = new DelegateCommand(ScatteredPlot);
            LinePlotCommand = new DelegateCommand(LinePlot);
            LinePlotShadedPlaneCommand = new DelegateCommand(LinePlotShadedPlane);
            ManagePlayMDICommand = new DelegateCommand(ManagePlayMDI);
            ManagePauseMDICommand = new DelegateCommand(ManagePauseMDI);
            ManageStopMDICommand = new DelegateCommand(ManageStopMDI);
            PlusRotationCommand = new DelegateCommand(PlusRotation);
            MinusRotationCommand = new DelegateCommand(MinusRotation);
            ResetRotationCommand = new DelegateCommand(ResetRotation);
            ZoomInCommand = new DelegateCommand(ZoomIn);
            ZoomOutCommand = new DelegateCommand(ZoomOut);
            ZoomToSelectionCommand = new DelegateCommand(ZoomToSelection);
            FitToScreenCommand = new DelegateCommand(FitToScreen);
            DataPointsFilterCommand = new DelegateCommand(DataPointsFilter);
            StopPlayerCommand = new DelegateCommand(StopPlayer);
            StartRecordCommand = new DelegateCommand(StartRecord);
            PlayRecordCommand = new DelegateCommand(PlayRecord);
            PauseRecordCommand = new DelegateCommand(PauseRecord);
            RealtimeMeasurementCommand = new DelegateCommand(RealtimeMeasurement);
            CloseRealtimeCommand = new DelegateCommand(CloseRealtime);
            ExitFullScreenCommand = new DelegateCommand(ExitFullScreen);
            WindowsIQCommand = new DelegateCommand(WindowsIQ);
            SensorDisplayCommand = new DelegateCommand(SensorDisplay);
            

            #endregion
        }

        private void InitHandleLogoData()
        {
            HandleLogoData = new List<string>()
            {
                LanguageSupport.Properties.Resources.NAVIGATION_DISPLAY_PAGER_LOGO,
                LanguageSupport.Properties.Resources.NAVIGATION_DISPLAY_PAGER_OPERATING_STATUS,
                LanguageSupport.Properties.Resources.NAVIGATION_DISPLAY_PAGER_WMS_STATUS,
                LanguageSupport.Properties.Resources.NAVIGATION_DISPLAY_PAGER_ETHERNET_STATUS,
                LanguageSupport.Properties.Resources.NAVIGATION_DISPLAY_PAGER_NETWORK_INFO,
                LanguageSupport.Properties.Resources.NAVIGATION_DISPLAY_PAGER_RESERVED
            };

            // Navigation models only. The cast fails for the raw data sensor. The returned page
            // index must be below the six entries above.
            var displayPageId = ((WNavigationSensor)_sensorWrapper).GetDisplayPageIndex();

            SelectedHandleLogoData = HandleLogoData[(int)displayPageId];
        }

        /// <summary>
        /// The common events is only subscribe when the ui go visible
        /// </summary>
        private void InitCommonEvents()
        {
            // Unsubscribes first, because this runs each time the view becomes visible. Without
            // it, every handler would fire once per earlier subscription.
            UnsubscribeCommonEvents();

            _factorySettingStopMdiEventToken = _eventAggregator.GetEvent<FactorySettingStopMdiEvent>().Subscribe(ManageStopMDI);
            _factorySettingStartMdiEventToken = _eventAggregator.GetEvent<FactorySettingStartMdiEvent>().Subscribe(ManagePlayMDI);
            _zoomInEventToken = _eventAggregator.GetEvent<ZoomInEvent>().Subscribe(ZoomIn);
            _zoomOutEventToken = _eventAggregator.GetEvent<ZoomOutEvent>().Subscribe(ZoomOut);
            _realtimeStatusChangeEventToken = _eventAggregator.GetEvent<RealtimeStatusChangeEvent>().Subscribe((status) =>
            {
                switch (status)
                {
                    case TaskStatusEnum.RUNNING:
                        if (RealtimeMeasurementsVisibility == Visibility.Visible)
                        {
                            StartConsumer();
                        }
                        break;
                    case TaskStatusEnum.EXIT:
                        if (_isRealTimeMeasurementStarted)
                        {
                            CloseRealtime();
                        }
                        break;
                    case TaskStatusEnum.PAUSE:
                        if (_isRealTimeMeasurementStarted)
                        {
                            StopConsumer();
                        }
                        break;
                }
            });
            _dataRecorderEventToken = _eventAggregator.GetEvent<DataRecorderEvent>().Subscribe(action =>
            {
                if (action != null)
                {
                    if (action.ActualStatus == RecorderStatusEnum.TIMEBAR_UPDATED)
                    {
                        // This branch runs on whichever thread published the event. PlotMDIData
                        // publishes it from the dispatcher.
                        if ((action.PreviousStatus == RecorderStatusEnum.PLAYING || action.PreviousStatus == RecorderStatusEnum.REACHED_END)
                            && action.CurrentFramePosition > 0 && action.CurrentFramePosition >= action.TotalFrame)
                        {
                            RECButtonVisibility = Visibility.Visible;
                            PlayButtonVisibility = Visibility.Visible;
                            RecordingPanelVisibility = Visibility.Collapsed;
                            _isPlayButtonVisible = true;
                            //The sensor is connected after playing record so we keep going
                            if (_sensorWrapper.Communication != null && _sensorWrapper.Communication.IsConnected())
                            {
                                StartLedsStatusRunning();
                                IsMDIButtonGroupEnabled = true;
                                IsChartTypeGroupEnabled = true;
                                IsRotationGroupEnabled = true;
                                IsToolsGroupEnabled = true;
                            }
                            else
                            {
                                StopPlayer();
                                IsChartTypeGroupEnabled = false;
                                IsRotationGroupEnabled = false;
                                IsToolsGroupEnabled = false;

                                CloseDataPointsPanel();
                                _exitMDILoop = true;
                                ClearChart();
                                if (_isRealTimeMeasurementStarted)
                                {
                                    RealtimeMeasurementsModels.Clear();
                                }
                            }
                        }
                    }
                    else
                    {
                        // All other statuses come from the worker thread in RecorderEventHandler,
                        // so they are marshalled to the UI before touching bound properties.
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                        {
                            switch (action.ActualStatus)
                            {
                                case RecorderStatusEnum.STOPPED:
                                    PlayButtonVisibility = Visibility.Visible;
                                    _isPlayButtonVisible = true;
                                    break;
                                case RecorderStatusEnum.RECORDING:
                                    RECButtonVisibility = Visibility.Collapsed;
                                    PlayButtonVisibility = Visibility.Collapsed;
                                    DisplayRecordingPanel();
                                    _isPlayButtonVisible = false;
                                    break;
                                case RecorderStatusEnum.PLAYING:
                                    StopLedsStatusRunning();
                                    RECButtonVisibility = Visibility.Collapsed;
                                    PlayButtonVisibility = Visibility.Collapsed;
                                    IsMDIButtonGroupEnabled = false;

                                    IsChartTypeGroupEnabled = true;
                                    IsRotationGroupEnabled = true;
                                    IsToolsGroupEnabled = true;

                                    DisplayPlayingPanel();
                                    _isPlayButtonVisible = false;

                                    // With no device connected, replay needs the drawing loop, so
                                    // it is started here. With a device, the live loop already
                                    // runs and draws replayed frames too.
                                    if (CurrentMDIStatus != MDIStatusEnum.PLAY)
                                    {
                                        if (_sensorWrapper.Communication == null || !_sensorWrapper.Communication.IsConnected())
                                        {
                                            _exitMDILoop = false;
                                            CurrentMDIStatus = MDIStatusEnum.PLAY;
                                            PlotMDIData();
                                        }
                                    }

                                    if (RealtimeMeasurementsVisibility == Visibility.Visible)
                                    {
                                        StartConsumer();
                                    }
                                    break;
                                case RecorderStatusEnum.SUSPENDED:
                                    RecordingPanelVisibility = Visibility.Collapsed;
                                    RECButtonVisibility = Visibility.Visible;


                                    if (_isRealTimeMeasurementStarted)
                                    {
                                        if (_sensorWrapper.Communication == null || !_sensorWrapper.Communication.IsConnected())
                                        {
                                            if (RealtimeMeasurementsVisibility == Visibility.Visible && Application.Current != null)
                                            {
                                                StopConsumer();
                                                RealtimeMeasurementsModels.Clear();
                                            }
                                        }
                                    }

                                    // Stoped after playing record
                                    if (action.PreviousStatus == RecorderStatusEnum.PLAYING || action.PreviousStatus == RecorderStatusEnum.PAUSED)
                                    {
                                        PlayButtonVisibility = Visibility.Visible;
                                        _isPlayButtonVisible = true;
                                        if (_sensorWrapper.Communication == null || !_sensorWrapper.Communication.IsConnected())
                                        {
                                            _exitMDILoop = true;
                                            _eventAggregator.GetEvent<MdiStatusChangedEvent>().Publish(MDIStatusEnum.STOP);
                                            ClearChart();
                                        }
                                    }
                                    if (_sensorWrapper.Communication != null && _sensorWrapper.Communication.IsConnected())
                                    {
                                        IsMDIButtonGroupEnabled = true;
                                        IsChartTypeGroupEnabled = true;
                                        IsRotationGroupEnabled = true;
                                        IsToolsGroupEnabled = true;
                                        StartLedsStatusRunning();
                                    }
                                    else
                                    {
                                        IsChartTypeGroupEnabled = false;
                                        IsRotationGroupEnabled = false;
                                        IsToolsGroupEnabled = false;
                                        CloseDataPointsPanel();
                                    }
                                    break;
                                case RecorderStatusEnum.PAUSED:
                                    RecordingPauseButtonVisibility = Visibility.Collapsed;
                                    RecordingPlayButtonVisibility = Visibility.Visible;
                                    break;
                                case RecorderStatusEnum.EXPORTING:
                                    RECButtonVisibility = Visibility.Collapsed;
                                    PlayButtonVisibility = Visibility.Collapsed;
                                    ExportingLabelVisibility = Visibility.Visible;
                                    break;
                                case RecorderStatusEnum.FINISHED:
                                    ExportingLabelVisibility = Visibility.Collapsed;
                                    RECButtonVisibility = Visibility.Visible;
                                    // Restores the Play button only when it was shown before the
                                    // export, because EXPORTING hid it unconditionally.
                                    PlayButtonVisibility = _isPlayButtonVisible ? Visibility.Visible : Visibility.Collapsed;
                                    break;
                                default:
                                    break;
                            }
                        }));
                    }
                }
            });
            _menuActionsEventToken = _eventAggregator.GetEvent<MenuActionsEvent>().Subscribe(item =>
             {
                 // Realtime measurement action
                 if (item.Action == MenuActionsEnum.OPEN_REALTIME_MEASUREMENT)
                 {
                     RealtimeMeasurement();
                 }
                 else
                 {
                     // Recorder actions run off the UI thread because they may delete files,
                     // export to CSV or sleep. The realtime table request stays on the calling
                     // thread.
                     Task.Run(() => {
                         RecorderEventHandler(item.Action, item.Value);
                     });
                 }
             });
            _orientationChangeEventToken = _eventAggregator.GetEvent<OrientationChangeEvent>().Subscribe(angleIndegree =>
            {
                RotationInDegree = angleIndegree;
                // Stored with the opposite sign. The plotting code reads RotationInDegree
                // directly, not this value.
                _rotationAngleInRadian = -(RotationInDegree * (Math.PI / 180));

                // Only paused views are redrawn here. A running stream picks up the new angle on
                // its next frame.
                if (_sensorWrapper.DataRecorder != null && _sensorWrapper.DataRecorder.Status == RecorderStatus.Paused)
                {
                    UpdatePausedGraphs();
                }
                else if (CurrentMDIStatus == MDIStatusEnum.PAUSE)
                {
                    UpdatePausedGraphs();
                }
            });

            _mirrorEventToken = _eventAggregator.GetEvent<MirrorEvent>().Subscribe(() =>
            {
                // A toggle. Publishing MirrorEvent twice restores the view, which ResetViewEvent
                // relies on by publishing only when the mirror is active.
                isMirrorActivated = !isMirrorActivated;
                if (_sensorWrapper.DataRecorder != null && _sensorWrapper.DataRecorder.Status == RecorderStatus.Paused)
                {
                    UpdatePausedGraphs();
                }
                else if (CurrentMDIStatus == MDIStatusEnum.PAUSE)
                {
                    UpdatePausedGraphs();
                }
            });

            _graphTypeChangeEventToken = _eventAggregator.GetEvent<GraphTypeChangeEvent>().Subscribe((graphType) =>
            {
                ChangeGraphType(graphType);
            });

            // For unit change fixes - With new current graph- update already existing data points
            _settingsEventToken = _eventAggregator.GetEvent<SettingsEvent>().Subscribe((settings) =>
            {
                if (DataPointsFilterVisibility == Visibility.Visible)
                {
                    UpdateAmplitudeEnable();
                }
                // Redraws from the stored frame so settings take effect on a paused view as well.
                UpdatePausedGraphs();
            });

            _fitToScreenEventToken = _eventAggregator.GetEvent<FitToScreenEvent>().Subscribe(() =>
            {
                FitToScreen();
            });
            _resetViewEventToken = _eventAggregator.GetEvent<ResetViewEvent>().Subscribe(() =>
            {
                // Reset MDI(linePlotShadedPlane), mirror, orientation

                _eventAggregator.GetEvent<GraphTypeChangeEvent>().Publish(GraphTypeEnum.LINE_PLOT_SHADED);

                if (isMirrorActivated)
                {
                    _eventAggregator.GetEvent<MirrorEvent>().Publish();
                }
                if (RotationInDegree != 0)
                {
                    _eventAggregator.GetEvent<OrientationChangeEvent>().Publish(0);
                }

                ResetZoom();

                InitDataPointsFilterUI();
            });
            _unitChangeToken = _eventAggregator.GetEvent<UnitChange>().Subscribe(unit =>
            {
                // Repeated events for the same unit are ignored. Otherwise the ruler value would
                // be divided by 25.4 again.
                if (_measurementUnit != unit)
                {
                    _measurementUnit = unit;

                    if (unit == MeasurmentUnit.MILLIMETERS)
                    {
                        UnitString = LanguageSupport.Properties.Resources.GENERAL_UNIT_MM;
                    }
                    else if (unit == MeasurmentUnit.INCHES)
                    {
                        UnitString = LanguageSupport.Properties.Resources.GENERAL_UNIT_INCH;
                    }

                    // A paused view is redrawn at once from millimetre data. A running stream sets
                    // _unitChanged, so the loop fits the screen once frames in the new unit exist.
                    if (IsGraphPaused())
                    {
                        if (_mousePlotInfo != null && _mousePlotInfo.XValue != null && _mousePlotInfo.YValue != null)
                        {
                            SetMousePlotInfoXYString(_mousePlotInfo.XValue.Value, _mousePlotInfo.YValue.Value, _mousePlotInfo.Distance);
                        }
                        UpdatePausedGraphs();
                        FitToScreen();
                    }
                    else
                    {
                        _unitChanged = true;
                    }

                    if (_measurementUnit == MeasurmentUnit.INCHES)
                    {
                        // The ruler value is converted in place. Example: 254 mm becomes 10 in,
                        // and 10 in becomes 254 mm going back.
                        RulerDistanceMeasure = RulerDistanceMeasure / 25.4;
                    }
                    else
                    {
                        RulerDistanceMeasure = RulerDistanceMeasure * 25.4;
                    }
                }
            });
            _gridVisibilityEventToken = _eventAggregator.GetEvent<GridVisibilityEvent>().Subscribe((visibility) =>
            {
                GridVisibility = visibility;
            });
            _axisVisibilityEventToken = _eventAggregator.GetEvent<AxisVisibilityEvent>().Subscribe((visibility) =>
            {
                AxisVisibility = visibility;
            });
            _highlightReflectorsVisibilityEventToken = _eventAggregator.GetEvent<HighlightReflectorsVisibilityEvent>().Subscribe((visibility) =>
            {
                _highlightReflectorsCheckVisibility = visibility;
                ChangeAmplitudeVisibility(_currentGraphType);
            });

            // LED task events are only wired for the raw data sensor. For the other models the LED
            // loop is controlled from connection and reconnect paths only.
            if (AppState.Instance.SelectedDevice.ProductType == ProjectModel.RawDataSensor)
            {
                _lEDStatusTaskChangeEventToken = _eventAggregator.GetEvent<LEDStatusTaskChangeEvent>().Subscribe((status) =>
                {
                    switch (status)
                    {
                        case TaskStatusEnum.EXIT:
                            _isExitGetLEDStatus = true;
                            break;
                        case TaskStatusEnum.PAUSE:
                            _isExitGetLEDStatus = true;
                            break;
                        case TaskStatusEnum.RUNNING:
                            StartLedsStatusRunning();
                            break;
                    }
                });
            }
        }

        private void ChangeGraphType(GraphTypeEnum graphType)
        {
            _currentGraphType = graphType;
            UpdateGraphColor();
            switch (graphType)
            {
                case GraphTypeEnum.LINE_PLOT_SHADED:
                    ScatterAreaSeriesVisibility = Visibility.Visible;
                    ScatterLineSeriesVisibility = Visibility.Collapsed;
                    ScatterPointSeriesVisibility = Visibility.Collapsed;
                    break;
                case GraphTypeEnum.LINE_PLOT:
                    ScatterAreaSeriesVisibility = Visibility.Collapsed;
                    ScatterLineSeriesVisibility = Visibility.Visible;
                    ScatterPointSeriesVisibility = Visibility.Collapsed;
                    break;
                case GraphTypeEnum.SCATTERED_PLOT:
                    ScatterAreaSeriesVisibility = Visibility.Collapsed;
                    ScatterLineSeriesVisibility = Visibility.Collapsed;
                    ScatterPointSeriesVisibility = Visibility.Visible;
                    break;
            }
            ChangeAmplitudeVisibility(_currentGraphType);
        }

        /// <summary>
        /// Unsubscribe all common events.
        /// </summary>
        private void UnsubscribeCommonEvents()
        {
            //CMAA - 2192
            if (_factorySettingStopMdiEventToken != null)
            {
                _eventAggregator.GetEvent<FactorySettingStopMdiEvent>().Unsubscribe(_factorySettingStopMdiEventToken);
            }
            if (_factorySettingStartMdiEventToken != null)
            {
                _eventAggregator.GetEvent<FactorySettingStartMdiEvent>().Unsubscribe(_factorySettingStartMdiEventToken);
            }
            if (_zoomInEventToken != null)
            {
                _eventAggregator.GetEvent<ZoomInEvent>().Unsubscribe(_zoomInEventToken);
            }
            if (_zoomOutEventToken != null)
            {
                _eventAggregator.GetEvent<ZoomOutEvent>().Unsubscribe(_zoomOutEventToken);
            }
            if (_realtimeStatusChangeEventToken != null)
            {
                _eventAggregator.GetEvent<RealtimeStatusChangeEvent>().Unsubscribe(_realtimeStatusChangeEventToken);
            }
            if (_dataRecorderEventToken != null)
            {
                _eventAggregator.GetEvent<DataRecorderEvent>().Unsubscribe(_dataRecorderEventToken);
            }
            if (_menuActionsEventToken != null)
            {
                _eventAggregator.GetEvent<MenuActionsEvent>().Unsubscribe(_menuActionsEventToken);
            }
            if (_orientationChangeEventToken != null)
            {
                _eventAggregator.GetEvent<OrientationChangeEvent>().Unsubscribe(_orientationChangeEventToken);
            }
            if (_mirrorEventToken != null)
            {
                _eventAggregator.GetEvent<MirrorEvent>().Unsubscribe(_mirrorEventToken);
            }
            if (_graphTypeChangeEventToken != null)
            {
                _eventAggregator.GetEvent<GraphTypeChangeEvent>().Unsubscribe(_graphTypeChangeEventToken);
            }
            if (_settingsEventToken != null)
            {
                _eventAggregator.GetEvent<SettingsEvent>().Unsubscribe(_settingsEventToken);
            }
            if (_fitToScreenEventToken != null)
            {
                _eventAggregator.GetEvent<FitToScreenEvent>().Unsubscribe(_fitToScreenEventToken);
            }
            if (_resetViewEventToken != null)
            {
                _eventAggregator.GetEvent<ResetViewEvent>().Unsubscribe(_resetViewEventToken);
            }
            if (_unitChangeToken != null)
            {
                _eventAggregator.GetEvent<UnitChange>().Unsubscribe(_unitChangeToken);
            }
            if (_gridVisibilityEventToken != null)
            {
                _eventAggregator.GetEvent<GridVisibilityEvent>().Unsubscribe(_gridVisibilityEventToken);
            }
            if (_axisVisibilityEventToken != null)
            {
                _eventAggregator.GetEvent<AxisVisibilityEvent>().Unsubscribe(_axisVisibilityEventToken);
            }
            if (_highlightReflectorsVisibilityEventToken != null)
            {
                _eventAggregator.GetEvent<HighlightReflectorsVisibilityEvent>().Unsubscribe(_highlightReflectorsVisibilityEventToken);
            }
            if (_lEDStatusTaskChangeEventToken != null)
            {
                _eventAggregator.GetEvent<LEDStatusTaskChangeEvent>().Unsubscribe(_lEDStatusTaskChangeEventToken);
            }
        }

        public void UpdateHandleLogoData(string selectedData)
        {
            // The selection is matched by its localized text, so the list order must match the
            // DisplayPageIndex order used below. Index 5 has no page and does nothing.
            var index = HandleLogoData.FindIndex(x => x == selectedData);

            if (index > -1)
            {
                switch (index)
                {
                    case 0:
                        ((WNavigationSensor)_sensorWrapper).SetDisplayPageIndex(DisplayPageIndex.HandleLogo);
                        break;
                    case 1:
                        ((WNavigationSensor)_sensorWrapper).SetDisplayPageIndex(DisplayPageIndex.OperatingStatus);
                        break;
                    case 2:
                        ((WNavigationSensor)_sensorWrapper).SetDisplayPageIndex(DisplayPageIndex.WmsStatus);
                        break;
                    case 3:
                        ((WNavigationSensor)_sensorWrapper).SetDisplayPageIndex(DisplayPageIndex.EthernetStatus);
                        break;
                    case 4:
                        ((WNavigationSensor)_sensorWrapper).SetDisplayPageIndex(DisplayPageIndex.NetworkInformation);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Reflector highlighting follows the main series: area for shaded lines, points for
        /// scatter, and none for plain lines. A Hidden check visibility turns it off whatever the
        /// type.
        /// </summary>
        private void ChangeAmplitudeVisibility(GraphTypeEnum graphType)
        {
            if (_highlightReflectorsCheckVisibility == Visibility.Hidden)
            {
                ScatterAmplitudeAreaSeriesVisibility = Visibility.Collapsed;
                ScatterAmplitudePointSeriesVisibility = Visibility.Collapsed;
                return;
            }

            switch (graphType)
            {
                case GraphTypeEnum.LINE_PLOT_SHADED:
                    ScatterAmplitudeAreaSeriesVisibility = Visibility.Visible;
                    ScatterAmplitudePointSeriesVisibility = Visibility.Collapsed;
                    break;
                case GraphTypeEnum.LINE_PLOT:
                    ScatterAmplitudeAreaSeriesVisibility = Visibility.Collapsed;
                    ScatterAmplitudePointSeriesVisibility = Visibility.Collapsed;
                    break;
                case GraphTypeEnum.SCATTERED_PLOT:
                    ScatterAmplitudeAreaSeriesVisibility = Visibility.Collapsed;
                    ScatterAmplitudePointSeriesVisibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Batch form of the handler: it processes every key in the dictionary and publishes once
        /// at the end, even when no action matched.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private void RecorderEventHandler(Dictionary<MenuActionsEnum, object> menuAction)
        {
            RecorderInfo recorderInfo = new RecorderInfo();
            foreach (MenuActionsEnum action in menuAction.Keys)
            {
                switch (action)
                {
                    case MenuActionsEnum.OPEN_RDF:
                        WFileDataRecorder openRDFRecorder = new WFileDataRecorder(menuAction[action].ToString());
                        _sensorWrapper.DataRecorder = openRDFRecorder;
                        recorderInfo.ActualStatus = RecorderStatusEnum.STOPPED;
                        break;
                    case MenuActionsEnum.START_RECORDING:
                        if (_sensorWrapper.DataRecorder != null)
                        {
                            _sensorWrapper.DataRecorder.Stop();
                        }

                        if (File.Exists(_configHelper.GetRecorderFilePath()))
                        {
                            File.Delete(_configHelper.GetRecorderFilePath());
                        }
                        WFileDataRecorder startRecord = new WFileDataRecorder(_configHelper.GetRecorderFilePath());
                        _sensorWrapper.DataRecorder = startRecord;
                        // Status values are converted by underlying number (an enum's GetHashCode
                        // returns its value). This relies on RecorderStatus and RecorderStatusEnum
                        // keeping matching numeric values.
                        recorderInfo.PreviousStatus = (RecorderStatusEnum)_sensorWrapper.DataRecorder.Status.GetHashCode();
                        _sensorWrapper.DataRecorder.Record();
                        recorderInfo.ActualStatus = (RecorderStatusEnum)_sensorWrapper.DataRecorder.Status.GetHashCode();
                        break;
                    case MenuActionsEnum.PLAY_RECORD:
                        if (_sensorWrapper.DataRecorder != null &&
                            (_sensorWrapper.DataRecorder.Status == RecorderStatus.Idle ||
                            _sensorWrapper.DataRecorder.Status == RecorderStatus.Paused))
                        {
                            recorderInfo.PreviousStatus = (RecorderStatusEnum)_sensorWrapper.DataRecorder.Status.GetHashCode();
                            _sensorWrapper.DataRecorder.Play();
                            recorderInfo.ActualStatus = (RecorderStatusEnum)_sensorWrapper.DataRecorder.Status.GetHashCode();
                        }
                        break;
                    case MenuActionsEnum.PAUSE_RECORD:
                        if (_sensorWrapper.DataRecorder != null && _sensorWrapper.DataRecorder.Status == RecorderStatus.Playing)
                        {
                            recorderInfo.PreviousStatus = (RecorderStatusEnum)_sensorWrapper.DataRecorder.Status.GetHashCode();
                            _sensorWrapper.DataRecorder.Pause();
                            recorderInfo.ActualStatus = (RecorderStatusEnum)_sensorWrapper.DataRecorder.Status.GetHashCode();
                        }
                        break;
                    case MenuActionsEnum.STOP_RECORD:
                        if (_sensorWrapper.DataRecorder != null && _sensorWrapper.DataRecorder.Status != RecorderStatus.Idle)
                        {
                            recorderInfo.PreviousStatus = (RecorderStatusEnum)_sensorWrapper.DataRecorder.Status.GetHashCode();

                            if (_sensorWrapper.DataRecorder.Status == RecorderStatus.Paused)
                            {
                                // if the recorder is paused stop does not works so we need to resume the recorder to make it stopped
                                _sensorWrapper.DataRecorder.Play();
                            }

                            //in this case we call stop method for recorder
                            _sensorWrapper.DataRecorder.Stop();

                            recorderInfo.ActualStatus = (RecorderStatusEnum)_sensorWrapper.DataRecorder.Status.GetHashCode();
                        }
                        break;
                    case MenuActionsEnum.EXPORT_TO_CSV:
                        if (_sensorWrapper.DataRecorder != null && _sensorWrapper.DataRecorder.Status == RecorderStatus.Idle)
                        {
                            recorderInfo.ActualStatus = RecorderStatusEnum.EXPORTING;
                            _eventAggregator.GetEvent<DataRecorderEvent>().Publish(recorderInfo);
                            ((WFileDataRecorder)_sensorWrapper.DataRecorder).ExportToCsv(menuAction[action].ToString(), _measurementUnit);
                            recorderInfo.ActualStatus = RecorderStatusEnum.FINISHED;
                        }
                        break;
                    default:
                        break;
                }
            }
            _eventAggregator.GetEvent<DataRecorderEvent>().Publish(recorderInfo);
        }


        /// <summary>
        /// Runs on a worker thread (see the MenuActionsEvent subscription). File work and the 200
        /// ms sleep therefore do not block the UI.
        /// </summary>
        private void RecorderEventHandler(MenuActionsEnum action, object actionValue)
        {
            RecorderInfo recorderInfo = new RecorderInfo();
            bool isRecordEvent = true;
            switch (action)
            {
                case MenuActionsEnum.OPEN_RDF:
                    WFileDataRecorder openRDFRecorder = new WFileDataRecorder(actionValue.ToString());
                    _sensorWrapper.DataRecorder = openRDFRecorder;
                    recorderInfo.ActualStatus = RecorderStatusEnum.STOPPED;
                    break;
                case MenuActionsEnum.START_RECORDING:
                    // Stops the current recorder, whether it is recording or replaying, before it
                    // is replaced. Only one recorder is attached to the sensor at a time.
                    if (_sensorWrapper.DataRecorder != null)
                    {
                        _sensorWrapper.DataRecorder.Stop();
                    }

                    // Any previous recording file is deleted first, so each recording starts from
                    // an empty file at the configured path.
                    if (File.Exists(_configHelper.GetRecorderFilePath()))
                    {
                        File.Delete(_configHelper.GetRecorderFilePath());
                    }
                    WFileDataRecorder startRecord = new WFileDataRecorder(_configHelper.GetRecorderFilePath());
                    _sensorWrapper.DataRecorder = startRecord;
                    // The status is read before and after Record(), so subscribers can tell which
                    // transition took place.
                    recorderInfo.PreviousStatus = (RecorderStatusEnum)_sensorWrapper.DataRecorder.Status.GetHashCode();
                    _sensorWrapper.DataRecorder.Record();


                    recorderInfo.ActualStatus = (RecorderStatusEnum)_sensorWrapper.DataRecorder.Status.GetHashCode();
                    break;
                case MenuActionsEnum.PLAY_RECORD:
                    if (_sensorWrapper.DataRecorder != null &&
                        (_sensorWrapper.DataRecorder.Status == RecorderStatus.Idle ||
                        _sensorWrapper.DataRecorder.Status == RecorderStatus.Paused))
                    {
                        recorderInfo.PreviousStatus = (RecorderStatusEnum)_sensorWrapper.DataRecorder.Status.GetHashCode();
                        _sensorWrapper.DataRecorder.Play();
                        recorderInfo.ActualStatus = (RecorderStatusEnum)_sensorWrapper.DataRecorder.Status.GetHashCode();
                    }
                    break;
                case MenuActionsEnum.PAUSE_RECORD:
                    if (_sensorWrapper.DataRecorder != null && _sensorWrapper.DataRecorder.Status == RecorderStatus.Playing)
                    {
                        recorderInfo.PreviousStatus = (RecorderStatusEnum)_sensorWrapper.DataRecorder.Status.GetHashCode();
                        _sensorWrapper.DataRecorder.Pause();
                        recorderInfo.ActualStatus = (RecorderStatusEnum)_sensorWrapper.DataRecorder.Status.GetHashCode();
                    }
                    break;
                case MenuActionsEnum.STOP_RECORD:
                    if (_sensorWrapper.DataRecorder != null && _sensorWrapper.DataRecorder.Status != RecorderStatus.Idle)
                    {
                        recorderInfo.PreviousStatus = (RecorderStatusEnum)_sensorWrapper.DataRecorder.Status.GetHashCode();

                        // Stop has no effect while paused, so the recorder is resumed first. The
                        // 200 ms sleep gives it time to leave the paused state before Stop.
                        if (_sensorWrapper.DataRecorder.Status == RecorderStatus.Paused)
                        {
                            // if the recorder is paused stop does not works so we need to resume the recorder to make it stopped
                            _sensorWrapper.DataRecorder.Play();
                            Thread.Sleep(200);
                        }

                        //in this case we call stop method for recorder
                        _sensorWrapper.DataRecorder.Stop();

                        recorderInfo.ActualStatus = (RecorderStatusEnum)_sensorWrapper.DataRecorder.Status.GetHashCode();
                    }
                    break;
                case MenuActionsEnum.EXPORT_TO_CSV:
                    // Export only runs on an idle recorder. EXPORTING is published before the
                    // call, because ExportToCsv blocks this worker thread until it finishes.
                    if (_sensorWrapper.DataRecorder != null && _sensorWrapper.DataRecorder.Status == RecorderStatus.Idle)
                    {
                        recorderInfo.ActualStatus = RecorderStatusEnum.EXPORTING;
                        _eventAggregator.GetEvent<DataRecorderEvent>().Publish(recorderInfo);
                        ((WFileDataRecorder)_sensorWrapper.DataRecorder).ExportToCsv(actionValue.ToString(), _measurementUnit);
                        recorderInfo.ActualStatus = RecorderStatusEnum.FINISHED;
                    }
                    break;
                default:
                    // Actions other than recorder actions publish nothing, so they cannot reset
                    // recorder panels with an empty RecorderInfo.
                    isRecordEvent = false;
                    break;
            }

            // A guarded action whose condition failed still publishes an empty RecorderInfo, whose
            // default status the handler then treats like any other.
            if (isRecordEvent)
            {
                _eventAggregator.GetEvent<DataRecorderEvent>().Publish(recorderInfo);
            }
        }

        private bool _isMDIButtonGroupEnabled = true;
        public bool IsMDIButtonGroupEnabled
        {
            get => _isMDIButtonGroupEnabled;
            set
            {
                SetProperty(ref _isMDIButtonGroupEnabled, value);
            }
        }

        private bool _isStartMDIButtonEnabled;
        public bool IsStartMDIButtonEnabled
        {
            get => _isStartMDIButtonEnabled;
            set
            {
                SetProperty(ref _isStartMDIButtonEnabled, value);
            }
        }

        private bool _isPauseMDIButtonEnabled;
        public bool IsPauseMDIButtonEnabled
        {
            get => _isPauseMDIButtonEnabled;
            set
            {
                SetProperty(ref _isPauseMDIButtonEnabled, value);
            }
        }

        private bool _isChartTypeGroupEnabled;
        public bool IsChartTypeGroupEnabled
        {
            get => _isChartTypeGroupEnabled;
            set
            {
                SetProperty(ref _isChartTypeGroupEnabled, value);
            }
        }

        private bool _isRotationGroupEnabled;
        public bool IsRotationGroupEnabled
        {
            get => _isRotationGroupEnabled;
            set
            {
                SetProperty(ref _isRotationGroupEnabled, value);
            }
        }

        private bool _isToolsGroupEnabled;
        public bool IsToolsGroupEnabled
        {
            get => _isToolsGroupEnabled;
            set
            {
                SetProperty(ref _isToolsGroupEnabled, value);
            }
        }

        private bool _isZoomToSelectionEnabled;
        public bool IsZoomToSelectionEnabled
        {
            get => _isZoomToSelectionEnabled;
            set
            {
                SetProperty(ref _isZoomToSelectionEnabled, value);
            }
        }

        private bool _isWindowsIQEnabled;
        public bool IsWindowsIQEnabled
        {
            get => _isWindowsIQEnabled;
            set
            {
                SetProperty(ref _isWindowsIQEnabled, value);
            }
        }

        //Really important to call if the sensor type changes, further plots depend on it
        private void RawdataVisualizationVisibility()
        {
            // The wrapper must be rebound before any plotting, because every later call casts it
            // by the selected product type.
            UpdateGraphColor();

            if (AppState.Instance.SelectedDevice.ProductType == ProjectModel.RawDataSensor)
            {
                _sensorWrapper = RawDataSingleton.Instance.Sensor;
            }
            else
            {
                _sensorWrapper = NavigationSingleton.Instance.Sensor;
            }

            RawDataVisualizationVisibility = Visibility.Visible;

            HandleLogoVisibility = Visibility.Collapsed;
            switch (AppState.Instance.SelectedDevice.ProductType)
            {
                case ProjectModel.RawDataSensor:
                    LogoLedVisibility = Visibility.Visible;
                    Led1Visibility = Visibility.Visible;
                    Led2Visibility = Visibility.Visible;
                    Led3Visibility = Visibility.Visible;
                    WindowsIQVisibility = Visibility.Collapsed;
                    SensorDisplayVisibility = Visibility.Collapsed;
                    break;
                case ProjectModel.NuwaMicro:
                    LogoLedVisibility = Visibility.Collapsed;
                    Led1Visibility = Visibility.Visible;
                    Led2Visibility = Visibility.Visible;
                    Led3Visibility = Visibility.Visible;
                    HandleLogoVisibility = Visibility.Visible;
                    WindowsIQVisibility = Visibility.Visible;
                    SensorDisplayVisibility = Visibility.Visible;
                    break;
                case ProjectModel.StelaMicro:
                case ProjectModel.StelaMega:
                    LogoLedVisibility = Visibility.Collapsed;
                    Led1Visibility = Visibility.Visible;
                    Led2Visibility = Visibility.Visible;
                    Led3Visibility = Visibility.Visible;
                    WindowsIQVisibility = Visibility.Visible;
                    SensorDisplayVisibility = Visibility.Visible;
                    break;
                default:
                    //Already visible/collapsed
                    break;
            }

            InitCommonEvents();
        }

        /// <summary>
        /// While reconnecting, all series use the disabled colours to show the data is not live.
        /// </summary>
        public void UpdateGraphColor()
        {
            if (!IsReconnecting)
            {
                if (AppState.Instance.SelectedDevice.ProductType == ProjectModel.RawDataSensor)
                {
                    FillGraphColor = ((SolidColorBrush)Application.Current.Resources["FillRDGraphColor"]);
                    LineGraphColor = ((SolidColorBrush)Application.Current.Resources["LineRDGraphColor"]);
                    FillAmplitudeGraphColor = ((SolidColorBrush)Application.Current.Resources["AmplitudeRDGraphColor"]);
                }
                else
                {
                    FillGraphColor = ((SolidColorBrush)Application.Current.Resources["FillNavGraphColor"]);
                    LineGraphColor = ((SolidColorBrush)Application.Current.Resources["LineNavGraphColor"]);
                    FillAmplitudeGraphColor = ((SolidColorBrush)Application.Current.Resources["AmplitudeNavGraphColor"]);
                }
            }
            else
            {
                FillGraphColor = ((SolidColorBrush)Application.Current.Resources["FillDisabledGraphColor"]);
                LineGraphColor = ((SolidColorBrush)Application.Current.Resources["LineDisabledGraphColor"]);
                FillAmplitudeGraphColor = ((SolidColorBrush)Application.Current.Resources["FillDisabledGraphColor"]);
            }
        }

        /// <summary>
        /// Only corrects the series visibility when the point series disagrees with the current
        /// type, then refreshes colours and amplitude visibility.
        /// </summary>
        public void UpdateGraphType()
        {
            UpdateGraphColor();

            switch (_currentGraphType)
            {
                case GraphTypeEnum.LINE_PLOT_SHADED:
                    if (ScatterPointSeriesVisibility == Visibility.Visible)
                    {
                        ScatterPointSeriesVisibility = Visibility.Collapsed;
                        ScatterAreaSeriesVisibility = Visibility.Visible;
                        ScatterLineSeriesVisibility = Visibility.Collapsed;
                    }
                    break;
                case GraphTypeEnum.LINE_PLOT:
                    if (ScatterPointSeriesVisibility == Visibility.Visible)
                    {
                        ScatterPointSeriesVisibility = Visibility.Collapsed;
                        ScatterAreaSeriesVisibility = Visibility.Collapsed;
                        ScatterLineSeriesVisibility = Visibility.Visible;
                    }
                    break;
                case GraphTypeEnum.SCATTERED_PLOT:
                    if (ScatterPointSeriesVisibility == Visibility.Collapsed)
                    {
                        ScatterAreaSeriesVisibility = Visibility.Collapsed;
                        ScatterPointSeriesVisibility = Visibility.Visible;
                        ScatterLineSeriesVisibility = Visibility.Collapsed;
                    }
                    break;
            }

            ChangeAmplitudeVisibility(_currentGraphType);
        }

        private Visibility _rawDataVisualizationVisibility = Visibility.Visible;
        public Visibility RawDataVisualizationVisibility
        {
            get => _rawDataVisualizationVisibility;
            set => SetProperty(ref _rawDataVisualizationVisibility, value);
        }

        private Visibility _gridVisibility;
        public Visibility GridVisibility
        {
            get => _gridVisibility;
            set => SetProperty(ref _gridVisibility, value);
        }

        private Visibility _axisVisibility;
        public Visibility AxisVisibility
        {
            get => _axisVisibility;
            set => SetProperty(ref _axisVisibility, value);
        }

        private Visibility _startMDIButtonVisibility;
        public Visibility StartMDIButtonVisibility
        {
            get => _startMDIButtonVisibility;
            set => SetProperty(ref _startMDIButtonVisibility, value);
        }

        private Visibility _pauseMDIButtonVisibility = Visibility.Collapsed;
        public Visibility PauseMDIButtonVisibility
        {
            get => _pauseMDIButtonVisibility;
            set => SetProperty(ref _pauseMDIButtonVisibility, value);
        }

        private Visibility _RECButtonVisibility;
        public Visibility RECButtonVisibility
        {
            get => _RECButtonVisibility;
            set => SetProperty(ref _RECButtonVisibility, value);
        }

        private bool _isRECButtonEnabled;
        public bool IsRECButtonEnabled
        {
            get => _isRECButtonEnabled;
            set => SetProperty(ref _isRECButtonEnabled, value);
        }

        private bool _isPlayButtonEnabled = true;
        public bool IsPlayButtonEnabled
        {
            get => _isPlayButtonEnabled;
            set => SetProperty(ref _isPlayButtonEnabled, value);
        }

        private Visibility _playButtonVisibility = Visibility.Hidden;
        public Visibility PlayButtonVisibility
        {
            get => _playButtonVisibility;
            set => SetProperty(ref _playButtonVisibility, value);
        }

        private Visibility _playIconVisibility = Visibility.Hidden;
        public Visibility PlayIconVisibility
        {
            get => _playIconVisibility;
            set => SetProperty(ref _playIconVisibility, value);
        }

        private Visibility _recordIconVisibility = Visibility.Hidden;
        public Visibility RecordIconVisibility
        {
            get => _recordIconVisibility;
            set => SetProperty(ref _recordIconVisibility, value);
        }

        private Visibility _playingPanelVisibility = Visibility.Hidden;
        public Visibility PlayingPanelVisibility
        {
            get => _playingPanelVisibility;
            set => SetProperty(ref _playingPanelVisibility, value);
        }

        private Visibility _recordingPanelVisibility = Visibility.Hidden;
        public Visibility RecordingPanelVisibility
        {
            get => _recordingPanelVisibility;
            set => SetProperty(ref _recordingPanelVisibility, value);
        }

        private Visibility _recordingPauseButtonVisibility;
        public Visibility RecordingPauseButtonVisibility
        {
            get => _recordingPauseButtonVisibility;
            set => SetProperty(ref _recordingPauseButtonVisibility, value);
        }

        private Visibility _recordingStopButtonVisibility;
        public Visibility RecordingStopButtonVisibility
        {
            get => _recordingStopButtonVisibility;
            set => SetProperty(ref _recordingStopButtonVisibility, value);
        }

        private Visibility _recordingPlayButtonVisibility;
        public Visibility RecordingPlayButtonVisibility
        {
            get => _recordingPlayButtonVisibility;
            set => SetProperty(ref _recordingPlayButtonVisibility, value);
        }

        private Visibility _exportingLabelVisibility;
        public Visibility ExportingLabelVisibility
        {
            get => _exportingLabelVisibility;
            set => SetProperty(ref _exportingLabelVisibility, value);
        }

        public void DisplayRecordingPanel()
        {
            PlayerText = LanguageSupport.Properties.Resources.PLAYER_RECORDING.ToUpper();
            PlayerBackgroundColor = Application.Current.FindResource("RecordingPanelBakgroundColor").ToString();
            RecordingPanelVisibility = Visibility.Visible;
            RecordIconVisibility = Visibility.Visible;
            PlayIconVisibility = Visibility.Collapsed;
            RecordingPauseButtonVisibility = Visibility.Collapsed;
            RecordingPlayButtonVisibility = Visibility.Collapsed;
            RecordingStopButtonVisibility = Visibility.Visible;
            RECButtonVisibility = Visibility.Collapsed;
            PlayButtonVisibility = Visibility.Collapsed;
        }

        public void DisplayPlayingPanel()
        {
            PlayerText = LanguageSupport.Properties.Resources.PLAYER_PLAYING.ToUpper();
            PlayerBackgroundColor = Application.Current.FindResource("PlayingPanelBakgroundColor").ToString();
            RecordingPanelVisibility = Visibility.Visible;
            RecordIconVisibility = Visibility.Collapsed;
            PlayIconVisibility = Visibility.Visible;
            RecordingPauseButtonVisibility = Visibility.Visible;
            RecordingPlayButtonVisibility = Visibility.Collapsed;
            RecordingStopButtonVisibility = Visibility.Visible;
            RECButtonVisibility = Visibility.Collapsed;
            PlayButtonVisibility = Visibility.Collapsed;
        }

        private Visibility _statusDataVisibility = Visibility.Hidden;
        public Visibility StatusDataVisibility
        {
            get => _statusDataVisibility;
            set => SetProperty(ref _statusDataVisibility, value);
        }

        private Visibility _coordinateStatusBarVisibility = Visibility.Hidden;
        public Visibility CoordinateStatusBarVisibility
        {
            get => _coordinateStatusBarVisibility;
            set => SetProperty(ref _coordinateStatusBarVisibility, value);
        }

        public string IndexHeader { get; } = LanguageSupport.Properties.Resources.REALTIME_MEASUREMENT_INDEX.ToUpper();

        public string AngleHeader { get; } = LanguageSupport.Properties.Resources.REALTIME_MEASUREMENT_ANGLE.ToUpper();

        public string DistanceHeader { get; } = LanguageSupport.Properties.Resources.REALTIME_MEASUREMENT_DISTANCE.ToUpper();

        public string IntensityHeader { get; } = LanguageSupport.Properties.Resources.REALTIME_MEASUREMENT_INTENSITY.ToUpper();

        public string AmplitudeHeader { get; } = LanguageSupport.Properties.Resources.REALTIME_MEASUREMENT_AMPLITUDE.ToUpper();

        public string TimestampHeader { get; } = LanguageSupport.Properties.Resources.REALTIME_MEASUREMENT_TIMESTAMP.ToUpper();

        private SolidColorBrush _led1BackgroundColor;
        public SolidColorBrush Led1BackgroundColor
        {
            get => _led1BackgroundColor;
            set => SetProperty(ref _led1BackgroundColor, value);
        }

        private SolidColorBrush _led2BackgroundColor;
        public SolidColorBrush Led2BackgroundColor
        {
            get => _led2BackgroundColor;
            set => SetProperty(ref _led2BackgroundColor, value);
        }

        private SolidColorBrush _led3BackgroundColor;
        public SolidColorBrush Led3BackgroundColor
        {
            get => _led3BackgroundColor;
            set => SetProperty(ref _led3BackgroundColor, value);
        }

        private SolidColorBrush _logoLedBackgroundColor;
        public SolidColorBrush LogoLedBackgroundColor
        {
            get => _logoLedBackgroundColor;
            set => SetProperty(ref _logoLedBackgroundColor, value);
        }

        private Visibility _realtimeMeasurementsVisibility;
        public Visibility RealtimeMeasurementsVisibility
        {
            get => _realtimeMeasurementsVisibility;
            set => SetProperty(ref _realtimeMeasurementsVisibility, value);
        }

        private Visibility _dataPointsFilterVisibility;
        public Visibility DataPointsFilterVisibility
        {
            get => _dataPointsFilterVisibility;
            set => SetProperty(ref _dataPointsFilterVisibility, value);
        }

        private Visibility _radCartesianChartVisibility;
        public Visibility RadCartesianChartVisibility
        {
            get => _radCartesianChartVisibility;
            set => SetProperty(ref _radCartesianChartVisibility, value);
        }

        private Visibility _exitFullScreenVisibility;
        public Visibility ExitFullScreenVisibility
        {
            get => _exitFullScreenVisibility;
            set => SetProperty(ref _exitFullScreenVisibility, value);
        }

        private Visibility _windowsIQVisibility;

        public Visibility WindowsIQVisibility
        {
            get => _windowsIQVisibility;
            set => SetProperty(ref _windowsIQVisibility, value);
        }

        private Visibility _sensorDisplayVisibility;

        public Visibility SensorDisplayVisibility
        {
            get => _sensorDisplayVisibility;
            set => SetProperty(ref _sensorDisplayVisibility, value);
        }

        private int _rotationInDegree;
        public int RotationInDegree
        {
            get => _rotationInDegree;
            set => SetProperty(ref _rotationInDegree, value);
        }

        #region Rotation
        public DelegateCommand PlusRotationCommand { get; set; }
        public DelegateCommand MinusRotationCommand { get; set; }
        public DelegateCommand ResetRotationCommand { get; set; }

        private void PlusRotation()
        {
            // Rotation moves in 10° steps. The new angle is applied through
            // OrientationChangeEvent, so every subscriber sees the same value.
            var newValue = RotationInDegree + 10;
            newValue = CorrectAngle(newValue);

            _eventAggregator.GetEvent<OrientationChangeEvent>().Publish(newValue);
        }
        private void MinusRotation()
        {
            var newValue = RotationInDegree - 10;
            newValue = CorrectAngle(newValue);

            _eventAggregator.GetEvent<OrientationChangeEvent>().Publish(newValue);
        }

        private void ResetRotation()
        {
            _eventAggregator.GetEvent<OrientationChangeEvent>().Publish(0);
        }

        /// <summary>
        /// Brings the angle into -360..360 and maps any multiple of 360 to 0. Examples: 370 gives
        /// 10, -370 gives -10, 720 gives 0, 350 and -350 stay as they are.
        /// </summary>
        private int CorrectAngle(int angle)
        {
            if (angle % 360 == 0)
            {
                angle = 0;
            }
            else if (angle < -360)
            {
                do
                {
                    angle += 360;
                } while (angle < -360);
            }
            else if (angle > 360)
            {
                do
                {
                    angle = angle - 360;
                } while (angle >= 360);
            }
            return angle;
        }

        #region Zoom

        /// <summary>
        /// The zoom equals the default axis half-range divided by the data range, capped at 100.
        /// Example: range 3000 gives 30000/3000 = 10, range 150 gives 200, capped to 100. A range
        /// of 0 gives infinity, which is also capped.
        /// </summary>
        public void ComputeBasicZoom(RadCartesianChart chart, double rangeValue = 3000)
        {
            double zoomFactor = Math.Abs(AXIS_DEFAULT / rangeValue);

            // Check to limit
            if (zoomFactor > 100)
            {
                zoomFactor = 100;
            }

            Chart.Zoom = new Size(zoomFactor, zoomFactor);
            ZoomFactor = zoomFactor;
            CenterGraph(zoomFactor);
        }

        public DelegateCommand ZoomInCommand { get; set; }
        public DelegateCommand ZoomOutCommand { get; set; }
        public DelegateCommand ZoomToSelectionCommand { get; set; }

        private void ZoomIn()
        {
            // Limit to 100%
            if (ZoomFactor < 100)
            {
                // Zoom moves in whole steps of ZOOM_SEED between 1 and 100.
                ZoomFactor += ZOOM_SEED;
                Chart.Zoom = new Size(ZoomFactor, ZoomFactor);

                CenterGraph(ZoomFactor);
            }
        }

        /// <summary>
        /// Pans by half of the extra size so the origin stays centred. Example: plot width 800 at
        /// zoom 3 gives (2400 - 800) / 2 = 800, so the offset is -800.
        /// </summary>
        private void CenterGraph(double zoomFactor)
        {
            double widthPanValue = Chart.PlotAreaClip.Width;
            double widthPan = (widthPanValue * zoomFactor - widthPanValue) / 2.0;

            double heightPanValue = Chart.PlotAreaClip.Height;
            double heightPan = (heightPanValue * zoomFactor - heightPanValue) / 2.0;

            Chart.PanOffset = new Point(-widthPan, -heightPan);
        }

        private void ZoomOut()
        {
            // Limit to 1
            if (ZoomFactor > ZOOM_SEED)
            {
                ZoomFactor -= ZOOM_SEED;
                Chart.Zoom = new Size(ZoomFactor, ZoomFactor);

                CenterGraph(ZoomFactor);
            }
        }

        private void ZoomToSelection()
        {
            _eventAggregator.GetEvent<ZoomToSelectionEvent>().Publish();
        }

        #endregion

        #endregion

        #region FitToScreen
        public DelegateCommand FitToScreenCommand { get; set; }

        /// <summary>
        /// Takes the farthest drawn distance, rounded to two significant figures, as the axis
        /// range, then resets zoom to 1. Example: 12345 gives 12000. It needs _asyncData to be
        /// non-empty, which ClearChart preserves with its placeholder point.
        /// </summary>
        private void FitToScreen()
        {
            // Max distance
            double maxDistance = Math.Abs(_asyncData.Max(x => Math.Abs(x.Distance)));

            _lastScale = GetClosest(maxDistance);
            RecomputeGrid(Chart, LastScale);

            // Zoom value is set to default
            ResetZoom();
        }

        private void ResetZoom()
        {
            ZoomFactor = ZOOM_SEED;
            Chart.Zoom = new Size(ZoomFactor, ZoomFactor);
            // The wheel anchor is reset with the zoom, so the next wheel zoom starts from the
            // origin.
            LastMouseWheelPosition.X = 0;
            LastMouseWheelPosition.Y = 0;
        }

        #endregion

        #region CartesianCoordinates
        public DelegateCommand CartesianCoordinatesCommand { get; set; }

        private void CartesianCoordinates()
        {
            _eventAggregator.GetEvent<CoordinatesTypeChangeEvent>().Publish(CoordinatesTypeEnum.CARTESIAN_COORDINATES);
            RadCartesianChartVisibility = Visibility.Visible;

            _coordinateType = CoordinatesTypeEnum.CARTESIAN_COORDINATES;
            IsZoomToSelectionEnabled = true;
        }
        #endregion

        #region Mirror
        public DelegateCommand MirrorCommand { get; set; }
        private void Mirror()
        {
            _eventAggregator.GetEvent<MirrorEvent>().Publish();
        }

        private Visibility _scatterAreaSeriesVisibility;
        public Visibility ScatterAreaSeriesVisibility
        {
            get => _scatterAreaSeriesVisibility;
            set => SetProperty(ref _scatterAreaSeriesVisibility, value);
        }

        private Visibility _scatterLineSeriesVisibility;
        public Visibility ScatterLineSeriesVisibility
        {
            get => _scatterLineSeriesVisibility;
            set => SetProperty(ref _scatterLineSeriesVisibility, value);
        }

        private Visibility _scatterAmplitudeAreaSeriesVisibility;
        public Visibility ScatterAmplitudeAreaSeriesVisibility
        {
            get => _scatterAmplitudeAreaSeriesVisibility;
            set => SetProperty(ref _scatterAmplitudeAreaSeriesVisibility, value);
        }

        private Visibility _scatterPointSeriesVisibility;
        public Visibility ScatterPointSeriesVisibility
        {
            get => _scatterPointSeriesVisibility;
            set => SetProperty(ref _scatterPointSeriesVisibility, value);
        }

        private Visibility _scatterAmplitudePointSeriesVisibility;
        public Visibility ScatterAmplitudePointSeriesVisibility
        {
            get => _scatterAmplitudePointSeriesVisibility;
            set => SetProperty(ref _scatterAmplitudePointSeriesVisibility, value);
        }
        #endregion

        #region GraphTypes 
        public DelegateCommand ScatteredPlotCommand { get; set; }
        public DelegateCommand LinePlotCommand { get; set; }
        public DelegateCommand LinePlotShadedPlaneCommand { get; set; }


        public void ScatteredPlot()
        {
            ChangeGraphType(GraphTypeEnum.SCATTERED_PLOT);
        }

        public void LinePlot()
        {
            ChangeGraphType(GraphTypeEnum.LINE_PLOT);
        }

        public void LinePlotShadedPlane()
        {
            ChangeGraphType(GraphTypeEnum.LINE_PLOT_SHADED);
        }
        #endregion

        private SolidColorBrush _fillGraphColor;
        public SolidColorBrush FillGraphColor
        {
            get => _fillGraphColor;
            set => SetProperty(ref _fillGraphColor, value);
        }

        private SolidColorBrush _fillAmplitudeGraphColor;
        public SolidColorBrush FillAmplitudeGraphColor
        {
            get => _fillAmplitudeGraphColor;
            set => SetProperty(ref _fillAmplitudeGraphColor, value);
        }

        private SolidColorBrush _lineGraphColor;
        public SolidColorBrush LineGraphColor
        {
            get => _lineGraphColor;
            set => SetProperty(ref _lineGraphColor, value);
        }

        #region Filter Data Points

        public DelegateCommand DataPointsFilterCommand { get; set; }

        private void DataPointsFilter()
        {
            Visibility visibility;
            if (DataPointsFilterVisibility == Visibility.Collapsed)
            {
                visibility = Visibility.Visible;
            }
            else
            {
                visibility = Visibility.Collapsed;
            }

            _eventAggregator.GetEvent<DataPointsEvent>().Publish(visibility);

            UpdateAmplitudeEnable();

            // The arrow icon flips between 90 and 270 degrees with each toggle of the panel.
            DataPointsFilterLogoAngle = (DataPointsFilterLogoAngle == 90) ? 270 : 90;
            DataPointsFilterVisibility = visibility;
        }

        private int _dataPointsFilterLogoAngle;
        public int DataPointsFilterLogoAngle
        {
            get => _dataPointsFilterLogoAngle;
            set => SetProperty(ref _dataPointsFilterLogoAngle, value);
        }

        private bool _isDistanceFilterChecked;
        public bool IsDistanceFilterChecked
        {
            get => _isDistanceFilterChecked;
            set
            {
                SetProperty(ref _isDistanceFilterChecked, value);
                checkFilterActivated();
                UpdatePausedGraphs();
            }
        }

        private bool _isAmplitudeFilterChecked;
        public bool IsAmplitudeFilterChecked
        {
            get => _isAmplitudeFilterChecked;
            set
            {
                SetProperty(ref _isAmplitudeFilterChecked, value);
                checkFilterActivated();
                UpdatePausedGraphs();
            }
        }

        private bool _isIndexFilterChecked;
        public bool IsIndexFilterChecked
        {
            get => _isIndexFilterChecked;
            set
            {
                SetProperty(ref _isIndexFilterChecked, value);
                checkFilterActivated();
                UpdatePausedGraphs();
            }
        }

        private bool _isDistanceHighlightChecked;
        public bool IsDistanceHighlightChecked
        {
            get => _isDistanceHighlightChecked;
            set
            {
                SetProperty(ref _isDistanceHighlightChecked, value);
                checkHighlightActivated();
                UpdatePausedGraphs();
            }
        }

        private bool _isAmplitudeHighlightChecked;
        public bool IsAmplitudeHighlightChecked
        {
            get => _isAmplitudeHighlightChecked;
            set
            {
                SetProperty(ref _isAmplitudeHighlightChecked, value);
                checkHighlightActivated();
                UpdatePausedGraphs();
            }
        }

        private bool _isIndexHighlightChecked;
        public bool IsIndexHighlightChecked
        {
            get => _isIndexHighlightChecked;
            set
            {
                SetProperty(ref _isIndexHighlightChecked, value);
                checkHighlightActivated();
                UpdatePausedGraphs();
            }
        }

        private bool _isDataPointsAmplitudeEnabled;
        public bool IsDataPointsAmplitudeEnabled
        {
            get => _isDataPointsAmplitudeEnabled;
            set => SetProperty(ref _isDataPointsAmplitudeEnabled, value);
        }

        public string FilterTitle => LanguageSupport.Properties.Resources.DATA_POINTS_FILTER.ToUpper();
        public string HighlightTitle => LanguageSupport.Properties.Resources.DATA_POINTS_HIGHLIGHT.ToUpper();


        /// <summary>
        /// Upper limits for the range error checks. The lower limit is always 0.
        /// </summary>
        private int _maxDistanceFilter = 25000;
        private int _maxAmplitudeFilter = 4500;
        private int _maxIndexFilter = 2752;


        private bool IsErrorRange(int from, int to)
        {
            if (from > to)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The error flags are written through refs to the fields, which bypasses change
        /// notification. RaisePropertyChanged(null) then refreshes every binding.
        /// </summary>
        private void SetErrorBrush(ref bool isFromValueError, ref bool isToValueError, int from, int to, int minValue, int maxValue)
        {
            // A reversed range marks both ends. Otherwise "from" must lie in min..max and "to"
            // must not exceed max.
            if (IsErrorRange(from, to))
            {
                //Set all in error case where From > To
                isFromValueError = true;
                isToValueError = true;
            }
            else
            {
                //Set everything normal, and put error when something is not inbetween proper min/max
                isFromValueError = false;
                isToValueError = false;
                if (from < minValue || from > maxValue)
                {
                    isFromValueError = true;
                }
                if (to > maxValue)
                {
                    isToValueError = true;
                }
            }

            RaisePropertyChanged(null);
        }

        private bool _isDistanceMinFilterError;
        public bool IsDistanceMinFilterError
        {
            get { return _isDistanceMinFilterError; }
            set { SetProperty(ref _isDistanceMinFilterError, value); }
        }

        private bool _isDistanceMaxFilterError;
        public bool IsDistanceMaxFilterError
        {
            get { return _isDistanceMaxFilterError; }
            set { SetProperty(ref _isDistanceMaxFilterError, value); }
        }

        private bool _isDistanceMinHighlightError;
        public bool IsDistanceMinHighlightError
        {
            get { return _isDistanceMinHighlightError; }
            set { SetProperty(ref _isDistanceMinHighlightError, value); }
        }

        private bool _isDistanceMaxHighlightError;
        public bool IsDistanceMaxHighlightError
        {
            get { return _isDistanceMaxHighlightError; }
            set { SetProperty(ref _isDistanceMaxHighlightError, value); }
        }
        private bool _isAmplitudeMinFilterError;
        public bool IsAmplitudeMinFilterError
        {
            get { return _isAmplitudeMinFilterError; }
            set { SetProperty(ref _isAmplitudeMinFilterError, value); }
        }
        private bool _isAmplitudeMaxFilterError;
        public bool IsAmplitudeMaxFilterError
        {
            get { return _isAmplitudeMaxFilterError; }
            set { SetProperty(ref _isAmplitudeMaxFilterError, value); }
        }
        private bool _isAmplitudeMinHighlightError;
        public bool IsAmplitudeMinHighlightError
        {
            get { return _isAmplitudeMinHighlightError; }
            set { SetProperty(ref _isAmplitudeMinHighlightError, value); }
        }
        private bool _isAmplitudeMaxHighlightError;
        public bool IsAmplitudeMaxHighlightError
        {
            get { return _isAmplitudeMaxHighlightError; }
            set { SetProperty(ref _isAmplitudeMaxHighlightError, value); }
        }
        private bool _isIndexMinFilterError;
        public bool IsIndexMinFilterError
        {
            get { return _isIndexMinFilterError; }
            set { SetProperty(ref _isIndexMinFilterError, value); }
        }
        private bool _isIndexMaxFilterError;
        public bool IsIndexMaxFilterError
        {
            get { return _isIndexMaxFilterError; }
            set { SetProperty(ref _isIndexMaxFilterError, value); }
        }
        private bool _isIndexMinHighlightError;
        public bool IsIndexMinHighlightError
        {
            get { return _isIndexMinHighlightError; }
            set { SetProperty(ref _isIndexMinHighlightError, value); }
        }
        private bool _isIndexMaxHighlightError;
        public bool IsIndexMaxHighlightError
        {
            get { return _isIndexMaxHighlightError; }
            set { SetProperty(ref _isIndexMaxHighlightError, value); }
        }

        private int _distanceFromFilterValue;
        public int DistanceFromFilterValue
        {
            get { return _distanceFromFilterValue; }
            set
            {
                UpdateValueAndGraph(ref _distanceFromFilterValue, value);
                SetErrorBrush(ref _isDistanceMinFilterError, ref _isDistanceMaxFilterError, value, _distanceToFilterValue, 0, _maxDistanceFilter);
            }
        }

        private int _distanceToFilterValue;
        public int DistanceToFilterValue
        {
            get { return _distanceToFilterValue; }
            set
            {
                UpdateValueAndGraph(ref _distanceToFilterValue, value);
                SetErrorBrush(ref _isDistanceMinFilterError, ref _isDistanceMaxFilterError, _distanceFromFilterValue, value, 0, _maxDistanceFilter);
            }
        }

        private int _amplitudeFromFilterValue;
        public int AmplitudeFromFilterValue
        {
            get { return _amplitudeFromFilterValue; }
            set
            {
                UpdateValueAndGraph(ref _amplitudeFromFilterValue, value);
                SetErrorBrush(ref _isAmplitudeMinFilterError, ref _isAmplitudeMaxFilterError, value, _amplitudeToFilterValue, 0, _maxAmplitudeFilter);
            }
        }

        private int _amplitudeToFilterValue;
        public int AmplitudeToFilterValue
        {
            get { return _amplitudeToFilterValue; }
            set
            {
                UpdateValueAndGraph(ref _amplitudeToFilterValue, value);
                SetErrorBrush(ref _isAmplitudeMinFilterError, ref _isAmplitudeMaxFilterError, _amplitudeFromFilterValue, value, 0, _maxAmplitudeFilter);
            }
        }

        private int _indexFromFilterValue;
        public int IndexFromFilterValue
        {
            get { return _indexFromFilterValue; }
            set
            {
                UpdateValueAndGraph(ref _indexFromFilterValue, value);
                SetErrorBrush(ref _isIndexMinFilterError, ref _isIndexMaxFilterError, value, _indexToFilterValue, 0, _maxIndexFilter);
            }
        }

        private int _indexToFilterValue;
        public int IndexToFilterValue
        {
            get { return _indexToFilterValue; }
            set
            {
                UpdateValueAndGraph(ref _indexToFilterValue, value);
                SetErrorBrush(ref _isIndexMinFilterError, ref _isIndexMaxFilterError, _indexFromFilterValue, value, 0, _maxIndexFilter);
            }
        }

        private int _distanceFromHighlightValue;
        public int DistanceFromHighlightValue
        {
            get { return _distanceFromHighlightValue; }
            set
            {
                UpdateValueAndGraph(ref _distanceFromHighlightValue, value);
                SetErrorBrush(ref _isDistanceMinHighlightError, ref _isDistanceMaxHighlightError, value, _distanceToHighlightValue, 0, _maxDistanceFilter);
            }
        }

        private int _distanceToHighlightValue;
        public int DistanceToHighlightValue
        {
            get { return _distanceToHighlightValue; }
            set
            {
                UpdateValueAndGraph(ref _distanceToHighlightValue, value);
                SetErrorBrush(ref _isDistanceMinHighlightError, ref _isDistanceMaxHighlightError, _distanceFromHighlightValue, value, 0, _maxDistanceFilter);
            }
        }

        private int _amplitudeFromHighlightValue;
        public int AmplitudeFromHighlightValue
        {
            get { return _amplitudeFromHighlightValue; }
            set
            {
                UpdateValueAndGraph(ref _amplitudeFromHighlightValue, value);
                SetErrorBrush(ref _isAmplitudeMinHighlightError, ref _isAmplitudeMaxHighlightError, value, _amplitudeToHighlightValue, 0, _maxAmplitudeFilter);
            }
        }

        private int _amplitudeToHighlightValue;
        public int AmplitudeToHighlightValue
        {
            get { return _amplitudeToHighlightValue; }
            set
            {
                UpdateValueAndGraph(ref _amplitudeToHighlightValue, value);
                SetErrorBrush(ref _isAmplitudeMinHighlightError, ref _isAmplitudeMaxHighlightError, _amplitudeFromHighlightValue, value, 0, _maxAmplitudeFilter);
            }
        }

        private int _indexFromHighlightValue;
        public int IndexFromHighlightValue
        {
            get { return _indexFromHighlightValue; }
            set
            {
                UpdateValueAndGraph(ref _indexFromHighlightValue, value);
                SetErrorBrush(ref _isIndexMinHighlightError, ref _isIndexMaxHighlightError, value, _indexToHighlightValue, 0, _maxIndexFilter);
            }
        }

        private int _indexToHighlightValue;
        public int IndexToHighlightValue
        {
            get { return _indexToHighlightValue; }
            set
            {
                UpdateValueAndGraph(ref _indexToHighlightValue, value);
                SetErrorBrush(ref _isIndexMinHighlightError, ref _isIndexMaxHighlightError, _indexFromHighlightValue, value, 0, _maxIndexFilter);
            }
        }

        /// <summary>
        /// The change is raised under the calling property's name; the paused graphs are then
        /// redrawn.
        /// </summary>
        private void UpdateValueAndGraph(ref int toUpdate, int newValue, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            SetProperty(ref toUpdate, newValue, propertyName);
            UpdatePausedGraphs();
        }

        public bool checkFilterActivated()
        {
            bool result = false;
            // The amplitude filter only counts when the packet type carries amplitude data.
            if (IsDistanceFilterChecked || IsIndexFilterChecked || (IsAmplitudeFilterChecked && IsDataPointsAmplitudeEnabled))
            {
                result = true;
            }

            _isFilterDataPointsActivated = result;

            return result;
        }

        public bool checkHighlightActivated()
        {
            bool result = false;
            if (IsDistanceHighlightChecked || IsIndexHighlightChecked || (IsAmplitudeHighlightChecked && IsDataPointsAmplitudeEnabled))
            {
                result = true;
            }

            _isHighlightDataPointsActivated = result;

            return result;
        }
        /// <summary>
        /// A reversed range (from greater than to) excludes nothing, so a mistyped range does not
        /// blank the plot. Example: distance from 5000 to 1000 lets every distance through.
        /// </summary>
        private bool isPlotValidForFilter(double distance, int index, double amplitude)
        {
            // Checks if plot are in Filter
            if (IsDistanceFilterChecked)
            {
                if (distance < DistanceFromFilterValue || distance > DistanceToFilterValue)
                {
                    // Output, or nothing is visible
                    if (!IsErrorRange(DistanceFromFilterValue, DistanceToFilterValue))
                        return false;
                }
            }


            if (IsIndexFilterChecked)
            {
                if (index < IndexFromFilterValue || index > IndexToFilterValue)
                {
                    if (!IsErrorRange(IndexFromFilterValue, IndexToFilterValue))
                        return false;
                }
            }

            if (IsAmplitudeFilterChecked && IsDataPointsAmplitudeEnabled)
            {
                if (amplitude < AmplitudeFromFilterValue || amplitude > AmplitudeToFilterValue)
                {
                    if (!IsErrorRange(AmplitudeFromFilterValue, AmplitudeToFilterValue))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Unlike the filter, a reversed highlight range matches nothing.
        /// </summary>
        private bool isPlotValidForHighlight(double distance, int index, double amplitude)
        {
            // Checks if plot are in Highlight
            if (IsDistanceHighlightChecked)
            {
                if (distance < DistanceFromHighlightValue || distance > DistanceToHighlightValue)
                {
                    return false;
                }
            }


            if (IsIndexHighlightChecked)
            {
                if (index < IndexFromHighlightValue || index > IndexToHighlightValue)
                {
                    return false;
                }
            }

            if (IsAmplitudeHighlightChecked && IsDataPointsAmplitudeEnabled)
            {
                if (amplitude < AmplitudeFromHighlightValue || amplitude > AmplitudeToHighlightValue)
                {
                    return false;
                }
            }


            return true;
        }

        [HandleProcessCorruptedStateExceptions]
        private void UpdateAmplitudeEnable()
        {
            // Amplitude options depend on the device's packet type and are only checked while
            // connected and not reconnecting. Otherwise the previous setting stays.
            if (_sensorWrapper.Communication != null && _sensorWrapper.Communication.IsConnected() && !IsReconnecting)
            {
                ScanPacketType packetType;
                if (AppState.Instance.SelectedDevice.ProductType == ProjectModel.RawDataSensor)
                {
                    packetType = ((WRawDataSensor)_sensorWrapper).GetDataPacketType();
                }
                else
                {
                    packetType = ((WRawDataSensor)((WNavigationSensor)_sensorWrapper)).GetDataPacketType();
                }

                if (packetType == ScanPacketType.CONTAMINATION)
                {
                    IsDataPointsAmplitudeEnabled = true;
                }
                else
                {
                    // Without contamination packets, the amplitude checks are cleared too, so they
                    // cannot stay active while hidden.
                    IsDataPointsAmplitudeEnabled = false;
                    IsAmplitudeFilterChecked = false;
                    IsAmplitudeHighlightChecked = false;
                }
            }
        }

        private void CloseDataPointsPanel()
        {
            if (DataPointsFilterVisibility == Visibility.Visible)
            {
                // Invoke is used because this is called from worker threads as well as from the
                // UI.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DataPointsFilterVisibility = Visibility.Collapsed;
                    _eventAggregator.GetEvent<DataPointsEvent>().Publish(Visibility.Collapsed);
                });
            }
        }

        #endregion


        #region Graph Implementations

        /// <summary>
        /// Asynchronous method used to ask the sensor for data with a specific position
        /// </summary>        
        private async Task PlotMDIData()
        {
            List<int> index;
            List<double> distance;
            List<double> angle;
            List<double> intensity;
            List<double> timestamp;
            int sizeDistance;

            double RadianValue;
            double CosAngleValue;
            double SinAngleValue;
            bool previousPlotLevelAmplitude = false;

            RecorderInfo recorderInfo = new RecorderInfo();
            IList<GraphPlotInformation> plots = new List<GraphPlotInformation>();
            IList<GraphPlotInformation> highlightPlots = new List<GraphPlotInformation>();
            IList<GraphPlotInformation> totalPlots = new List<GraphPlotInformation>();
            IList<GraphPlotInformation> plotsAmplitude = new List<GraphPlotInformation>();

            bool screenToFit = false;

            int cnt = 0;
            // Cleared before the loop starts, so a stop request made before this call does not end
            // the new loop at once.
            _exitMDILoop = false;
            await Task.Run(() =>
            {
                try
                {
                    // _exitMDILoop is static, so setting it from any instance or path ends this
                    // loop.
                    while (_exitMDILoop == false)
                    {
                        if (_unitChanged)
                        {
                            screenToFit = true;
                            _unitChanged = false;
                        }

                        // Reset per frame, so an amplitude run left open at the end of one frame
                        // cannot carry over into the next frame.
                        previousPlotLevelAmplitude = false; // Reset to mark impossible data to be marked as highlight


                        WSensorData.WRawData data;

                        if (AppState.Instance.SelectedDevice.ProductType == ProjectModel.RawDataSensor)
                        {
                            data = ((WRawDataSensor)_sensorWrapper).RetrieveRawData();
                        }
                        else
                        {
                            data = ((WRawDataSensor)((WNavigationSensor)_sensorWrapper)).RetrieveRawData();
                        }

                        // Frames are drawn while acquisition is playing or while a recording
                        // replays. When paused, data is still read but discarded, so the paused
                        // image stays as it is.
                        if (CurrentMDIStatus == MDIStatusEnum.PLAY || (_sensorWrapper.DataRecorder != null && _sensorWrapper.DataRecorder.Status == RecorderStatus.Playing))
                        {
                            if (data.Distances != null)
                            {
                                if (Application.Current != null && _sensorWrapper.DataRecorder != null)
                                {
                                    if (_sensorWrapper.DataRecorder.Status == RecorderStatus.Playing ||
                                        _sensorWrapper.DataRecorder.Status == RecorderStatus.ReachedEnd)
                                    {
                                        // The time bar update is published from the UI thread. The
                                        // TIMEBAR_UPDATED branch of the recorder handler touches
                                        // bound properties without marshalling itself.
                                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)(() =>
                                        {
                                            if (_sensorWrapper.DataRecorder.Status == RecorderStatus.Playing)
                                            {
                                                recorderInfo.TotalFrame = (long)_sensorWrapper.DataRecorder.TotalFrame;
                                                recorderInfo.CurrentFramePosition = (long)_sensorWrapper.DataRecorder.CurrentFramePosition;
                                                recorderInfo.PreviousStatus = RecorderStatusEnum.PLAYING;
                                            }
                                            else
                                            {
                                                // At ReachedEnd the position is forced to
                                                // TotalFrame, so the handler's "position >= total"
                                                // test can detect the end of the replay.
                                                recorderInfo.CurrentFramePosition = (long)_sensorWrapper.DataRecorder.TotalFrame;
                                                recorderInfo.PreviousStatus = RecorderStatusEnum.REACHED_END;
                                            }
                                            recorderInfo.ActualStatus = RecorderStatusEnum.TIMEBAR_UPDATED;
                                            _eventAggregator.GetEvent<DataRecorderEvent>().Publish(recorderInfo);
                                        }));
                                    }
                                }

                                // Copies are taken so the frame's lists cannot change under the
                                // loop while the sensor delivers the next frame.
                                index = new List<int>(data.Indexes);
                                distance = new List<double>(data.Distances);
                                angle = new List<double>(data.Angles);
                                intensity = new List<double>(data.Intensities);
                                timestamp = new List<double>(data.Timestamps);
                                sizeDistance = distance.Count;

                                if (sizeDistance > 0)
                                {
                                    // Used for pause action => save actual data point in memory (shared datat)
                                    List<RawDataPoint> listResults = new List<RawDataPoint>();

                                    try
                                    {
                                        plots = new List<GraphPlotInformation>();
                                        highlightPlots = new List<GraphPlotInformation>();
                                        totalPlots = new List<GraphPlotInformation>();
                                        plotsAmplitude = new List<GraphPlotInformation>();

                                        //Zero should always be present
                                        plots.Add(new GraphPlotInformation { XValue = 0, YValue = 0, Info = "MES", Distance = 0 });

                                        #region Add in the plot

                                        //To know when there is a hole between the previous point and this one
                                        int previousIteration = 0;

                                        for (int listSize = 0; listSize < sizeDistance; listSize++)
                                        {
                                            RadianValue = angle[listSize] * Math.PI / 180;

                                            CosAngleValue = Math.Cos(RadianValue);
                                            SinAngleValue = Math.Sin(RadianValue);

                                            RawDataPoint rawData = new RawDataPoint
                                            {
                                                Index = index[listSize],
                                                Angle = angle[listSize],
                                                Distance = distance[listSize],
                                                Intensity = intensity[listSize],
                                                Timestamp = timestamp[listSize]
                                            };
                                            listResults.Add(rawData);

                                            // Unrotated, unconverted position in millimetres. It
                                            // is kept in totalPlots so a paused view can be
                                            // re-rotated, re-mirrored, re-filtered or converted
                                            // later without a new frame.
                                            double x = distance[listSize] * CosAngleValue * -1;
                                            double y = distance[listSize] * SinAngleValue;

                                            GraphPlotInformation beforeRotationPlot = new GraphPlotInformation
                                            {
                                                XValue = x,
                                                YValue = y,
                                                Intensity = intensity[listSize],
                                                Angle = angle[listSize],
                                                Distance = distance[listSize],
                                                Index = index[listSize],
                                                Info = "MES"
                                            };
                                            totalPlots.Add(beforeRotationPlot);

                                            if (_isFilterDataPointsActivated == false || //no check activated or all corresponding to filterd values
                                                    (_isFilterDataPointsActivated == true && isPlotValidForFilter(_measurementUnit == MeasurmentUnit.INCHES ? beforeRotationPlot.Distance / 25.4 : beforeRotationPlot.Distance, beforeRotationPlot.Index, beforeRotationPlot.Intensity)))
                                            {
                                                // Added new holes for hidden data
                                                if (_isFilterDataPointsActivated == true)
                                                {
                                                    // The loop counter steps by 1, so a difference above
                                                    // 1 means at least one sample in between was
                                                    // filtered out.
                                                    if (listSize - previousIteration > 1) //Integer block so a difference of 1 is continuous
                                                    {
                                                        // A filtered-out gap is closed by returning to the
                                                        // origin twice, so the line or area series does not
                                                        // join the points on either side of the gap.
                                                        plots.Add(new GraphPlotInformation { XValue = 0, YValue = 0, Info = "MES", Distance = 0, Angle = -50 - RotationInDegree }); //Center to corner (130° to 30°)
                                                        plots.Add(new GraphPlotInformation { XValue = 0, YValue = 0, Info = "MES", Distance = 0 }); //Center to prevent straight line to next point

                                                        if (ScatterAmplitudePointSeriesVisibility == Visibility.Visible || ScatterAmplitudeAreaSeriesVisibility == Visibility.Visible)
                                                        {
                                                            plotsAmplitude.Add(new GraphPlotInformation { XValue = 0, YValue = 0, Info = "MES", Distance = 0, Angle = -50 - RotationInDegree });
                                                            plotsAmplitude.Add(new GraphPlotInformation { XValue = 0, YValue = 0, Info = "MES", Distance = 0 });
                                                        }
                                                    }

                                                    // Only tracked while filtering, because without a
                                                    // filter every sample is drawn and no gap can
                                                    // appear.
                                                    previousIteration = listSize; //Update for next plot
                                                }

                                                double radius = distance[listSize];
                                                if (_measurementUnit == MeasurmentUnit.INCHES)
                                                {
                                                    // Only the drawn radius is converted. The filter and
                                                    // highlight ranges are then compared against this
                                                    // converted value, while the raw table and the
                                                    // shared queue keep millimetres. Example: 254 mm
                                                    // becomes 10 in.
                                                    radius = distance[listSize] / 25.4; // convert mm to inch
                                                }

                                                // Screen angle is the sensor angle plus 90°, plus
                                                // the rotation (minus the rotation when mirrored),
                                                // so 0° points straight up. Example: angle 0,
                                                // rotation 0 gives 90°, so x = -d·cos 90° = 0 and y
                                                // = d, which is a point above the origin. With
                                                // rotation 10 the angle becomes 100°; mirrored, it
                                                // becomes 80° and X is then negated below.
                                                RadianValue = (angle[listSize] - ((0 - RotationInDegree * (isMirrorActivated ? -1 : 1)) - 90)) * Math.PI / 180;
                                                CosAngleValue = Math.Cos(RadianValue);
                                                SinAngleValue = Math.Sin(RadianValue);

                                                GraphPlotInformation rotatedPlot = new GraphPlotInformation
                                                {
                                                    XValue = radius * CosAngleValue * -1,
                                                    YValue = radius * SinAngleValue,
                                                    Intensity = beforeRotationPlot.Intensity,
                                                    Angle = beforeRotationPlot.Angle - RotationInDegree,
                                                    Distance = radius,
                                                    Index = beforeRotationPlot.Index,
                                                    Info = beforeRotationPlot.Info
                                                };

                                                if (isMirrorActivated)
                                                {
                                                    rotatedPlot.XValue = -rotatedPlot.XValue;
                                                    rotatedPlot.Angle = rotatedPlot.Angle * -1;
                                                }

                                                plots.Add(rotatedPlot);

                                                if (_isHighlightDataPointsActivated == true && isPlotValidForHighlight(rotatedPlot.Distance, rotatedPlot.Index, rotatedPlot.Intensity))
                                                {
                                                    highlightPlots.Add(rotatedPlot);
                                                }

                                                // An intensity of -1 is treated as "no value". Such
                                                // a sample neither opens nor closes an amplitude
                                                // run, and the table shows "-" for it.
                                                if (intensity[listSize] != -1)
                                                {
                                                    if (ScatterAmplitudePointSeriesVisibility == Visibility.Visible || ScatterAmplitudeAreaSeriesVisibility == Visibility.Visible)
                                                    {
                                                        if (intensity[listSize] >= REFLECTOR_MIN_VALUE)
                                                        {
                                                            // Each run of samples at or above
                                                            // REFLECTOR_MIN_VALUE opens and closes with an
                                                            // origin point, so the amplitude series draws
                                                            // separate wedges rather than one polygon across
                                                            // weaker samples.
                                                            if (!previousPlotLevelAmplitude) //Separate point to the seriesAmplitude so it draw
                                                            {
                                                                previousPlotLevelAmplitude = true;
                                                                plotsAmplitude.Add(new GraphPlotInformation { XValue = 0, YValue = 0, Info = "MES", Distance = 0, Angle = rotatedPlot.Angle });
                                                            }
                                                            plotsAmplitude.Add(rotatedPlot);
                                                        }
                                                        else if (previousPlotLevelAmplitude)
                                                        {
                                                            previousPlotLevelAmplitude = false;
                                                            plotsAmplitude.Add(new GraphPlotInformation { XValue = 0, YValue = 0, Info = "MES", Distance = 0, Angle = rotatedPlot.Angle }); //permit to center
                                                        }
                                                    }
                                                }
                                            }

                                        }

                                        #endregion

                                        // local save for contamination threshold 3700
                                        GallaVik.Singletons.SimpleSharedQueue<List<RawDataPoint>>.Instance.Add(listResults);

                                        // The closing origin points end the area polygon. The next
                                        // frame is drawn as a new collection and is not appended.
                                        plots.Add(new GraphPlotInformation { XValue = 0, YValue = 0, Info = "MES", Distance = 0, Angle = -50 - RotationInDegree }); //Center to corner (130° to 30°)
                                        plots.Add(new GraphPlotInformation { XValue = 0, YValue = 0, Info = "MES", Distance = 0 }); //Center to prevent straight line to next point
                                        plotsAmplitude.Add(new GraphPlotInformation { XValue = 0, YValue = 0, Info = "MES", Distance = 0, Angle = -50 - RotationInDegree }); //Center to corner (130° to 30°)
                                        plotsAmplitude.Add(new GraphPlotInformation { XValue = 0, YValue = 0, Info = "MES", Distance = 0 }); //Center to prevent straight line to next point
                                        if (Application.Current != null)
                                        {
                                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)(() =>
                                            {
                                                // Clearing and refilling happen inside one
                                                // dispatcher call under the collection lock, so a
                                                // render pass never sees a half-built frame.
                                                lock (_asyncData.SyncRoot)
                                                {
                                                    try
                                                    {
                                                        _asyncData.Clear();
                                                        if (_highlightAsyncData.Count > 0)
                                                        {
                                                            _highlightAsyncData.Clear();
                                                        }
                                                        _totalAsyncData.Clear();
                                                        if (_asyncDataAmplitude.Count > 0)
                                                        {
                                                            _asyncDataAmplitude.Clear();
                                                        }
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        Console.WriteLine(e.Message + " " + cnt.ToString());
                                                    }

                                                    // The first frame after a ClearChart sets the zoom
                                                    // from that frame's farthest point. Later frames
                                                    // keep whatever zoom the user chose.
                                                    if (_executeBasicZoom)
                                                    {
                                                        ComputeBasicZoom(Chart, Math.Abs(plots.Max(x => Math.Abs(x.Distance))));
                                                        _executeBasicZoom = false;
                                                    }

                                                    //Check to improve performance when adding too many items
                                                    _asyncData.SuspendNotifications();
                                                    _asyncData.AddRange(plots);

                                                    if (highlightPlots.Count > 0)
                                                    {
                                                        _highlightAsyncData.SuspendNotifications();
                                                        _highlightAsyncData.AddRange(highlightPlots);
                                                    }

                                                    _totalAsyncData.SuspendNotifications();
                                                    _totalAsyncData.AddRange(totalPlots);

                                                    if (plotsAmplitude.Count > 0)
                                                    {
                                                        _asyncDataAmplitude.SuspendNotifications();
                                                        _asyncDataAmplitude.AddRange(plotsAmplitude);
                                                    }


                                                    // A unit change seen at the top of the loop is
                                                    // applied here, after the new frame is in place, so
                                                    // FitToScreen measures distances already in the new
                                                    // unit.
                                                    if (screenToFit == true)
                                                    {
                                                        FitToScreen();
                                                        screenToFit = false;
                                                    }
                                                }
                                            }));
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Console.WriteLine(e.Message + " " + cnt.ToString());
                                    }
                                }
                            }
                        }
                        else if (CurrentMDIStatus == MDIStatusEnum.STOP)
                        {
                            ClearChart();
                        }
                    }
                }
                // While 6C(raw) opened and connected issue
                catch
                {
                    MessageWindowViewModel.MsgShow(LanguageSupport.Properties.Resources.POPUP_INSUFFICIENT_FRAME_LENGTH,
                                                MessagePopupButtonTypes.OK, MessagePopupTypes.ERROR, null, null, null);
                }
                finally
                {
                    // Runs on both normal exit and failure, so the chart never keeps a stale frame
                    // after the loop stops.
                    ClearChart();
                }
            });
        }

        /// <summary>
        /// Leaves a single point with null coordinates behind, so the chart keeps a data item and
        /// FitToScreen's Max never runs on an empty collection.
        /// </summary>
        private void ClearChart()
        {
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)(() =>
                {
                    lock (_asyncData.SyncRoot)
                    {
                        try
                        {
                            _asyncData.Clear();
                            _asyncDataAmplitude.Clear();
                            _highlightAsyncData.Clear();
                            _totalAsyncData.Clear();
                            // Resets the axes to the default range, and the next frame recomputes
                            // the basic zoom.
                            RecomputeGrid(Chart, AXIS_DEFAULT);
                            _executeBasicZoom = true;
                        }
                        catch (Exception e)
                        {
                            //Exception is possible if "Enumeration" is modified elsewhere
                            Debug.WriteLine(e.Message);
                        }
                    }
                    _asyncData.Add(new GraphPlotInformation { XValue = null, YValue = null });
                }));
            }
        }

        /// <summary>
        /// Truncates to the largest power-of-ten unit up to 1000 that the value reaches. Examples:
        /// 2345 gives 2000, and 345 gives 300.
        /// </summary>
        private double GetNearest(double n)
        {
            if (n % 1000 == 0 || n % 1000 != n)
            {

                return n - (n % 1000);

            }
            else if (n % 100 == 0 || n % 100 != n)
            {

                return n - (n % 100);

            }
            else if (n % 10 == 0 || n % 10 != n)
            {

                return n - (n % 10);

            }
            else { return n - (n % 1); }
        }

        /// <summary>
        /// Rebuilds all series from the stored unrotated frame with the current rotation, mirror,
        /// unit, filter and highlight. This lets a paused view follow setting changes without new
        /// data.
        /// </summary>
        private void UpdatePausedGraphs()
        {
            List<GraphPlotInformation> plots = new List<GraphPlotInformation>();
            List<GraphPlotInformation> highlightPlots = new List<GraphPlotInformation>();
            List<GraphPlotInformation> amplitudePlots = new List<GraphPlotInformation>();

            bool previousPlotLevelAmplitude = false;

            //Update zero like in PlotMDIData
            plots.Add(new GraphPlotInformation { XValue = 0, YValue = 0, Info = "MES" });

            // With no stored frame, only the origin and the closing points are drawn.
            foreach (GraphPlotInformation it in _totalAsyncData)
            {
                double radius = it.Distance;
                if (_measurementUnit == MeasurmentUnit.INCHES)
                {
                    radius = it.Distance / 25.4; // convert mm to inch
                }

                double angle = ((it.Angle) - ((0 - RotationInDegree * (isMirrorActivated ? -1 : 1)) - 90)) * Math.PI / 180;
                double cosAngle = Math.Cos(angle);
                double sinAngle = Math.Sin(angle);


                double x = radius * cosAngle * -1;
                double y = radius * sinAngle;

                x = isMirrorActivated ? -x : x;

                GraphPlotInformation _currentPlotInformation = new GraphPlotInformation { XValue = x, YValue = y, Info = it.Info, Angle = it.Angle, Distance = radius, Index = it.Index, Intensity = it.Intensity, Timestamp = it.Timestamp };

                if (_isFilterDataPointsActivated == false || //no check activated or all corresponding to filterd values
                                                             (_isFilterDataPointsActivated == true && isPlotValidForFilter(_currentPlotInformation.Distance, _currentPlotInformation.Index, _currentPlotInformation.Intensity)))
                {
                    plots.Add(_currentPlotInformation);
                    if (_isHighlightDataPointsActivated == true && isPlotValidForHighlight(_currentPlotInformation.Distance, _currentPlotInformation.Index, _currentPlotInformation.Intensity))
                    {
                        highlightPlots.Add(_currentPlotInformation);
                    }

                    if (it.Intensity != -1)
                    {
                        // Unlike the live loop, each amplitude run here opens and closes with two
                        // origin points, so the area series does not draw a line between runs.
                        if (it.Intensity >= REFLECTOR_MIN_VALUE
                            && (ScatterAmplitudePointSeriesVisibility == Visibility.Visible || ScatterAmplitudeAreaSeriesVisibility == Visibility.Visible))
                        {
                            if (!previousPlotLevelAmplitude) //Separate point to the seriesAmplitude so it draw
                            {
                                previousPlotLevelAmplitude = true;
                                amplitudePlots.Add(new GraphPlotInformation { XValue = 0, YValue = 0, Info = "MES", Distance = 0, Angle = it.Angle - RotationInDegree });
                                amplitudePlots.Add(new GraphPlotInformation { XValue = 0, YValue = 0, Info = "MES", Distance = 0 }); //Center to prevent straight line to next point
                            }
                            amplitudePlots.Add(_currentPlotInformation);
                        }
                        else if (previousPlotLevelAmplitude)
                        {
                            previousPlotLevelAmplitude = false;
                            amplitudePlots.Add(new GraphPlotInformation { XValue = 0, YValue = 0, Info = "MES", Distance = 0, Angle = it.Angle - RotationInDegree }); //permit to center
                            amplitudePlots.Add(new GraphPlotInformation { XValue = 0, YValue = 0, Info = "MES", Distance = 0 }); //Center to prevent straight line to next point
                        }
                    }
                }
            }
            plots.Add(new GraphPlotInformation { XValue = 0, YValue = 0, Info = "MES", Distance = 0, Angle = -50 - RotationInDegree }); //Center to corner (130° to 30°)
            plots.Add(new GraphPlotInformation { XValue = 0, YValue = 0, Info = "MES", Distance = 0 }); //Center to prevent straight line to next point

            UpdateOfflineGraphs(plots, highlightPlots, amplitudePlots);
        }

        private void UpdateCurrentGraph(List<GraphPlotInformation> currentPlots)
        {
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)(() =>
                {
                    lock (_asyncData.SyncRoot)
                    {
                        try
                        {
                            _asyncData.Clear();
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message);
                        }

                        //Check to improve performance when adding too many items
                        _asyncData.SuspendNotifications();
                        _asyncData.AddRange(currentPlots);
                    }
                }));
            }
        }

        /// <summary>
        /// Replaces the three series in one dispatcher call under the lock, so the chart never
        /// shows a mix of old and new points.
        /// </summary>
        private void UpdateOfflineGraphs(List<GraphPlotInformation> plots, List<GraphPlotInformation> highlightPlots, List<GraphPlotInformation> amplitudePlots)
        {
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    lock (_asyncData.SyncRoot)
                    {
                        try
                        {
                            _asyncData.Clear();
                            _highlightAsyncData.Clear();
                            _asyncDataAmplitude.Clear();
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message);
                        }
                        //Check to improve performance when adding too many items
                        _asyncData.SuspendNotifications();
                        _asyncData.AddRange(plots);
                        _highlightAsyncData.SuspendNotifications();
                        _highlightAsyncData.AddRange(highlightPlots);
                        _asyncDataAmplitude.SuspendNotifications();
                        _asyncDataAmplitude.AddRange(amplitudePlots);
                    }
                });
            }
        }

        private void RotatePoint(ref double x, ref double y, double angleInRadian)
        {
            double cosAngle = Math.Cos(angleInRadian);
            double sinAngle = Math.Sin(angleInRadian);

            // Coordinates are truncated to whole units by the int casts.
            double rotatedX = (int)((cosAngle * x) - (sinAngle * y));
            double rotatedY = (int)((sinAngle * x) + (cosAngle * y));

            x = rotatedX;
            y = rotatedY;
        }

        #endregion


        /// <summary>
        /// Check if the graph is paused (MDI paused or recorder paused)
        /// </summary>
        private bool IsGraphPaused()
        {
            // Reports not paused until a sensor wrapper exists.
            if (_sensorWrapper == null)
            {
                return false;
            }

            // The casts require the wrapper to be a WRawDataSensor, which holds for every model
            // this view accepts.
            return CurrentMDIStatus == MDIStatusEnum.PAUSE ||
                ((TaltaNia.TaltaNiaSensor)(WRawDataSensor)_sensorWrapper).DataRecorder != null &&
                ((TaltaNia.TaltaNiaSensor)(WRawDataSensor)_sensorWrapper).DataRecorder.Status == RecorderStatus.Paused;
        }

        [HandleProcessCorruptedStateExceptions]
        private async void ManageStopMDI()
        {
            // While reconnecting, no command is sent. Only the local read loop is ended.
            if (!IsReconnecting)
            {
                await Task.Run(() =>
                {
                    // From pause, PLAY is published first so the button state passes through
                    // running before STOP.
                    if (CurrentMDIStatus == MDIStatusEnum.PAUSE)
                    {
                        _eventAggregator.GetEvent<MdiStatusChangedEvent>().Publish(MDIStatusEnum.PLAY);
                    }

                    if (_sensorWrapper.Communication.IsConnected())
                    {
                        if (AppState.Instance.SelectedDevice.ProductType == ProjectModel.RawDataSensor)
                        {
                            ((WRawDataSensor)_sensorWrapper).StopMdi();
                        }
                        else
                        {
                            ((WRawDataSensor)((WNavigationSensor)_sensorWrapper)).StopMdi();
                        }
                    }

                    _eventAggregator.GetEvent<RealtimeStatusChangeEvent>().Publish(TaskStatusEnum.EXIT);
                    _eventAggregator.GetEvent<MdiStatusChangedEvent>().Publish(MDIStatusEnum.STOP);
                });
            }
            else
            {
                _exitMDILoop = true;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        private async void ManagePlayMDI()
        {
            await Task.Run(() =>
            {
                // The device only gets a start command when coming from STOP. Resuming from pause
                // only changes the local state, since frames kept arriving while paused.
                if (CurrentMDIStatus == MDIStatusEnum.STOP)
                {
                    try
                    {
                        if (AppState.Instance.SelectedDevice.ProductType == ProjectModel.RawDataSensor)
                        {
                            ((WRawDataSensor)_sensorWrapper).SendMdi();
                        }
                        else
                        {
                            ((WRawDataSensor)((WNavigationSensor)_sensorWrapper)).SendMdi();
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Exception catched : " + e.Message);
                        return;
                    }
                }
                _eventAggregator.GetEvent<MdiStatusChangedEvent>().Publish(MDIStatusEnum.PLAY);
                _eventAggregator.GetEvent<RealtimeStatusChangeEvent>().Publish(TaskStatusEnum.RUNNING);
            });
        }

        /// <summary>
        /// Pause only changes the local state. The read loop keeps reading but stops drawing, and
        /// the device keeps sending.
        /// </summary>
        private async void ManagePauseMDI()
        {
            await Task.Run(() =>
            {
                _eventAggregator.GetEvent<RealtimeStatusChangeEvent>().Publish(TaskStatusEnum.PAUSE);
                _eventAggregator.GetEvent<MdiStatusChangedEvent>().Publish(MDIStatusEnum.PAUSE);
            });
        }

        private void StopPlayer()
        {
            MenuAction menuActionEvent = new MenuAction
            {
                Action = MenuActionsEnum.STOP_RECORD
            };
            _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuActionEvent);
        }

        private void StartRecord()
        {
            MenuAction menuActionEvent = new MenuAction
            {
                Action = MenuActionsEnum.START_RECORDING
            };
            _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuActionEvent);
        }

        private void PlayRecord()
        {
            MenuAction menuActionEvent = new MenuAction
            {
                Action = MenuActionsEnum.PLAY_RECORD
            };
            _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuActionEvent);
        }

        private void PauseRecord()
        {
            MenuAction menuActionEvent = new MenuAction
            {
                Action = MenuActionsEnum.PAUSE_RECORD
            };
            _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuActionEvent);
        }

        private bool CheckRecorderPlaying()
        {
            if (_sensorWrapper.DataRecorder != null)
            {
                if (_sensorWrapper.DataRecorder.Status == RecorderStatus.Playing || _sensorWrapper.DataRecorder.Status == RecorderStatus.Paused)
                {
                    return true;
                }
            }
            return false;
        }

        private void RealtimeMeasurement()
        {
            if (RealtimeMeasurementsVisibility != Visibility.Visible)
            {
                StartConsumer();
                // Made visible last, so the table grid exists when the first rows arrive.
                RealtimeMeasurementsVisibility = Visibility.Visible; //last position to avoid null object when we open the window
            }
        }

        public void StartConsumer()
        {
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Cleared on the UI thread before the consumer starts, so the first frame
                    // refills the table and scrolls to the top.
                    RealtimeMeasurementsModels.Clear(); //The list is cleared now as we don't want a previously displayed list selected
                });
            }

            lock (_consumerLock)
            {
                _exitRealTimeMeasurement = false;
                _isRealTimeMeasurementStarted = true;
                // A consumer that is still running carries on instead of a second one starting.
                if (_isConsumerRunning)
                {
                    return;
                }
                _isConsumerRunning = true;
            }
            Task.Run(() =>
            {
                Consumer();
            });
        }

        public void StopConsumer()
        {
            _exitRealTimeMeasurement = true;
        }

        private void CloseRealtime()
        {
            StopConsumer();
            RealtimeMeasurementsVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Polls the latest shared frame until stopped. The first frame fills the table, and later
        /// frames replace rows in place by position. It needs RealTimeGrid to be set by the view.
        /// </summary>
        public void Consumer()
        {
            while (_exitRealTimeMeasurement == false)
            {
                try
                {
                    List<RawDataPoint> data = GallaVik.Singletons.SimpleSharedQueue<List<RawDataPoint>>.Instance.GetLast();
                    if (data != null && Application.Current != null && Application.Current.Dispatcher != null)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            int currentSize = RealtimeMeasurementsModels.Count;

                            if (currentSize == 0)
                            {
                                foreach (var item in data)
                                {
                                    RealtimeMeasurementsModels.Add(new RealtimeMeasurementsModel
                                    {
                                        Index = item.Index,
                                        Angle = item.Angle,
                                        Distance = _measurementUnit == MeasurmentUnit.INCHES ? item.Distance / 25.4 : item.Distance,
                                        Intensity = item.Intensity == -1 ? "-" : item.Intensity.ToString(),
                                        Timestamp = (int)item.Timestamp,
                                        Opacity = (_isFilterDataPointsActivated == false || (_isFilterDataPointsActivated == true && (isPlotValidForFilter(_measurementUnit == MeasurmentUnit.INCHES ? item.Distance / 25.4 : item.Distance, item.Index, item.Intensity)))) ? 1 : 0.3
                                    });
                                }

                                RealTimeGrid.ScrollIntoView(RealTimeGrid.Items[0]);
                            }

                            foreach (var item in data)
                            {
                                // Sample indexes are 1-based. Index 1 maps to row 0. Rows beyond
                                // the first frame's length are skipped.
                                int index = item.Index - 1;

                                if (_exitRealTimeMeasurement)
                                {
                                    return;
                                }

                                if (index < currentSize) //Avoid adding more than existing items, necessary for error cases / artifacts
                                {
                                    if (_isFilterDataPointsActivated == false || (_isFilterDataPointsActivated == true && (isPlotValidForFilter(_measurementUnit == MeasurmentUnit.INCHES ? item.Distance / 25.4 : item.Distance, item.Index, item.Intensity))))
                                    {
                                        RealtimeMeasurementsModels[index] = new RealtimeMeasurementsModel
                                        {
                                            Index = item.Index,
                                            Angle = item.Angle,
                                            Distance = _measurementUnit == MeasurmentUnit.INCHES ? item.Distance / 25.4 : item.Distance,
                                            Intensity = item.Intensity == -1 ? "-" : item.Intensity.ToString(),
                                            Timestamp = (int)item.Timestamp,
                                            Opacity = (_isFilterDataPointsActivated == false || (_isFilterDataPointsActivated == true && (isPlotValidForFilter(_measurementUnit == MeasurmentUnit.INCHES ? item.Distance / 25.4 : item.Distance, item.Index, item.Intensity)))) ? 1 : 0.3
                                        };
                                    }
                                    else
                                    {
                                        var Index = RealtimeMeasurementsModels[index].Index;
                                        var Angle = RealtimeMeasurementsModels[index].Angle;
                                        var Distance = RealtimeMeasurementsModels[index].Distance;
                                        var Intensity = RealtimeMeasurementsModels[index].Intensity == "-1" ? "-" : RealtimeMeasurementsModels[index].Intensity.ToString();
                                        var Timestamp = RealtimeMeasurementsModels[index].Timestamp;
                                        RealtimeMeasurementsModels[index] = new RealtimeMeasurementsModel
                                        {
                                            Index = Index,
                                            Angle = Angle,
                                            Distance = Distance,
                                            Intensity = Intensity,
                                            Timestamp = Timestamp,
                                            Opacity = 0.3
                                        };
                                    }
                                }
                            }
                        });

                        if (_exitRealTimeMeasurement)
                        {
                            break;
                        }
                    }
                }
                catch
                {
                    //The item list is modifying while we execute this
                }
            }
            // Cleared only after the loop exits, so handlers that check this flag still see the
            // consumer as started while it stops.
            lock (_consumerLock)
            {
                if (_exitRealTimeMeasurement == false)
                {
                    Task.Run(() =>
                    {
                        Consumer();
                    });
                    return;
                }
                _isConsumerRunning = false;
                _isRealTimeMeasurementStarted = false;
            }
        }

        // Set to get led stuff
        private bool _isExitGetLEDStatus;
        private bool _isLEDsStatusRunning;
        private bool _isLogoLEDEnabled;
        private bool _isStatusLEDEnabled;

        [HandleProcessCorruptedStateExceptions]
        private void StartLedsStatusRunning()
        {
            // Only one LED poll loop runs at a time. A second start is ignored until the running
            // loop sees the exit flag.
            if (_sensorWrapper == null || _isLEDsStatusRunning)
            {
                return;
            }
            _isExitGetLEDStatus = false;
            try
            {
                WSensorLeds sensorLeds = ((WRawDataSensor)_sensorWrapper).GetSensorLeds();
                _isLogoLEDEnabled = sensorLeds.LogoLed;
                _isStatusLEDEnabled = sensorLeds.StatusLed;

                // The loop only starts when the device reports a logo or status LED. Otherwise the
                // LEDs keep the disabled colour.
                if (_isLogoLEDEnabled || _isStatusLEDEnabled)
                {
                    _isLEDsStatusRunning = true;
                    Task.Run(() =>
                                {
                                    while (!_isExitGetLEDStatus)
                                    {
                                        try
                                        {
                                            if (AppState.Instance.SelectedDevice.ProductType == ProjectModel.RawDataSensor && IsReconnecting == false)
                                            {
                                                WSensorData.WSensorLamps sensorLamps = ((WRawDataSensor)_sensorWrapper).GetSensorLamps();

                                                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                                {
                                                    //In other case, the logo led will have a state left as before communication lost
                                                    if (_isLogoLEDEnabled)
                                                    {
                                                        LogoLedBackgroundColor = GetColor(sensorLamps.Led4);
                                                    }
                                                    //In other case, the status leds will have a state left as before communication lost
                                                    if (_isStatusLEDEnabled)
                                                    {
                                                        Led1BackgroundColor = GetColor(sensorLamps.Led1);
                                                        Led2BackgroundColor = GetColor(sensorLamps.Led2);
                                                        Led3BackgroundColor = GetColor(sensorLamps.Led3);
                                                    }
                                                }));

                                            }
                                            else if (AppState.Instance.SelectedDevice.ProductType == ProjectModel.NuwaMicro ||
                                             AppState.Instance.SelectedDevice.ProductType == ProjectModel.StelaMicro ||
                                             AppState.Instance.SelectedDevice.ProductType == ProjectModel.StelaMega)
                                            {
                                                if (IsReconnecting == false)
                                                {
                                                    WSensorData.WSensorLamps sensorLamps = ((WNavigationSensor)_sensorWrapper).GetSensorLamps();

                                                    if (_isStatusLEDEnabled)
                                                    {
                                                        Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                                        {
                                                            Led1BackgroundColor = GetColor(sensorLamps.Led1);
                                                            Led2BackgroundColor = GetColor(sensorLamps.Led2);
                                                            Led3BackgroundColor = GetColor(sensorLamps.Led3);
                                                        }));
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            Console.WriteLine("Exception Getsensorlamps : " + e.Message);
                                        }
                                        // Polls about five times a second. The small random jitter
                                        // spreads the requests over time.
                                        Thread.Sleep(new Random().Next(180,210));
                                    }
                                    // The running flag is cleared only after the loop ends, so a
                                    // restart requested while it is stopping is refused.
                                    _isLEDsStatusRunning = false;
                                    ResetLedsColors();
                                    Console.WriteLine("Thread Led stopped");
                                });
                }
            }
            catch
            {

            }
        }

        private SolidColorBrush GetColor(LedColor color)
        {
            // Any colour missing from the map is shown as disabled.
            if (!_ledColorMap.TryGetValue(color, out SolidColorBrush solidColor))
            {
                //Returns no color solid color, as None color is equal !
                return _ledColorMap[LedColor.NOCOLOR];
            }
            return solidColor;
        }

        /// <summary>
        /// Only signals the loop. The loop itself finishes its current poll before resetting the
        /// colours again.
        /// </summary>
        private void StopLedsStatusRunning()
        {
            _isExitGetLEDStatus = true;
            ResetLedsColors();
        }

        #region Coordinates

        /// <summary>
        /// Recompute the white grid
        /// </summary>
        /// <param name="rangeValue">if is different from zero, use another range value</param>
        public void RecomputeGrid(RadCartesianChart chart, double rangeValue = 3000)
        {
            rangeValue = Math.Abs(rangeValue);
            int step = 0;

            if (rangeValue > 1 && rangeValue < 500)
            {
                step = 10;
                ((LinearAxis)chart.HorizontalAxis).MajorStep = step;
                ((LinearAxis)chart.VerticalAxis).MajorStep = step;
                ((NumericalAxis)chart.HorizontalAxis).MinorTicksPerMajor = 9;
                ((NumericalAxis)chart.VerticalAxis).MinorTicksPerMajor = 9;
                chart.HorizontalAxis.LabelInterval = 2;
                chart.VerticalAxis.LabelInterval = 2;

            }
            else if (rangeValue >= 500 && rangeValue < 10000)
            {
                step = 500;
                ((LinearAxis)chart.HorizontalAxis).MajorStep = step;
                ((LinearAxis)chart.VerticalAxis).MajorStep = step;
                ((NumericalAxis)chart.HorizontalAxis).MinorTicksPerMajor = 9;
                ((NumericalAxis)chart.VerticalAxis).MinorTicksPerMajor = 9;

                //The labels are bigger (text size)
                if (chart.ActualWidth < 1000 || chart.ActualHeight < 500)
                {
                    chart.HorizontalAxis.LabelInterval = 2;
                    chart.VerticalAxis.LabelInterval = 2;
                }
                else
                {
                    chart.HorizontalAxis.LabelInterval = 1;
                    chart.VerticalAxis.LabelInterval = 1;
                }
            }
            else if (rangeValue >= 10000 && rangeValue < 40000)
            {
                step = 2000;
                ((LinearAxis)chart.HorizontalAxis).MajorStep = step;
                ((LinearAxis)chart.VerticalAxis).MajorStep = step;
                ((NumericalAxis)chart.HorizontalAxis).MinorTicksPerMajor = 9;
                ((NumericalAxis)chart.VerticalAxis).MinorTicksPerMajor = 9;

                //The labels are bigger (text size)
                if (chart.ActualWidth < 1000 || chart.ActualHeight < 500)
                {
                    chart.HorizontalAxis.LabelInterval = 2;
                    chart.VerticalAxis.LabelInterval = 2;
                }
                else
                {
                    chart.HorizontalAxis.LabelInterval = 1;
                    chart.VerticalAxis.LabelInterval = 1;
                }
            }
            else if (rangeValue >= 40000)
            {
                step = 2000;
                ((LinearAxis)chart.HorizontalAxis).MajorStep = step;
                ((LinearAxis)chart.VerticalAxis).MajorStep = step;
                ((NumericalAxis)chart.HorizontalAxis).MinorTicksPerMajor = 1;
                ((NumericalAxis)chart.VerticalAxis).MinorTicksPerMajor = 1;

                //The labels are bigger (text size)
                if (chart.ActualWidth < 1000 || chart.ActualHeight < 500)
                {
                    chart.HorizontalAxis.LabelInterval = 4;
                    chart.VerticalAxis.LabelInterval = 4;
                }
                else
                {
                    chart.HorizontalAxis.LabelInterval = 2;
                    chart.VerticalAxis.LabelInterval = 2;
                }
            }

            // In landscape, the vertical axis takes the range and the horizontal span is scaled by
            // the aspect ratio. Example: range 3000 in a 1200×600 chart gives a vertical span of
            // ±3000, a horizontal span of 6000·1200/600 = 12000, so the horizontal axis runs
            // ±6000.
            if (chart.ActualWidth > chart.ActualHeight)
            {
                ((NumericalAxis)chart.VerticalAxis).Maximum = RoundValue(rangeValue, step);
                ((NumericalAxis)chart.VerticalAxis).Minimum = RoundValue(-1 * rangeValue, step);

                double verticalDimension = (2 * ((NumericalAxis)chart.VerticalAxis).Maximum);
                double horizontalDimension = (chart.ActualWidth / (chart.ActualHeight / verticalDimension));
                double closest = GetClosest(horizontalDimension);

                ((NumericalAxis)chart.HorizontalAxis).Minimum = (-1 * (closest / 2));
                ((NumericalAxis)chart.HorizontalAxis).Maximum = (closest / 2);
            }
            else if (chart.ActualWidth < chart.ActualHeight)
            {
                ((NumericalAxis)chart.HorizontalAxis).Maximum = rangeValue;
                ((NumericalAxis)chart.HorizontalAxis).Minimum = -1 * rangeValue;

                double horizontalDimension = (2 * ((NumericalAxis)chart.HorizontalAxis).Maximum);
                double verticalDimension = (chart.ActualHeight / (chart.ActualWidth / horizontalDimension));
                double closest = GetClosest(verticalDimension);
                ((NumericalAxis)chart.VerticalAxis).Minimum = (-1 * (closest / 2)) - step;
                ((NumericalAxis)chart.VerticalAxis).Maximum = (closest / 2);
            }

            // Both limits are rounded up to the step and mirrored to the larger magnitude, so the
            // origin stays in the middle.
            double minimum = RoundValue(((NumericalAxis)chart.VerticalAxis).Minimum, step);
            double maximum = RoundValue(((NumericalAxis)chart.VerticalAxis).Maximum, step);
            double isoStep = Math.Max(Math.Abs(minimum), Math.Abs(maximum));
            ((NumericalAxis)chart.VerticalAxis).Minimum = -isoStep;
            ((NumericalAxis)chart.VerticalAxis).Maximum = isoStep;

            minimum = RoundValue(((NumericalAxis)chart.HorizontalAxis).Minimum, step);
            maximum = RoundValue(((NumericalAxis)chart.HorizontalAxis).Maximum, step);
            isoStep = Math.Max(Math.Abs(minimum), Math.Abs(maximum));
            ((NumericalAxis)chart.HorizontalAxis).Minimum = -isoStep;
            ((NumericalAxis)chart.HorizontalAxis).Maximum = isoStep;
        }

        /// <summary>
        /// Rounds up to the next multiple of the step using integer division, so fractions are
        /// dropped first. Example: 1234 with step 500 gives (1234 + 499) / 500 = 3, so the result
        /// is 1500. Exact multiples and 0 are returned as they are.
        /// </summary>
        private double RoundValue(double value, int rounded)
        {
            if (value % rounded == 0 || value == 0)
            {
                return value;
            }

            return (((int)value + rounded - 1) / rounded) * rounded;
        }

        /// <summary>
        /// Rounds the value to one decimal of its order of magnitude
        /// </summary>
        private double GetClosest(double value, int unity = 1)
        {
            value = Math.Abs(value);

            int divisor = unity * 10;

            if (value >= 0 && value < divisor)
            {
                return Math.Round((double)(value / (divisor / 10)), 1) * (divisor / 10);
            }
            else
            {
                return GetClosest(value, divisor);
            }
        }

        #endregion

        // for full screen mode
        private void ExitFullScreen()
        {
            ExitFullScreenVisibility = Visibility.Collapsed;
            _eventAggregator.GetEvent<FullScreenEvent>().Publish(false);
        }

        private void WindowsIQ()
        {
            if (_sensorWrapper == null || _sensorWrapper.Communication == null || !_sensorWrapper.Communication.IsConnected() || IsReconnecting)
            {
                return;
            }

            var ContaminationWindowViewModelDialog = new ContaminationWindow.ViewModels.ContaminationWindowViewModel(_regionManager, _eventAggregator);

            DialogService.OpenDialog(ContaminationWindowViewModelDialog);
        }

        private void SensorDisplay()
        {
            if (_sensorWrapper == null || _sensorWrapper.Communication == null || !_sensorWrapper.Communication.IsConnected())
            {
                return;
            }
            var DeviceDetailsWindowUserControlDialog = new DeviceDetailsWindowViewModel(_regionManager, _eventAggregator);

            DialogService.OpenDialog(DeviceDetailsWindowUserControlDialog);
        }

        #region UI Properties

        private double _zoomFactor;
        public double ZoomFactor
        {
            get => _zoomFactor;
            set => SetProperty(ref _zoomFactor, value);
        }

        private bool _stopMDIButtonEnabled;
        public bool StopMDIButtonEnabled
        {
            get => _stopMDIButtonEnabled;
            set => SetProperty(ref _stopMDIButtonEnabled, value);
        }
        private string _playerText;
        public string PlayerText
        {
            get => _playerText;
            set => SetProperty(ref _playerText, value);
        }

        public string RecordText => LanguageSupport.Properties.Resources.PLAYER_REC.ToUpper();

        public string PlayRecordText => LanguageSupport.Properties.Resources.PLAYER_PLAY.ToUpper();

        public string ExportingText => LanguageSupport.Properties.Resources.PLAYER_EXPORTING.ToUpper() + " ...";


        private string _playerBackgroundColor;
        public string PlayerBackgroundColor
        {
            get => _playerBackgroundColor;
            set => SetProperty(ref _playerBackgroundColor, value);
        }
        #endregion


        /// <summary>
        /// Runs from the constructor, before any sensor is bound, so the connection-dependent
        /// branch always takes the disconnected path here.
        /// </summary>
        private void InitializeUI()
        {
            GridVisibility = Visibility.Visible;
            AxisVisibility = Visibility.Visible;
            StopMDIButtonEnabled = true;
            RECButtonVisibility = Visibility.Visible;
            PlayButtonVisibility = Visibility.Collapsed;
            RecordingPanelVisibility = Visibility.Collapsed;
            ExportingLabelVisibility = Visibility.Collapsed;

            if (_sensorWrapper == null || _sensorWrapper.Communication == null || !_sensorWrapper.Communication.IsConnected())
            {
                ChangeMDIButtonsStatus(false);
                IsRECButtonEnabled = false;
                StatusDataVisibility = Visibility.Hidden;
            }
            else
            {
                ChangeMDIButtonsStatus(true);
                IsRECButtonEnabled = true;
                StatusDataVisibility = Visibility.Visible;
            }

            RotationInDegree = 0;
            _rotationAngleInRadian = 0;
            ScatterPointSeriesVisibility = Visibility.Collapsed;
            ScatterAreaSeriesVisibility = Visibility.Visible;
            ScatterLineSeriesVisibility = Visibility.Collapsed;

            ScatterAmplitudePointSeriesVisibility = Visibility.Collapsed;
            ScatterAmplitudeAreaSeriesVisibility = Visibility.Visible;

            InitDataPointsFilterUI();
            RadCartesianChartVisibility = Visibility.Visible;

            IsZoomToSelectionEnabled = true;

            // A pack URI, so the image must be compiled as a resource of the application assembly.
            OriginImage = new BitmapImage(new Uri("pack://application:,,,/Images/OriginGraphLogo.png"));

            ExitFullScreenVisibility = Visibility.Collapsed;

            RulerDistanceMeasure = 0;
        }

        /// <summary>
        /// Setting the checks last means the value setters redraw with filters still off, and then
        /// each check clears and redraws once more.
        /// </summary>
        private void InitDataPointsFilterUI()
        {
            DataPointsFilterLogoAngle = 270;
            DataPointsFilterVisibility = Visibility.Collapsed;
            DistanceFromFilterValue = 0;
            DistanceToFilterValue = 8000;
            AmplitudeFromFilterValue = 3800;
            AmplitudeToFilterValue = 4500;
            IndexFromFilterValue = 0;
            IndexToFilterValue = 2752;

            DistanceFromHighlightValue = 0;
            DistanceToHighlightValue = 8000;
            AmplitudeFromHighlightValue = 3800;
            AmplitudeToHighlightValue = 4500;
            IndexFromHighlightValue = 0;
            IndexToHighlightValue = 2752;

            IsDistanceFilterChecked = false;
            IsAmplitudeFilterChecked = false;
            IsIndexFilterChecked = false;
            IsDistanceHighlightChecked = false;
            IsAmplitudeHighlightChecked = false;
            IsIndexHighlightChecked = false;
        }

        /// <summary>
        /// Failures are ignored because this can run while the application is shutting down and
        /// resources are gone.
        /// </summary>
        private void ResetLedsColors()
        {
            try
            {
                LogoLedBackgroundColor = (SolidColorBrush)Application.Current.Resources["DisabledLEDColor"];
                Led1BackgroundColor = LogoLedBackgroundColor;
                Led2BackgroundColor = LogoLedBackgroundColor;
                Led3BackgroundColor = LogoLedBackgroundColor;
            }
            catch (Exception)
            {
                //Exception when the application is closed while handling these
            }
        }

        public void UpdateUIReconnecting(bool isReconnecting)
        {
            // Setting IsReconnecting also stops or restarts the LED polling through the property
            // setter.
            IsReconnecting = isReconnecting;
            UpdateGraphType();

            //Handle mdi buttons
            ChangeMDIButtonsStatus(!isReconnecting);
            IsWindowsIQEnabled = !isReconnecting;
        }

        public void ChangeMDIButtonsStatus(bool enable)
        {
            IsPauseMDIButtonEnabled = enable;
            IsStartMDIButtonEnabled = enable;
            StopMDIButtonEnabled = enable;
        }



        /// <summary>
        /// X and Y are shown as whole numbers in both units. Only the distance gets two decimals in
        /// inches.
        /// </summary>
        private void SetMousePlotInfoXYString(double x, double y, double distance)
        {
            String mousePlotInfoXString = String.Format("{0:####0}", x);
            String mousePlotInfoYString = String.Format("{0:####0}", y);
            String mousePlotInfoDistanceString;

            if (_measurementUnit == MeasurmentUnit.MILLIMETERS)
            {
                mousePlotInfoDistanceString = String.Format("{0:####0}", distance);
                mousePlotInfoXString = mousePlotInfoXString + " " + LanguageSupport.Properties.Resources.GENERAL_UNIT_MM;
                mousePlotInfoYString = mousePlotInfoYString + " " + LanguageSupport.Properties.Resources.GENERAL_UNIT_MM;
                mousePlotInfoDistanceString = mousePlotInfoDistanceString + " " + LanguageSupport.Properties.Resources.GENERAL_UNIT_MM;
            }
            else
            {
                mousePlotInfoDistanceString = String.Format("{0:####0.00}", distance);
                mousePlotInfoXString = mousePlotInfoXString + " " + LanguageSupport.Properties.Resources.GENERAL_UNIT_INCH;
                mousePlotInfoYString = mousePlotInfoYString + " " + LanguageSupport.Properties.Resources.GENERAL_UNIT_INCH;
                mousePlotInfoDistanceString = mousePlotInfoDistanceString + " " + LanguageSupport.Properties.Resources.GENERAL_UNIT_INCH;

            }

            MousePlotInfoXString = mousePlotInfoXString;
            MousePlotInfoYString = mousePlotInfoYString;
            MousePlotInfoDistanceString = mousePlotInfoDistanceString;
        }

        private void SetTelerikMousePlotInfo(double x, double y)
        {
            String mousePlotInfoXString = String.Format("{0:####0}", x);
            String mousePlotInfoYString = String.Format("{0:####0}", y);

            if (_measurementUnit == MeasurmentUnit.MILLIMETERS)
            {
                mousePlotInfoXString = mousePlotInfoXString + " " + LanguageSupport.Properties.Resources.GENERAL_UNIT_MM;
                mousePlotInfoYString = mousePlotInfoYString + " " + LanguageSupport.Properties.Resources.GENERAL_UNIT_MM;
            }
            else
            {
                mousePlotInfoXString = mousePlotInfoXString + " " + LanguageSupport.Properties.Resources.GENERAL_UNIT_INCH;
                mousePlotInfoYString = mousePlotInfoYString + " " + LanguageSupport.Properties.Resources.GENERAL_UNIT_INCH;
            }

            TelerikMousePlotInfoXString = mousePlotInfoXString;
            TelerikMousePlotInfoYString = mousePlotInfoYString;
        }
    }
}
