using DialogWindow.Dialogs.DialogService;
using AnticollisionDataModel.Models;
using DeviceTeachIn.ViewModels;
using FormatFormWindow.ViewModels;
using GallaVik;
using GallaVik.Connection;
using GallaVik.Enum;
using GallaVik.GlobalVariables;
using GallaVik.Singletons;
using PelroVo;
using Com.AgvSensorWrapper.Sensor;
using Com.AgvSensorWrapper.Structs;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using ContaminationWindow.ViewModels;
using GallaVik.Configuration;
using WEnumerations;
using TaltaNia;
using LanguageSupport.Properties;

namespace AnticollisionDataVisualization.ViewModels
{
    /// <summary>
    /// View model for the protective-field setup screen. It owns two background loops, one reading
    /// raw distance and angle data and one reading the status lamps. Both run while the
    /// anticollision sensor is connected and are stopped by flags and cancellation tokens when it
    /// disconnects.
    /// </summary>
    public class AnticollisionFieldsettingViewModel : BindableBase
    {
        #region Fields

        private IRegionManager _regionManager;
        private GallaVik.Configuration.ConfigurationHelper _configHelper;
        private IEventAggregator _eventAggregator;
        private TaltaNiaSensor _sensorWrapper;

        /// <summary>
        /// This flag is static, so every instance of this view model shares it. A disconnect seen
        /// by one instance also ends the data loop of any other.
        /// </summary>
        private static bool _exitMDILoop = false;
        private bool _isLEDsStatusRunning = false;
        private bool _isExitGetLEDStatus = false;
        /// <summary>
        /// Set only by Communication_CommunicationEvent. The data loop reads from the sensor only
        /// while this holds CONNECTED.
        /// </summary>
        private WEnumerations.ConnectionStatusEnum _lastCommStatus = WEnumerations.ConnectionStatusEnum.UNKNOWN;
        private bool _isDrawButtonGroupEnabled = true;
        private bool _isLogoLEDEnabled = false;
        private bool _isStatusLEDEnabled = false;
        private int _selectedFieldSetIndex = 0;
        private bool _isConnected = false;
        private ZoneTypeEnum _selectedZoneType;

        private CancellationTokenSource _mdiLoopCancellationTokenSource;
        private CancellationTokenSource _ledStatusCancellationTokenSource;

        /// <summary>
        /// Replaced with a new list on every successful read rather than changed in place, so
        /// SetProperty always sees a new reference and raises the change.
        /// </summary>
        private List<double> _distances;

        private List<double> _angles;

        /// <summary>
        /// Set the Arrow Button visisbility when initilizing the UI
        /// </summary>
        public Visibility _drawArrowButtonVisibility = Visibility.Visible;

        /// <summary>
        /// Set the Pan Button visisbility when initilizing the UI
        /// </summary>
        public Visibility _drawPanButtonVisibility = Visibility.Visible;

        /// <summary>
        /// Set the Line Button visisbility when initilizing the UI
        /// </summary>
        public Visibility _drawLineButtonVisibility = Visibility.Visible;

        /// <summary>
        /// Set the Polygon Button visisbility when initilizing the UI
        /// </summary>
        public Visibility _drawPolyButtonVisibility = Visibility.Visible;

        /// <summary>
        /// Set the Rectangle Button visisbility when initilizing the UI
        /// </summary>
        public Visibility _drawRectButtonVisibility = Visibility.Visible;

        /// <summary>
        /// Set the Ellipse Button visisbility when initilizing the UI
        /// </summary>
        public Visibility _drawEllipseButtonVisibility = Visibility.Visible;

        /// <summary>
        /// Set the FormatForm Button visisbility when initilizing the UI
        /// </summary>
        public Visibility _formatFormButtonVisibility = Visibility.Visible;

        /// <summary>
        /// Set the DrawProps Button visisbility when initilizing the UI
        /// </summary>
        public Visibility _drawPropsButtonVisibility = Visibility.Visible;

        /// <summary>
        /// Set the DrawCutShape Button visisbility when initilizing the UI
        /// </summary>
        public Visibility _drawCutShapeButtonVisibility = Visibility.Visible;

        public Visibility _teachInVIsibility;

        private bool _isDrawThumbsEnabled;
        private NodeIndex _selectedNode;
        private System.Windows.Media.PointCollection polygonPoints;
        private string _mousePlotInfoYString;
        private string _mousePlotInfoXString;
        private string _mousePlotInfoDistanceString;
        private double _lastAxis = 0.0D;
        private WUtils.MeasurmentUnit _measurementUnit;
        public WUtils.MeasurmentUnit CurrentUnit;
        public DelegateCommand WindowsIQCommand { get; set; }
        public DelegateCommand TeachInCommand { get; set; }
        public DelegateCommand FormatFormCommand { get; set; }
        public DelegateCommand ExitFullScreenCommand { get; set; }
        private double _lastScale = 0.0D;
        private double _zoomFactor;

        private Visibility _statusDataVisibility = System.Windows.Visibility.Hidden;
        private Visibility _logoLedVisibility;
        private Visibility _led1Visibility;
        private Visibility _led2Visibility;
        private Visibility _led3Visibility;
        private SolidColorBrush _led1BackgroundColor;
        private SolidColorBrush _led2BackgroundColor;
        private SolidColorBrush _led3BackgroundColor;
        private SolidColorBrush _logoLedBackgroundColor;
        private string _led1Text = Resources.TOOLS_TOOLTIP_LOGO_LED_1;

        private Visibility _exitFullScreenVisibility;

        private bool _isLineToolEnabled;
        private bool _isRectangleToolEnabled;
        private bool _isEllipseToolEnabled;
        private bool _isFormatFormToolEnabled;
        private bool _isPolygonToolEnabled;
        private bool _isCutToolEnabled;
        private bool _isSelectToolEnabled;
        private bool _isAddPointToolEnabled;
        private bool _isRemovePointToolEnabled;
        private bool _isUndoToolEnabled;
        private bool _isRedoToolEnabled;
        private bool _isClearToolEnabled;
        private bool _isTeachInEnabled;
        private bool _isWindowsIQEnabled;

        #endregion

        #region Properties

        /// <summary>
        /// Updated on the UI thread by GetPlotMDIData, paired with Angles from the same read.
        /// </summary>
        public List<double> Distances
        {
            get => _distances;
            set => SetProperty(ref _distances, value);
        }

        public List<double> Angles
        {
            get => _angles;
            set => SetProperty(ref _angles, value);
        }

        /// <summary>
        /// Get the Arrow Button Visibility property
        /// </summary>
        public Visibility DrawArrowButtonVisibility
        {
            get { return _drawArrowButtonVisibility; }
            set { SetProperty(ref _drawArrowButtonVisibility, value); }
        }

        /// <summary>
        /// Get the Pan Button Visibility property
        /// </summary>
        public Visibility DrawPanButtonVisibility
        {
            get { return _drawPanButtonVisibility; }
            set { SetProperty(ref _drawPanButtonVisibility, value); }
        }

        /// <summary>
        /// Get the Line Button Visibility property
        /// </summary>
        public Visibility DrawLineButtonVisibility
        {
            get { return _drawLineButtonVisibility; }
            set { SetProperty(ref _drawLineButtonVisibility, value); }
        }

        /// <summary>
        /// Gets the Polygon Button Visibility property
        /// </summary>
        public Visibility DrawPolyButtonVisibility
        {
            get { return _drawPolyButtonVisibility; }
            set { SetProperty(ref _drawPolyButtonVisibility, value); }
        }

        /// <summary>
        /// Get the Rectangel Button Visibility property
        /// </summary>
        public Visibility DrawRectButtonVisibility
        {
            get { return _drawRectButtonVisibility; }
            set { SetProperty(ref _drawRectButtonVisibility, value); }
        }

        /// <summary>
        /// Get the Ellipse Button Visibility property
        /// </summary>
        public Visibility DrawEllipseButtonVisibility
        {
            get { return _drawEllipseButtonVisibility; }
            set { SetProperty(ref _drawEllipseButtonVisibility, value); }
        }

        /// <summary>
        /// Get the FormatForm Button Visibility property
        /// </summary>
        public Visibility FormatFormButtonVisibility
        {
            get { return _formatFormButtonVisibility; }
            set { SetProperty(ref _formatFormButtonVisibility, value); }
        }

        /// <summary>
        /// Get the Derive Fields Button Visibility property
        /// </summary>
        public Visibility DrawPropsButtonVisibility
        {
            get { return _drawPropsButtonVisibility; }
            set { SetProperty(ref _drawPropsButtonVisibility, value); }
        }

        /// <summary>
        /// Get the Draw Cup Shape Button Visibility property
        /// </summary>
        public Visibility DrawCutShapeButtonVisibility
        {
            get { return _drawCutShapeButtonVisibility; }
            set { SetProperty(ref _drawCutShapeButtonVisibility, value); }
        }


        /// <summary>
        /// Get the TeachIn Button Visibility property
        /// </summary>
        public Visibility TeachInVisibility
        {
            get { return _teachInVIsibility; }
            set { SetProperty(ref _teachInVIsibility, value); }
        }

        /// <summary>
        /// Get the Enable/Disable Draw Button property
        /// </summary>
        public bool IsDrawButtonGroupEnabled
        {
            get { return _isDrawButtonGroupEnabled; }
            set { SetProperty(ref _isDrawButtonGroupEnabled, value); }
        }


        /// <summary>
        /// Get the Enable/Disable Draw Thumbs property
        /// </summary>
        public bool IsDrawThumbsEnabled
        {
            get { return _isDrawThumbsEnabled; }
            set { SetProperty(ref _isDrawThumbsEnabled, value); }
        }

        /// <summary>
        /// Get the Selected TreeViewNode 
        /// </summary>
        public NodeIndex SelectedNode
        {
            get { return _selectedNode; }
            set { SetProperty(ref _selectedNode, value); }
        }

        /// <summary>
        /// Get the Polygon Points as point collection
        /// </summary>
        public System.Windows.Media.PointCollection PolygonPoints
        {
            get { return polygonPoints; }
            set { SetProperty(ref polygonPoints, value); }
        }

        public string MousePlotInfoYString
        {
            get { return _mousePlotInfoYString; }
            set { SetProperty(ref _mousePlotInfoYString, value); }
        }

        public string MousePlotInfoXString
        {
            get { return _mousePlotInfoXString; }
            set { SetProperty(ref _mousePlotInfoXString, value); }
        }

        public string MousePlotInfoDistanceString
        {
            get { return _mousePlotInfoDistanceString; }
            set { SetProperty(ref _mousePlotInfoDistanceString, value); }
        }

        public double LastScale => _lastScale;

        public double ZoomFactor
        {
            get => _zoomFactor;
            set => SetProperty(ref _zoomFactor, value);
        }

        public Visibility StatusDataVisibility
        {
            get => _statusDataVisibility;
            set => SetProperty(ref _statusDataVisibility, value);
        }

        public Visibility LogoLedVisibility
        {
            get => _logoLedVisibility;
            set => SetProperty(ref _logoLedVisibility, value);
        }

        public Visibility Led1Visibility
        {
            get => _led1Visibility;
            set => SetProperty(ref _led1Visibility, value);
        }

        public Visibility Led2Visibility
        {
            get => _led2Visibility;
            set => SetProperty(ref _led2Visibility, value);
        }

        public Visibility Led3Visibility
        {
            get => _led3Visibility;
            set => SetProperty(ref _led3Visibility, value);
        }

        /// <summary>
        /// Led1 text: Used in case with S3000. LED1 = FLC.
        /// </summary>
        public string Led1Text
        {
            get { return _led1Text; }
            set { SetProperty(ref _led1Text, value); }
        }

        public SolidColorBrush Led1BackgroundColor
        {
            get { return _led1BackgroundColor; }
            set { SetProperty(ref _led1BackgroundColor, value); }
        }

        public SolidColorBrush Led2BackgroundColor
        {
            get { return _led2BackgroundColor; }
            set { SetProperty(ref _led2BackgroundColor, value); }
        }

        public SolidColorBrush Led3BackgroundColor
        {
            get { return _led3BackgroundColor; }
            set { SetProperty(ref _led3BackgroundColor, value); }
        }

        public SolidColorBrush LogoLedBackgroundColor
        {
            get { return _logoLedBackgroundColor; }
            set { SetProperty(ref _logoLedBackgroundColor, value); }
        }

        public Visibility ExitFullScreenVisibility
        {
            get { return _exitFullScreenVisibility; }
            set { SetProperty(ref _exitFullScreenVisibility, value); }
        }

        public bool IsLineToolEnabled
        {
            get { return _isLineToolEnabled; }
            set { SetProperty(ref _isLineToolEnabled, value); }
        }

        public bool IsRectangleToolEnabled
        {
            get { return _isRectangleToolEnabled; }
            set { SetProperty(ref _isRectangleToolEnabled, value); }
        }

        public bool IsEllipseToolEnabled
        {
            get { return _isEllipseToolEnabled; }
            set { SetProperty(ref _isEllipseToolEnabled, value); }
        }

        public bool IsFormatFormToolEnabled
        {
            get { return _isFormatFormToolEnabled; }
            set { SetProperty(ref _isFormatFormToolEnabled, value); }
        }

        public bool IsPolygonToolEnabled
        {
            get { return _isPolygonToolEnabled; }
            set { SetProperty(ref _isPolygonToolEnabled, value); }
        }

        public bool IsCutToolEnabled
        {
            get { return _isCutToolEnabled; }
            set { SetProperty(ref _isCutToolEnabled, value); }
        }

        public bool IsSelectToolEnabled
        {
            get { return _isSelectToolEnabled; }
            set { SetProperty(ref _isSelectToolEnabled, value); }
        }

        public bool IsAddPointToolEnabled
        {
            get { return _isAddPointToolEnabled; }
            set { SetProperty(ref _isAddPointToolEnabled, value); }
        }

        public bool IsRemovePointToolEnabled
        {
            get { return _isRemovePointToolEnabled; }
            set { SetProperty(ref _isRemovePointToolEnabled, value); }
        }

        public bool IsUndoToolEnabled
        {
            get { return _isUndoToolEnabled; }
            set { SetProperty(ref _isUndoToolEnabled, value); }
        }

        public bool IsRedoToolEnabled
        {
            get { return _isRedoToolEnabled; }
            set { SetProperty(ref _isRedoToolEnabled, value); }
        }

        public bool IsClearToolEnabled
        {
            get { return _isClearToolEnabled; }
            set { SetProperty(ref _isClearToolEnabled, value); }
        }

        public bool IsTeachInEnabled
        {
            get { return _isTeachInEnabled; }
            set { SetProperty(ref _isTeachInEnabled, value); }
        }

        public bool IsWindowsIQEnabled
        {
            get { return _isWindowsIQEnabled; }
            set { SetProperty(ref _isWindowsIQEnabled, value); }
        }

        #endregion

        /// <summary>
        /// Leaves every dependency and command null, so the subscriptions and commands below do not
        /// exist on an instance built this way.
        /// </summary>
        public AnticollisionFieldsettingViewModel()
        {
        }

        /// <summary>
        /// Sets the initial UI state, creates the commands and subscribes to the connection,
        /// selection, full-screen and shape-tool events. The LED colours are reset before any LED
        /// loop can run, so the lamps start in the disabled colour.
        /// </summary>
        public AnticollisionFieldsettingViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, GallaVik.Configuration.ConfigurationHelper pConfigHelper)
        {
            _configHelper = pConfigHelper;
            _eventAggregator = eventAggregator;
            _regionManager = regionManager;
            ExitFullScreenVisibility = Visibility.Collapsed;
            IsTeachInEnabled = false;
            ZoomFactor = 1.0D;
            ResetLedsColors();
            PolygonPoints = new PointCollection();
            WindowsIQCommand = new DelegateCommand(WindowsIQ);
            TeachInCommand = new DelegateCommand(TeachIn);
            FormatFormCommand = new DelegateCommand(FormatForm);
            ExitFullScreenCommand = new DelegateCommand(ExitFullScreen);
            TeachInVisibility = Visibility.Collapsed;
            LogoLedVisibility = Visibility.Collapsed;
            _isLogoLEDEnabled = false;

            _eventAggregator.GetEvent<MdiStatusChangedEvent>().
                Subscribe((item) =>
                {
                    // The sensor is fetched from the singleton only while no reference is held.
                    // After a disconnect clears it, the next MDI status event picks up the current
                    // sensor again.
                    if (_sensorWrapper == null)
                    {
                        _sensorWrapper =
                            AnticollisionSingleton.Instance.Sensor;
                    }
                }
                );

            _eventAggregator.GetEvent<ConnectSensorStatusEvent>().
                Subscribe((status) =>
                {
                    if (status.ProductType is ProjectModel.Antikollision or ProjectModel.AntiCollisionG2 or ProjectModel.AntiCollisionS3000G2)
                    {
                        switch (status.Status)
                        {
                            case ConnectionStatus.CONNECTED:
                                {
                                    // The handler is attached on CONNECTED and detached on
                                    // DISCONNECTED. Without the attach, _lastCommStatus never
                                    // reaches CONNECTED and the data loop only waits.
                                    if (_sensorWrapper.Communication != null)
                                    {
                                        _sensorWrapper.Communication.
                                        CommunicationEvent +=
                                        Communication_CommunicationEvent;

                                        _sensorWrapper.GetVersion();

                                        TeachInVisibility = Visibility.Collapsed;
                                    }

                                    // The stop flags are cleared before the loops start. A loop
                                    // that sees a set flag on its first check exits at once.
                                    _exitMDILoop = false;
                                    _isExitGetLEDStatus = false;

                                    // Initialize the CancellationTokenSource
                                    _mdiLoopCancellationTokenSource?.Cancel();
                                    _ledStatusCancellationTokenSource?.Cancel();
                                    _mdiLoopCancellationTokenSource = new CancellationTokenSource();
                                    _ledStatusCancellationTokenSource = new CancellationTokenSource();

                                    // Start the getPlotMDIData method asynchronously
                                    GetPlotMDIData(_mdiLoopCancellationTokenSource.Token);

                                    StartLedsStatusRunning(_ledStatusCancellationTokenSource.Token);

                                    IsTeachInEnabled = true;
                                    IsWindowsIQEnabled = true;
                                    _isConnected = true;

                                    break;
                                }
                            case ConnectionStatus.DISCONNECTED:
                                {
                                    if (_sensorWrapper.Communication != null)
                                    {
                                        _sensorWrapper.Communication.
                                        CommunicationEvent -=
                                        Communication_CommunicationEvent;
                                    }

                                    // Each loop stops on either its flag or its token, so setting
                                    // both here ends them whichever one is checked first.
                                    _exitMDILoop = true;
                                    _isExitGetLEDStatus = true;

                                    ResetLedsColors();
                                    // Cleared only after the handler has been detached from its
                                    // Communication object above.
                                    _sensorWrapper = null;

                                    _mdiLoopCancellationTokenSource?.Cancel();
                                    _ledStatusCancellationTokenSource?.Cancel();

                                    IsTeachInEnabled = false;
                                    IsWindowsIQEnabled = false;

                                    _isConnected = false;

                                    TeachInVisibility = Visibility.Collapsed;

                                    break;
                                }
                        }
                    }

                }
                );

            _eventAggregator.GetEvent<SelectedFieldSetInfo>().
                Subscribe((x) =>
                {
                    SelectedNode = x;

                    // A ChildNodeIndex of -1 means a field set node with no field chosen. The
                    // shape thumbs are only enabled when a field inside it is selected.
                    IsDrawThumbsEnabled = x.ChildNodeIndex == -1 ? false : true;

                    if (x != null && x.ChildNodes != null)
                    {
                        _selectedFieldSetIndex = x.ParentNodeIndex;

                        // Teach-in needs both a live connection and a concrete field, because the
                        // dialog is opened with this field's zone type and its parent set index.
                        if (_isConnected && x.ChildNodeIndex > -1)
                        {
                            IsTeachInEnabled = true;
                            // The field type is one higher than the matching ZoneTypeEnum value.
                            // For example, FieldType 1 becomes zone value 0.
                            int fieldType = (int)(x.ChildNodes[x.ChildNodeIndex].FieldType - 1);
                            _selectedZoneType = (ZoneTypeEnum)(fieldType);
                        }
                        else
                        {
                            IsTeachInEnabled = false;
                        }
                    }

                }
            );

            // ExitFullScreen publishes false on this same event, so this handler also runs when
            // the button itself is used and collapses the button again.
            _eventAggregator.GetEvent<FullScreenEvent>().
                Subscribe((isFullScreen) =>
                {
                    if(isFullScreen)
                    {
                        ExitFullScreenVisibility = Visibility.Visible;
                    }
                    else
                    {
                        ExitFullScreenVisibility = Visibility.Collapsed;
                    }
                }
            );

            // Only the shape creation and editing tools follow this event. Undo, redo, clear and
            // teach-in keep their own state.
            _eventAggregator.GetEvent<ShapeCreationEnableEvent>().
                Subscribe((isEnabled) =>
                {
                    IsLineToolEnabled = isEnabled;
                    IsPolygonToolEnabled = isEnabled;
                    IsRectangleToolEnabled = isEnabled;
                    IsEllipseToolEnabled = isEnabled;
                    IsCutToolEnabled = isEnabled;
                    IsSelectToolEnabled = isEnabled;
                    IsAddPointToolEnabled = isEnabled;
                    IsRemovePointToolEnabled = isEnabled;
                    IsFormatFormToolEnabled = isEnabled;
                }
            );
        }

        /// <summary>
        /// Records the newest communication status for the data loop. Repeated reports of the same
        /// status leave the field unchanged.
        /// </summary>
        private void Communication_CommunicationEvent(object sender,
                       WUtils.WCommunicationStatus e)
        {
            if (_lastCommStatus != e.Status)
            {
                _lastCommStatus = e.Status;
            }
        }

        /// <summary>
        /// Update the UI with current 
        /// sensor connection status
        /// </summary>
        /// <param name="connectionStatus"></param>
        public void UpdateUIReconnecting(WEnumerations.ConnectionStatusEnum connectionStatus)
        {
            if (connectionStatus == WEnumerations.ConnectionStatusEnum.CONNECTED)
            {
                IsWindowsIQEnabled = true;
                _isExitGetLEDStatus = false;
                _ledStatusCancellationTokenSource?.Cancel();
                _ledStatusCancellationTokenSource = new CancellationTokenSource();
                StartLedsStatusRunning(_ledStatusCancellationTokenSource.Token);
            }
            else
            {
                IsWindowsIQEnabled = false;
                _isExitGetLEDStatus = true;
            }
        }

        private void WindowsIQ()
        {
            DialogService.OpenDialog(new ContaminationWindowViewModel(_regionManager, _eventAggregator));
        }

        private void TeachIn()
        {
            // Uses the zone type and field set index from the last field selection. The final
            // argument is always 0.0 here.
            DialogService.OpenDialog(new DeviceTeachInViewModel(_regionManager, _eventAggregator, _selectedZoneType, _selectedFieldSetIndex, CurrentUnit, 0.0D));
        }

        private void FormatForm()
        {
            // Passes the currently selected tree node, which can be a field set node as well as a
            // field node.
            DialogService.OpenDialog(new FormatFormWindowViewModel(_regionManager, _eventAggregator, SelectedNode,CurrentUnit));
        }

        private void ExitFullScreen()
        {
            ExitFullScreenVisibility = Visibility.Collapsed;
            _eventAggregator.GetEvent<FullScreenEvent>().Publish(false);
        }

        /// <summary>
        /// Starts the lamp polling loop once per call. It does nothing when no sensor is held. Any
        /// exception before the loop starts, including a failed cast to WAgvSensor, is caught and
        /// no loop runs.
        /// </summary>
        private void StartLedsStatusRunning(CancellationToken cancellationToken)
        {
            if (_sensorWrapper == null)
            {
                return;
            }

            _isLEDsStatusRunning = false;
            _isExitGetLEDStatus = false;

            try
            {
                var wsensor = (WAgvSensor)_sensorWrapper;
                var wsensorLeds = wsensor.GetSensorLeds();
                // The logo flag is always set false here, so the loop starts only when the sensor
                // reports a status LED.
                _isLogoLEDEnabled = false;
                _isStatusLEDEnabled = wsensorLeds.StatusLed;

                if (_isLogoLEDEnabled || _isStatusLEDEnabled)
                {
                    _isLEDsStatusRunning = true;

                    Task.Run(() =>
                    {
                        while (_isExitGetLEDStatus == false)
                        {
                            if (cancellationToken.IsCancellationRequested)
                                break;

                            try
                            {
                                // Lamps are read only when the selected device is one of these
                                // three anticollision types. For any other device the loop keeps
                                // running but leaves the colours unchanged.
                                if (AppState.Instance.SelectedDevice.ProductType == ProjectModel.Antikollision ||
                                            AppState.Instance.SelectedDevice.ProductType == ProjectModel.AntiCollisionG2 ||
                                            AppState.Instance.SelectedDevice.ProductType == ProjectModel.AntiCollisionS3000G2)
                                {
                                    try
                                    {
                                        var wSensorLamp = wsensor.GetSensorLamps();
                                        if (wSensorLamp != null)
                                        {
                                            try
                                            {
                                                if (_isLogoLEDEnabled)
                                                {
                                                    LogoLedBackgroundColor = GetColor(wSensorLamp.Led4);
                                                }

                                                if (_isStatusLEDEnabled)
                                                {
                                                    // In the status-LED case the logo lamp is also taken
                                                    // from Led4, alongside LEDs 1 to 3.
                                                    LogoLedBackgroundColor = GetColor(wSensorLamp.Led4);
                                                    Led1BackgroundColor = GetColor(wSensorLamp.Led1);
                                                    Led2BackgroundColor = GetColor(wSensorLamp.Led2);
                                                    Led3BackgroundColor = GetColor(wSensorLamp.Led3);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                            if (cancellationToken.IsCancellationRequested)
                                break;

                            // Waits about 200 ms (10 × 20 ms) between lamp reads. It checks
                            // cancellation every 20 ms, so a disconnect ends the wait within about
                            // one step.
                            for (int i = 0; i < 10; i++)
                            {
                                if (cancellationToken.IsCancellationRequested)
                                    break;
                                Thread.Sleep(20);
                            }
                        }

                        // After the loop ends, the lamps are put back to the disabled colour
                        // through the dispatcher, so a stopped loop never leaves the last colours
                        // showing.
                        _isLEDsStatusRunning = false;

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            ResetLedsColors();
                        });

                    }, cancellationToken);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Maps a lamp state to a brush from the application resources. Any value other than green,
        /// orange, red or blue shows the disabled colour.
        /// </summary>
        private SolidColorBrush GetColor(LedColor ledColor)
        {
            switch(ledColor)
            {
                case LedColor.GREEN:
                {
                   return (SolidColorBrush)Application.Current.Resources["GreenLEDColor"];
                }
                case LedColor.ORANGE:
                {
                   return (SolidColorBrush)Application.Current.Resources["OrangeLEDColor"];
                }
                case LedColor.RED:
                {
                    return (SolidColorBrush)Application.Current.Resources["RedLEDColor"];
                }
                case LedColor.BLUE:
                {
                    return (SolidColorBrush)Application.Current.Resources["BlueLEDColor"];
                }
                default:
                    return (SolidColorBrush)Application.Current.Resources["DisabledLEDColor"];
            }
        }

        private void ResetLedsColors()
        {
            try
            {
                // The chained assignment gives all four lamps the same disabled brush instance.
                LogoLedBackgroundColor = Led1BackgroundColor = Led2BackgroundColor = Led3BackgroundColor =
                        (SolidColorBrush)Application.Current.Resources["DisabledLEDColor"];
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reads raw scan data until the static exit flag is set or the token is cancelled. Every
        /// exception is caught inside, so the returned task ends without a fault.
        /// </summary>
        private async Task GetPlotMDIData(CancellationToken cancellationToken)
        {
            await Task.Run(() =>
            {
                try
                {
                    while (!_exitMDILoop)
                    {
                        if (cancellationToken.IsCancellationRequested)
                            break;

                        // When the link is not reported as CONNECTED, no read is tried. The loop
                        // waits about 100 ms (5 × 20 ms) and checks again.
                        if (_lastCommStatus == WEnumerations.ConnectionStatusEnum.CONNECTED)
                        {
                            try
                            {
                                //This is rawdata of Sensors 
                                var data = ((WAgvSensor)_sensorWrapper).RetrieveRawData();

                                // A read that returns no data or lacks either array is skipped,
                                // and the previous lists stay bound.
                                if (data != null && data.Distances!= null && data.Angles != null)
                                {
                                    // The lists are set through Invoke on the UI thread because
                                    // they are bound to the view. Invoke blocks this loop until
                                    // the update has run.
                                    Application.Current.Dispatcher.
                                        Invoke(() =>
                                        {
                                            try
                                            {
                                                // Both lists come from the same read, so their
                                                // indexes match one to one.
                                                Distances = new List<double>(data.Distances);
                                                Angles = new List<double>(data.Angles);
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        });
                                }
                            }
                            catch (Exception ex)
                            {
                                // After a failed read the loop goes on unless cancellation was
                                // requested. It then makes the normal pause and tries again.
                                if (cancellationToken.IsCancellationRequested)
                                    break;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < 5; i++)
                            {
                                if (cancellationToken.IsCancellationRequested)
                                    return;
                                Thread.Sleep(20);
                            }
                            continue;
                        }

                        // Pauses about 50 ms (5 × 10 ms) after each read. This limits polling to
                        // roughly 20 reads per second, plus the time each read takes.
                        for (int i = 0; i < 5; i++)
                        {
                            if (cancellationToken.IsCancellationRequested)
                                return;
                            Thread.Sleep(10);
                        }

                    }
                }
                catch (Exception ex)
                {
                }
            }, cancellationToken);
        }
    }
}
