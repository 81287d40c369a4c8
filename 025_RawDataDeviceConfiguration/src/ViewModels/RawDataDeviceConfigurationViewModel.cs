using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using GallaVik.Configuration;
using GallaVik.Connection;
using GallaVik.Converter;
using GallaVik.Enum;
using GallaVik.Extensions;
using GallaVik.FileHelper;
using GallaVik.Menu;
using GallaVik.Project;
using GallaVik.RegistryHelper;
using GallaVik.Wizard;
using GallaVik.Settings;
using PelroVo;
using CustomInteractiveMessageBoxPopup.ViewModels;
using DialogWindow.Dialogs.DialogService;
using LanguageSupport.Properties;
using LoadingSpinner.ViewModels;
using NewProductSelection.ViewModels.Rawdata;
using PDFViewerPopup.ViewModels;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using RawDataDeviceConfiguration.Data;
using TaltaNia;
using WCommunication;
using WEnumerations;
using WToolboxException;
using WUtils;
using GallaVik.Singletons;

namespace RawDataDeviceConfiguration.ViewModels
{
    /// <summary>
    /// View model for the raw-data sensor screen. ActualData mirrors the edited fields, AppliedData
    /// holds what the device last accepted, and PreviousData is the rollback target.
    /// </summary>
    public class RawDataDeviceConfigurationViewModel : BindableBase
    {
        public ScreenValues AppliedData { get; set; }
        public ScreenValues ActualData { get; set; }
        public ScreenValues PreviousData { get; set; }
        private ScreenValues TempData { get; set; }
        private bool LoadingData = true;
        private bool _openFromWizard = true;
        private readonly IEventAggregator _eventAggregator;
        private readonly IRegionManager _regionManager;
        private bool _newOrOpenedProject = false;
        private bool _isNewProjectSaved = true;
        private ProductConnectionTypeEnum _productConnectionType = ProductConnectionTypeEnum.Normal;
        private bool _isReconnecting = false;

        private SubscriptionToken _networkSettingsChangeEventToken;
        private SubscriptionToken _goToPreviousSettingsEventToken;
        private SubscriptionToken _menuActionsEventToken;
        private SubscriptionToken _dataRecorderEventToken;
        private SubscriptionToken _disconnectEventToken;
        private SubscriptionToken _connectEventToken;
        private SubscriptionToken _connectionStatusChangeEventToken;

        public Boundary<int> SkipScanBoundaries { get; set; }
        public Boundary<double> AngleRangeBoundaryOne { get; set; }
        public Boundary<double> AngleRangeBoundaryTwo { get; set; }
        public Boundary<int> WarningBoundary { get; set; }
        public Boundary<int> ErrorBoundary { get; set; }
        private WRawDataSensor _sensorWrapper;
        private Dictionary<string, bool> _errorDictionary = new Dictionary<string, bool>();
        private int number;
        private double DoubleNumber;
        private bool isRecording = false;
        private ConnectionStatusEnum _oldStatus = ConnectionStatusEnum.ToolboxCommunicationErrorStatus;
        /// <summary>
        /// One slot per channel index, 10 in total, all starting as usable. Channel indices
        /// reported by the device must stay below 10.
        /// </summary>
        private List<DataAvailabilityEnum> _channelStateChanged = Enumerable.Repeat(DataAvailabilityEnum.ChannelUsable, 10).ToList();
        private uint _sensorIdentifier;

        private ConfigurationHelper _confingHelper;

        private string _connectionStatusText;

        private Dispatcher AppDispatcher
        {
            get
            {
                // Falls back to the current thread's dispatcher when no WPF application exists.
                return Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
            }
        }
        
        #region Undo/Redo objects
            private bool _firstUndo = true;
            /// <summary>
            /// Undo keeps up to 50 screen states, and the apply history keeps up to 10 applied
            /// states.
            /// </summary>
            public HistoryHelper<ScreenValues> ScreenValuesHistory { get; set; } = new HistoryHelper<ScreenValues>(MAX_HISTORY); // 50
            public HistoryHelper<ScreenValues> ApplyValuesHistory { get; set; } = new HistoryHelper<ScreenValues>(MAX_APPLY_HISTORY); // 10

            private const int MAX_HISTORY = 50;
            private const int MAX_APPLY_HISTORY = 10;

        #endregion

        #region Constructors
            public RawDataDeviceConfigurationViewModel()
            {
                
            }

            public RawDataDeviceConfigurationViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, ConfigurationHelper pConfigHelper)
                {
                    _confingHelper = pConfigHelper;
                    _eventAggregator = eventAggregator;
                    _regionManager = regionManager;
                    _sensorWrapper = RawDataSingleton.Instance.Sensor;
                    // Skip scan is 0–1376. Angles are -137.6° to 137.6°, stored on the device as
                    // hundredths of a degree. Thresholds are 0–100.
                    SkipScanBoundaries = new Boundary<int> { Minimum = 0, Maximum = 1376 };
                    AngleRangeBoundaryOne = new Boundary<double> { Minimum = -137.6, Maximum = 137.6 };
                    AngleRangeBoundaryTwo = new Boundary<double> { Minimum = -137.6, Maximum = 137.6 };
                    WarningBoundary = new Boundary<int> { Minimum = 0, Maximum = 100 };
                    ErrorBoundary = new Boundary<int> { Minimum = 0, Maximum = 100 };
                    AppliedData = new ScreenValues();
                    ActualData = new ScreenValues();
                    PreviousData = new ScreenValues();
                    TempData = new ScreenValues();

                    InitializeUI();

                    // When the screen switches to this sensor type, it subscribes to the shared
                    // events. Any other type unsubscribes them, so hidden screens do not react.
                    _eventAggregator.GetEvent<SensorTypeChangeEvent>().Subscribe((sensorType) =>
                    {
                        if (sensorType == ProjectModel.RawData)
                        {
                            RawdataDeviceConfVisibility();
                        }
                        else
                        {
                            UnsubscribeCommonEvents();
                        }
                    });

                    _eventAggregator.GetEvent<ConnectSensorEvent>().Subscribe((x) =>
                    {
                        if (x.ProductType.Equals(ProjectModel.RawData))
                        {
                            ConnectedIPAddressPortData(x);
                            ResetProjectButtons();
                        }
                    });

                    _eventAggregator.GetEvent<ProductConnectionEvent>().Subscribe((productConnectionType) =>
                    {
                        _productConnectionType = productConnectionType;
                    });

                    _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Subscribe((status) =>
                    {
                        if (status.ProductType.Equals(ProjectModel.RawData))
                        {
                            switch (status.Status)
                            {
                                case ConnectionStatus.Connected:
                                    ResetFooter();
                                    break;

                                case ConnectionStatus.Disconnected:
                                    {
                                        ResetProjectButtons();
                                        ResetFooter();
                                        break;
                                    }
                            }
                        }
                    });

                    _eventAggregator.GetEvent<ThemeChangedEvent>().Subscribe(() =>
                    {
                        ResetBrushColor(ref _deviceNameBorderBrush, ref _deviceNameForeground);
                        ResetBrushColor(ref _firstScanBorderBrush, ref _firstScanAngleForeground);
                        ResetBrushColor(ref _lastScanBorderBrush, ref _lastScanForeground);
                        ResetBrushColor(ref _warningRangeBorderBrush, ref _warningForeground);
                        ResetBrushColor(ref _errorRangeBorderBrush, ref _errorForeground);
                        ResetBrushColor(ref _skipScanBorderBrush, ref _skipScanForeground);
                        ResetBrushColor(ref _projectNameBorderBrush, ref _projectNameForeground);
                    });

                    WarningErrorRangeCommand = new DelegateCommand<string>(WarningErrorRange);
                    SkipScanRangeCommand = new DelegateCommand<string>(SkipScanRange);
                    ScanRangeCommand = new DelegateCommand<string>(ScanningAngleRange);
                    HelpCommand = new DelegateCommand(Help);
                    ResetCommand = new DelegateCommand(Reset);
                    ApplyCommand = new DelegateCommand(Apply);
                    ConnectOtherDeviceCommand = new DelegateCommand(RawDataPopUpView);
                    DisconnectDeviceCommand = new DelegateCommand(DisconnectDevice);
                    FullScreenCommand = new DelegateCommand(FullScreen);
                }

            public DelegateCommand<string> WarningErrorRangeCommand { get; set; }
            public DelegateCommand<string> ErrorRangeCommand { get; set; }
            public DelegateCommand<string> SkipScanRangeCommand { get; set; }
            public DelegateCommand<string> ScanRangeCommand { get; set; }
            public DelegateCommand HelpCommand { get; set; }
            public DelegateCommand ResetCommand { get; set; }
            public DelegateCommand ApplyCommand { get; set; }
            public DelegateCommand ConnectOtherDeviceCommand { get; set; }
            public DelegateCommand DisconnectDeviceCommand { get; set; }
            public DelegateCommand FullScreenCommand { get; set; }
        #endregion

        #region UI Related Members

            #region Undo/Redo

            /// <summary>
            /// The first undo after an edit saves the current screen in TempData. Redo past the
            /// newest history entry then restores it and resets the flag.
            /// </summary>
            private void Undo()
            {
                if (ScreenValuesHistory.IsAnyPrevious())
                {
                    if (_firstUndo)
                    {
                        TempData.CopyFrom(ActualData);
                        _firstUndo = false;
                    }

                    // LoadingData is raised around the load so the property setters that fire do
                    // not push the restored state back onto the history.
                    var item = ScreenValuesHistory.GetPrevious();
                    LoadingData = true;
                    LoadSettingsInScreen(item);
                    LoadingData = false;

                    _eventAggregator.GetEvent<SettingsEvent>().Publish(new SettingsMenuFeedback { CanDisplayUndo = ScreenValuesHistory.IsAnyPrevious(), CanDisplayRedo = true });
                }
            }

            private void Redo()
            {
                if (ScreenValuesHistory.IsAnyNext())
                {
                    var item = ScreenValuesHistory.GetNext();
                    LoadingData = true;
                    LoadSettingsInScreen(item);
                    LoadingData = false;
                    _eventAggregator.GetEvent<SettingsEvent>().Publish(new SettingsMenuFeedback { CanDisplayUndo = true, CanDisplayRedo = true });
                }
                else
                {
                    LoadingData = true;
                    LoadSettingsInScreen(TempData);
                    LoadingData = false;
                    _firstUndo = true;

                    _eventAggregator.GetEvent<SettingsEvent>().Publish(new SettingsMenuFeedback { CanDisplayUndo = true, CanDisplayRedo = false });
                }
            }

            #endregion 

            #region Projects related methods

            /// <summary>
            /// Starts a new undo history whose starting entry is a copy of the screen as it is now.
            /// </summary>
            private void RestartHistoryFromScreen()
            {
                ScreenValuesHistory.ClearHistory();
                ScreenValues startingValues = new ScreenValues();
                startingValues.CopyFrom(ActualData);
                ScreenValuesHistory.AddToHistory(startingValues);
                _eventAggregator.GetEvent<SettingsEvent>().Publish(new SettingsMenuFeedback { CanDisplayUndo = false, CanDisplayRedo = false });
            }

            /// <summary>
            /// Closing a project reloads the device values when connected, unless the caller passes
            /// false. It always disconnects afterwards.
            /// </summary>
            private void CloseProject(bool reloadAppliedData = true)
            {
                if (reloadAppliedData && _sensorWrapper?.Communication != null && _sensorWrapper.Communication.IsConnected())
                {
                    LoadDeviceAppliedData();
                }
                _newOrOpenedProject = false;
                _openFromWizard = false;
                _isNewProjectSaved = true;
                DisconnectDevice();
            }

            #endregion

            /// <summary>
            /// Connected: only Disconnect is shown, and Apply is recomputed. Not connected: Connect
            /// is shown, and Reset and Apply are disabled.
            /// </summary>
            public void ResetProjectButtons()
            {
                if (_sensorWrapper?.Communication != null && _sensorWrapper.Communication.IsConnected())
                {
                    ConnectDeviceButtonVisibility = Visibility.Collapsed;
                    DisconnectDeviceButtonVisibility = Visibility.Visible;
                    IsDisconnectButtonEnabled = true;
                    SetConnectivityColor(true);
                    ResetIsEnabled = true;
                    checkConfigChangedData();
                }
                else
                {
                    ConnectDeviceButtonVisibility = Visibility.Visible;
                    DisconnectDeviceButtonVisibility = Visibility.Collapsed;
                    SetConnectivityColor(false);
                    ResetIsEnabled = false;
                    ApplyIsEnabled = false;
                }
            }

            private void RawdataDeviceConfVisibility()
            {
                RawDataDeviceConfigVisibility = Visibility.Visible;
                InitCommonEvents();
            }

            private void InitCommonEvents()
            {
                // Unsubscribing is necessary because each subscription registers a closure that keeps a reference to this instance,
                // which would otherwise leave multiple copies of previously displayed content subscribed to the Prism events
                UnsubscribeCommonEvents();
                
                _networkSettingsChangeEventToken = _eventAggregator.GetEvent<NetworkSettingsChangeEvent>().Subscribe((ConnectionInformation settings) =>
                {
                    UpdateConnectionFooter(settings);
                });

                #region Subscribing events 

                _goToPreviousSettingsEventToken = _eventAggregator.GetEvent<GoToPreviousSettingsEvent>()
                    .Subscribe(() =>
                    {
                        // This replays from the apply history, which only holds entries after at
                        // least one ApplySettings. With no apply yet, the event does nothing.
                        if (ApplyValuesHistory.ItemCount > 0)
                        {
                            LoadingData = true;
                            LoadSettingsInScreen(ApplyValuesHistory.GetPrevious());
                            LoadingData = false;
                        }
                    });

                #region Recorder Event

                // While recording, Disconnect, Reset and Apply are disabled. When recording
                // returns to Ready, Apply enablement is recomputed instead of being forced on.
                _dataRecorderEventToken = _eventAggregator.GetEvent<DataRecorderEvent>().Subscribe(action =>
                {
                    if (action != null)
                    {
                        switch (action.ActualStatus)
                        {
                            case RecorderStatusEnum.Ready:
                                isRecording = false;
                                IsDisconnectButtonEnabled = true;
                                ResetIsEnabled = true;
                                checkConfigChangedData();
                                break;
                            case RecorderStatusEnum.RECORDING:
                                isRecording = true;
                                IsDisconnectButtonEnabled = false;
                                ResetIsEnabled = false;
                                ApplyIsEnabled = false;
                                break;
                        }
                    }
                });
                #endregion

                _menuActionsEventToken = _eventAggregator.GetEvent<MenuActionsEvent>().Subscribe((item) =>
                {
                    // LoadingData stays raised for the whole menu action so loads do not produce
                    // undo entries. Undo and Redo reset it to false themselves, and line 399
                    // clears it for every other path.
                    LoadingData = true;
                    if ((int)item.Action == (int)MenuActionsEnum.Undo)
                    {
                        Undo();
                    }
                    else if ((int)item.Action == (int)MenuActionsEnum.Redo)
                    {
                        Redo();
                    }
                    else
                    {
                        // Any project action clears the undo history before LoadProject adds the
                        // starting entry, and the menu is told to grey out Undo and Redo.
                        ScreenValuesHistory.ClearHistory();
                        LoadProject(item.Action, item.Value, null);
                        _eventAggregator.GetEvent<SettingsEvent>().Publish(new SettingsMenuFeedback { CanDisplayUndo = false, CanDisplayRedo = false });

                        switch (item.Action)
                        {
                            case MenuActionsEnum.NewProject:
                            case MenuActionsEnum.OpenProject:
                            case MenuActionsEnum.OpenProjectFromHistory:
                                {
                                    ResetProjectButtons();
                                    break;
                                }
                            case MenuActionsEnum.Close:
                                {
                                    if (item.Value != null && item.Value is bool)
                                    {
                                        CloseProject((bool)item.Value);
                                    }
                                    else
                                    {
                                        CloseProject();
                                    }

                                    // The undo history starts again from the screen as Close leaves it.
                                    RestartHistoryFromScreen();
                                    break;
                                }
                            case MenuActionsEnum.FactoryReset:
                                {
                                    FactoryReset();
                                    break;
                                }
                        }
                    }

                    // Opening a project from the menu immediately writes its values to the device.
                    // Opening from history does not, nor does a project of another family.
                    if (item.Action == MenuActionsEnum.OpenProject && ProjectHelper.GetProjectModel(item.Value.ToString()) == ProjectModel.RawData)
                    {
                        ApplySettings();
                    }

                    LoadingData = false;

                });

                _disconnectEventToken = _eventAggregator.GetEvent<DisconnectEvent>().Subscribe(DisconnectDevice);
                _connectEventToken = _eventAggregator.GetEvent<ConnectEvent>().Subscribe(RawDataPopUpView);
                
                #region Subscription to Connection Status Change
                _connectionStatusChangeEventToken = _eventAggregator.GetEvent<ConnectionStatusChangeEvent>().Subscribe(status =>
                {

                    // Only two statuses matter here. Successful configuration re-enables the
                    // controls, and a reconnect attempt disables Reset and Apply.
                    switch (status)
                    {
                        case ConnectionStatusEnum.ConfigurationSuccessStatus:
                        {
                            UpdateChannelAvailabilityUIStatus(true);
                            break;
                        }
                        case ConnectionStatusEnum.Connecting:
                        {
                            UpdateChannelAvailabilityUIStatus(false);
                            break;
                        }
                    }

                });
                #endregion 

                #endregion//Subscribing events
            }
           
            private void UnsubscribeCommonEvents()
            {
                if (_networkSettingsChangeEventToken != null)
                {
                    _eventAggregator.GetEvent<NetworkSettingsChangeEvent>().Unsubscribe(_networkSettingsChangeEventToken);
                }
                if (_goToPreviousSettingsEventToken != null)
                {
                    _eventAggregator.GetEvent<GoToPreviousSettingsEvent>().Unsubscribe(_goToPreviousSettingsEventToken);
                }
                if (_menuActionsEventToken != null)
                {
                    _eventAggregator.GetEvent<MenuActionsEvent>().Unsubscribe(_menuActionsEventToken);
                }
                if (_dataRecorderEventToken != null)
                {
                    _eventAggregator.GetEvent<DataRecorderEvent>().Unsubscribe(_dataRecorderEventToken);
                }
                if (_disconnectEventToken != null)
                {
                    _eventAggregator.GetEvent<DisconnectEvent>().Unsubscribe(_disconnectEventToken);
                }
                if (_connectEventToken != null)
                {
                    _eventAggregator.GetEvent<ConnectEvent>().Unsubscribe(_connectEventToken);
                }
                if (_connectionStatusChangeEventToken != null)
                {
                    _eventAggregator.GetEvent<ConnectionStatusChangeEvent>().Unsubscribe(_connectionStatusChangeEventToken);
                }
            }

            private void UpdateChannelAvailabilityUIStatus(bool isAvailable)
            {
                // Marks a reconnect in progress whenever the channels are reported unavailable.
                _isReconnecting = !isAvailable;
                ResetIsEnabled = isAvailable;

                if (isAvailable)
                {
                    checkConfigChangedData();
                }
                else
                {
                    ApplyIsEnabled = false;
                }
            }

            private Visibility _rawDataDeviceConfigVisibility;

            public Visibility RawDataDeviceConfigVisibility
            {
                get
                {
                    return _rawDataDeviceConfigVisibility;
                }

                set
                {
                    SetProperty(ref _rawDataDeviceConfigVisibility, value);
                }
            }

            private bool _isConnectOtherDeviceEnabled;

            public bool IsConnectOtherDeviceEnabled
            {
                get
                {
                    return _isConnectOtherDeviceEnabled;
                }

                set
                {
                    SetProperty(ref _isConnectOtherDeviceEnabled, value);
                }
            }

            #region Connectivity Footer 

            private Visibility _IPAddressFooterVisibility;
            private Visibility _PortNumberFooterVisibility;
            private Visibility _connectDeviceButtonVisibility;
            private Visibility _disconnectDeviceButtonVisibility;
            public SolidColorBrush _connectivityColor;
            private string _connectedIP;
            private string _connectedPort;

            public Visibility IPAddressFooterVisibility
            {
                get
                {
                    return _IPAddressFooterVisibility;
                }
                set
                {
                    SetProperty(ref _IPAddressFooterVisibility, value);
                }
            }

            public Visibility PortNumberFooterVisibility
            {
                get
                {
                    return _PortNumberFooterVisibility;
                }
                set
                {
                    SetProperty(ref _PortNumberFooterVisibility, value);
                }
            }

            public Visibility ConnectDeviceButtonVisibility
            {
                get
                {
                    return _connectDeviceButtonVisibility;
                }
                set
                {
                    SetProperty(ref _connectDeviceButtonVisibility, value);
                }
            }

            public Visibility DisconnectDeviceButtonVisibility
            {
                get
                {
                    return _disconnectDeviceButtonVisibility;
                }
                set
                {
                    SetProperty(ref _disconnectDeviceButtonVisibility, value);
                }
            }

            private void InitializeUI()
            {
                RawDataDeviceConfigVisibility = Visibility.Hidden;
                SetConnectivityColor(true);
                ConnectDeviceButtonVisibility = Visibility.Collapsed;
                DisconnectDeviceButtonVisibility = Visibility.Visible;
                ResetFooter();
            }

            /// <summary>
            /// The IP and port are shown only for an Ethernet link. USB links hide them.
            /// </summary>
            private void ResetFooter()
            {
                var communication = _sensorWrapper?.Communication;
                if (communication != null && communication.IsConnected())
                {
                    ConnectionStatusText = Resources.RAWDATA_CONFIG_CONNECTED;
                    if (communication.GetType() == typeof(WEthernetCommunication))
                    {
                        IPAddressFooterVisibility = Visibility.Visible;
                        PortNumberFooterVisibility = Visibility.Visible;
                    }
                    else
                    {
                        IPAddressFooterVisibility = Visibility.Hidden;
                        PortNumberFooterVisibility = Visibility.Hidden;
                    }
                }
                else
                {
                    ConnectionStatusText = Resources.RAWDATA_CONFIG_NO_CONNECTION;
                    IPAddressFooterVisibility = Visibility.Hidden;
                    PortNumberFooterVisibility = Visibility.Hidden;
                }
            }

            private void SetConnectivityColor(bool isConnected)
            {
                if (isConnected)
                {
                    ConnectivityColor = (SolidColorBrush)Application.Current.Resources["ToggleOnBrushColor"];
                }
                else
                {
                    ConnectivityColor = (SolidColorBrush)Application.Current.Resources["ToggleOffBrushColor"];
                }
            }

            public SolidColorBrush ConnectivityColor
            {
                get
                {
                    return _connectivityColor;
                }

                set
                {
                    SetProperty(ref _connectivityColor, value);
                }
            }

            private void UpdateConnectionFooter(ConnectionInformation item)
            {
                if (item.ConnectionType == ProjectConnectionType.TcpIp)
                {
                    ConnectedIP = item.EthernetConnectionInfo.Ip;
                    ConnectedPort = item.EthernetConnectionInfo.Port.ToString();
                    IPAddressFooterVisibility = Visibility.Visible;
                    PortNumberFooterVisibility = Visibility.Visible;
                }
                else
                {
                    IPAddressFooterVisibility = Visibility.Hidden;
                    PortNumberFooterVisibility = Visibility.Hidden;
                }

            }

            /// <summary>
            /// The outer catch also handles failures while building the communication object,
            /// before Initialize is reached.
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
            private void ConnectedIPAddressPortData(ConnectionInformation item)
            {
                try
                {
                    TaltaNiaCommunication commutation;

                    if (item.ConnectionType == ProjectConnectionType.TcpIp)
                    {
                        // An empty IP means no target was chosen. The status None is published and
                        // no connection is attempted.
                        if (item.EthernetConnectionInfo.Ip.Equals(""))
                        {
                            item.Status = ConnectionStatus.None;
                            _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(item);
                            return;
                        }
                        
                        // The same port value is passed for both port arguments of the Ethernet
                        // settings.
                        WEthernetSettings ethernetSettings = new WEthernetSettings(item.EthernetConnectionInfo.Ip, item.EthernetConnectionInfo.Port, item.EthernetConnectionInfo.Port);
                        GallaVik.GlobalVariables.ImperialGlobalVar.LastRDIp = item.EthernetConnectionInfo.Ip;
                        GallaVik.GlobalVariables.ImperialGlobalVar.LastRDPort = item.EthernetConnectionInfo.Port.ToString();
                        commutation = new WEthernetCommunication(ethernetSettings);

                    }
                    else
                    {
                        commutation = new WUsbCommunication(new WUsbSettings(item.UsbConnectionInfo.VendorId, item.UsbConnectionInfo.ProductId, 129, 1));
                    }

                    UpdateConnectionFooter(item);

                    _sensorWrapper.Communication = commutation;

                    try
                    {
                        // A configuration failure closes the spinner, warns the user and returns
                        // without publishing an error status. Exceptions go to the catch below
                        // instead.
                        var result = _sensorWrapper.Initialize();
                        if (result.Status != ConnectionStatusEnum.ConfigurationSuccessStatus)
                        {
                            LoadingSpinnerViewModel.CloseSpinnerView();
                            MessageWindowViewModel.MsgShow(Resources.ERROR_CONNECTION_IMPOSSIBLE, MessagePopupButtonTypes.Ok, MessagePopupTypes.Warning);
                            return;
                        }
                        
                        WSoftwareVersion versionInfo = _sensorWrapper.GetVersion();
                        // A device that is not a raw-data sensor is treated like a connection
                        // error, so the catch below disconnects it.
                        if (versionInfo.ProductTypeIdentification != ProductIdentification.DeviceTypeRawData)
                        {
                            throw new Exception();
                        }

                        // The channel type is taken from the device's current exchange mode, so
                        // the status handler watches the right channel.
                        if (_sensorWrapper.GetRawDataExchangeMode() == Protocol.TCPIP)
                        {
                            GallaVik.GlobalVariables.ImperialGlobalVar.ChannelType = ChannelTypeEnum.Tcp;
                        }
                        else
                        {
                            GallaVik.GlobalVariables.ImperialGlobalVar.ChannelType = ChannelTypeEnum.Udp;
                        }

                        _sensorWrapper.SendMdi();

                        // The status handler is attached only after MDI has been started on a
                        // successful connect.
                        _sensorWrapper.Communication.CommunicationEvent += Communication_Event;

                        _eventAggregator.GetEvent<MdiStatusChangedEvent>().Publish(MDIStatusEnum.Running);

                        Dictionary<MenuActionsEnum, object> pMenuEvent = new Dictionary<MenuActionsEnum, object>
                        {
                            { MenuActionsEnum.GetDeviceBackState, null }
                        };
                        // GetDeviceBackState goes through the dispatcher overload because this
                        // method can be reached off the UI thread.
                        LoadProject(pMenuEvent, null, item);

                        // Now that the device is connected, record the connection info in the connections history
                        var connectionHistoryHelper = new ConnectionsHistoryHelper<ConnectionHistoryWrapper>(_confingHelper.GetApplicationTempDir());
                        string deviceName = _sensorWrapper.GetDeviceName();
                        _sensorIdentifier = _sensorWrapper.GetVersion().CanNumber;
                        // History entries are matched by the device identifier. A new device gets
                        // an entry, and a known device only has its last connection time
                        // refreshed.
                        var connectionInHistory = connectionHistoryHelper.HistoryList().Where(h => h.SensorIdentifier == _sensorIdentifier).FirstOrDefault();
                        if (connectionInHistory == null)
                        {
                            var historyItem = new ConnectionHistoryWrapper();
                            historyItem.SensorIdentifier = (int) _sensorIdentifier;
                            historyItem.SensorModel = ProjectModel.RawData;
                            historyItem.SensorName = deviceName;
                            historyItem.ConnectionInformation.ConnectionType = item.ConnectionType;
                            historyItem.ConnectionInformation.EthernetConnectionInfo = item.EthernetConnectionInfo;
                            historyItem.ConnectionInformation.UsbConnectionInfo = item.UsbConnectionInfo;
                            historyItem.LastConnectionDate = DateTime.Now;
                            connectionHistoryHelper.AddToHistory(historyItem);
                        }
                        else
                        {
                            connectionInHistory.LastConnectionDate = DateTime.Now;
                            connectionHistoryHelper.UpdateHistoryItem(connectionInHistory);
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure after the transport was set leaves the device disconnected
                        // and reports Error to listeners.
                        if (_sensorWrapper.Communication.IsConnected())
                        {
                            _sensorWrapper.Communication.Disconnect();
                        }
                        item.Status = ConnectionStatus.Error;
                        _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(item);
                    }
                }
                catch
                {
                    if (_sensorWrapper.Communication != null && _sensorWrapper.Communication.IsConnected())
                    {
                        _sensorWrapper.Communication.Disconnect();
                    }
                    item.Status = ConnectionStatus.Error;
                    _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(item);
                }
            }

            private void Communication_Event(object sender, WCommunicationStatus status)
            {
                // The communication event can repeat the same status, so only a change is
                // forwarded. This keeps subscribers from reloading on every status tick.
                if (_oldStatus != status.Status)
                {
                    _oldStatus = status.Status;
                    _eventAggregator.GetEvent<ConnectionStatusChangeEvent>().Publish(status.Status);
                }
                
                // _channelStateChanged has 10 slots, one per channel index. Only channels of the
                // current channel type are compared, and a change is published once per
                // transition.
                for (int i = 0; i < status.Channels.Count; i++)
                {
                    if(GallaVik.GlobalVariables.ImperialGlobalVar.ChannelType == status.Channels[i].Type)
                    {
                        if (_channelStateChanged[i] != status.Channels[i].RawDataAvailability)
                        {
                            _channelStateChanged[i] = status.Channels[i].RawDataAvailability;
                            _eventAggregator.GetEvent<ChannelAvailabilityChangeEvent>().Publish(_channelStateChanged[i]);
                        }
                    }
                }
            }

            public string ConnectedIP
            {
                get
                {
                    return _connectedIP;
                }
                set
                {
                    SetProperty(ref _connectedIP, value);
                }
            }

            public string ConnectedPort
            {
                get
                {
                    return _connectedPort;
                }
                set
                {
                    SetProperty(ref _connectedPort, value);
                }
            }

            #endregion

            /// <summary>
            /// Closes any current project; opens a new project; or saves the current project
            /// </summary>
            private void LoadProject(MenuActionsEnum action, object objectValue, ConnectionInformation item)
            {
                switch (action)
                {
                    case MenuActionsEnum.NewProject:
                        {
                            // Only a normal connection is dropped on New Project. A kept
                            // connection stays, and the defaults are shown without reloading from
                            // the project.
                            if (_productConnectionType == ProductConnectionTypeEnum.Normal && _sensorWrapper?.Communication != null && _sensorWrapper.Communication.IsConnected())
                            {
                                DisconnectDevice(); // Make sure the device is disconnected before resetting the UI
                            }
                            _newOrOpenedProject = true;
                            _isNewProjectSaved = false;
                            var newProject = ProjectHelper.NewProject<ScreenValues>();
                            
                            newProject.Model = ProjectModel.RawData;
                            newProject.ScreenValues = new ScreenValues();
                            newProject.ScreenValues.Default();
                            ProjectSingleton.Instance.Project = newProject;
                            newProject.Name = Resources.UNTITLED_PROJECT;
                            ProjectNameValue = newProject.Name;
                            
                            if (_productConnectionType == ProductConnectionTypeEnum.Normal)
                            {
                                AppliedData.Default();
                                LoadProjectData();
                            }
                            else
                            {
                                LoadSettingsInScreen((ScreenValues)ProjectSingleton.Instance.Project.ScreenValues);
                            }

                            checkConfigChangedData();
                        }
                        break;
                    case MenuActionsEnum.SaveAsProject:
                        {
                            ProjectSingleton.Instance.Project.Name = string.IsNullOrEmpty(ProjectNameValue) ? Resources.UNTITLED_PROJECT : ProjectNameValue;
                            ProjectSingleton.Instance.Project.ScreenValues = ActualData;
                            ProjectHelper.SaveProject(ProjectSingleton.Instance.Project);
                            // The project is reopened from disk after saving, so the singleton
                            // holds what was actually written.
                            ProjectSingleton.Instance.Project = ProjectHelper.OpenProject<ScreenValues>(ProjectSingleton.Instance.Project.FilePath);
                            ProjectNameValue = ProjectSingleton.Instance.Project.Name;
                            _newOrOpenedProject = true;
                            _isNewProjectSaved = true;
                        }
                        break;
                    case MenuActionsEnum.SaveProject:
                        {
                            // Saving with an invalid name only shows a warning. Nothing is
                            // written.
                            if (!_isProjectNameValid)
                            {
                                MessageWindowViewModel.MsgShow(Resources.POPUP_INVALID_PROJECT_NAME, MessagePopupButtonTypes.Ok, MessagePopupTypes.Warning);
                            }
                            else
                            {
                                SaveCurrentProject();
                            }
                        }
                        break;
                    case MenuActionsEnum.GetDeviceBackState:
                        {
                            // With a project already open, the device values are read first to
                            // refresh AppliedData. The project's values are then shown, so the
                            // difference between the two enables Apply.
                            if (_newOrOpenedProject)
                            {
                                // Also need to get the applied settings, in case the sensor configuration has changed since the DF connected to the project
                                LoadDeviceAppliedData();
                                LoadProjectData();
                                item.Status = ConnectionStatus.Connected;
                                _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(item);
                                checkConfigChangedData();
                            }
                            else
                            {
                                // Connecting without a project starts a new untitled project,
                                // unless the connection was kept on purpose. That flag is consumed
                                // here, which turns it back to Normal.
                                _openFromWizard = true;
                                if (_productConnectionType != ProductConnectionTypeEnum.KeepCurrentConnection)
                                {
                                    var newProject = ProjectHelper.NewProject<ScreenValues>();
                                    newProject.Model = ProjectModel.RawData;
                                    newProject.ScreenValues = new ScreenValues();
                                    newProject.ScreenValues.Default();

                                    ProjectSingleton.Instance.Project = newProject;
                                    newProject.Name = Resources.UNTITLED_PROJECT;
                                    ProjectNameValue = newProject.Name;
                                }
                                else
                                {
                                    _productConnectionType = ProductConnectionTypeEnum.Normal;
                                }
                                LoadDeviceAppliedData();

                                // _openFromWizard is set just above, so in the code shown here
                                // only the wizard branch runs.
                                if (_openFromWizard)
                                {
                                    _newOrOpenedProject = false;
                                }
                                else
                                {
                                    if (ProjectSingleton.Instance.Project.FilePath != null)
                                    {
                                        ProjectSingleton.Instance.Project = ProjectHelper.OpenProject<ScreenValues>(ProjectSingleton.Instance.Project.FilePath);
                                        ProjectNameValue = ProjectSingleton.Instance.Project.Name;
                                    }
                                    LoadProjectData();
                                    item.Status = ConnectionStatus.Connected;
                                    _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(item);
                                }
                                checkConfigChangedData();
                            }
                        }
                        break;
                    case MenuActionsEnum.OpenProjectFromHistory:
                    case MenuActionsEnum.OpenProject:
                        {

                            // A project for a different sensor type closes this one, switches the
                            // screen to that type, navigates to its family's panel and graph, and
                            // publishes OpenProjectFromHistory again so the new screen can load the file.
                            ProjectModel projectModel = ProjectHelper.GetProjectModel(objectValue.ToString());
                            if (projectModel != ProjectModel.RawData)
                            {
                                var result = MessageWindowViewModel.MsgShow(Resources.POPUP_LOAD_PROJECT_DIFFERENT_SENSOR_TYPE, MessagePopupButtonTypes.OkCancel, MessagePopupTypes.Warning);

                                if (result == MessagePopupResultTypes.Ok)
                                {
                                    CloseProject();
                                    _eventAggregator.GetEvent<SensorTypeChangeEvent>().Publish(projectModel);
                                    ConnectionInformation conn = new ConnectionInformation();
                                    conn.ProductType = projectModel;
                                    AppState.Instance.SelectedDevice = conn;
                                    _eventAggregator.GetEvent<SensorTypeChangeEvent>().Publish(conn.ProductType);
                                    // The panel and graph of the project's family, as the product page picks them.
                                    bool anticollision = AppState.SensorOfFamily(projectModel) == AnticollisionSingleton.Instance.Sensor;
                                    _regionManager.Regions["SideMainViewRegion"].RequestNavigate(new Uri(anticollision ? "AnticollisionDeviceConfigurationView" : "NavigationDeviceConfigurationView", UriKind.Relative));
                                    _regionManager.Regions["ContentMainViewRegion"].RequestNavigate(new Uri(anticollision ? "AnticollisionDataVisualizationView" : "RawdataDataVisualizationView", UriKind.Relative));
                                    GallaVik.GlobalVariables.ImperialGlobalVar.ConnectedDeviceTypeForErrorLogReport = anticollision ? "Anticollision_" : "Navigation_";
                                    MenuAction menuAction = new MenuAction() { Action = MenuActionsEnum.OpenProjectFromHistory, Value = objectValue };
                                    _eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuAction);
                                }
                            }
                            else
                            {
                                _newOrOpenedProject = true;
                                ProjectSingleton.Instance.Project = ProjectHelper.OpenProject<ScreenValues>(objectValue.ToString());
                                ProjectNameValue = ProjectSingleton.Instance.Project.Name;
                                if (_productConnectionType == ProductConnectionTypeEnum.KeepCurrentConnection)
                                {
                                    LoadSettingsInScreen((ScreenValues)ProjectSingleton.Instance.Project.ScreenValues);
                                }
                                else
                                {
                                    LoadProjectData();
                                }
                                checkConfigChangedData();
                            }
                        }
                        break;
                }

                // Set a new entry on the history list
                ScreenValues historyItem = new ScreenValues();
                historyItem.CopyFrom(ActualData);
                ScreenValuesHistory.AddToHistory(historyItem);
            }

            private bool SaveCurrentProject()
            {
                // The suggested file name is the current date in yyyy-MM-dd form plus the project
                // name, for example 2020-01-31_MyProject. Returns false if the user cancels the
                // file dialog.
                string projectSuggestedname = DateTime.Now.ToString("yyyy-MM-dd") + "_" + ProjectNameValue;
                string absoluteFilePath = FileHelper.GetCompleteFilePath
                     (MenuActionsEnum.SaveProject, projectSuggestedname, new List<FileFormatsEnum> { FileFormatsEnum.JSON }, Resources.MENU_SAVE_AS);
                if (string.IsNullOrEmpty(absoluteFilePath))
                {
                    return false;
                }

                ProjectSingleton.Instance.Project.FilePath = absoluteFilePath;
                ProjectSingleton.Instance.Project.Name = string.IsNullOrEmpty(ProjectNameValue) ? Resources.UNTITLED_PROJECT : ProjectNameValue;
                ProjectSingleton.Instance.Project.ScreenValues = ActualData as ScreenValues;
                ProjectHelper.SaveProject(ProjectSingleton.Instance.Project);
                ProjectSingleton.Instance.Project = ProjectHelper.OpenProject<ScreenValues>(ProjectSingleton.Instance.Project.FilePath);
                ProjectNameValue = ProjectSingleton.Instance.Project.Name;
                _newOrOpenedProject = true;
                _isNewProjectSaved = true;
                return true;
            }

            /// <summary>
            /// LoadProject when multiple MenuEvents comes from MenuActions sent with information
            /// </summary>
            /// <param name="pMenuEvent"></param> Event Menu Actions Enum
            private void LoadProject(Dictionary<MenuActionsEnum, object> pMenuEvent, object objectValue, ConnectionInformation item)
            {
                // Invoke runs synchronously on the UI thread, so bound properties are only touched
                // there. The caller continues after all actions have run.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    LoadingData = true;
                    foreach (var action in pMenuEvent.Keys)
                    {
                        LoadProject(action, pMenuEvent[action], item);
                    }
                    LoadingData = false;
                });
            }

        #region Setters and Getters for Screen Values

            public string ConnectionStatusText
            {
                get
                {
                    return _connectionStatusText;
                }
                set
                {
                    SetProperty(ref _connectionStatusText, value);
                }
            }

            /// <summary>
            /// Loads the settings inside the data class
            /// </summary>
            private void LoadSettingsInScreen(ScreenValues toSetup)
            {
                // This only sets the bound properties. Their setters copy each value into
                // ActualData and validate it.
                DeviceName = toSetup.SensorName;
                SelectedDataPacketSize = new ComboPresenter<ScanPacketType> { PresenterKey = toSetup.PacketType };
                SkipScanRangeValue = toSetup.SkipScan;
                // Angles are stored as hundredths of a degree. For a stop of 13760, the first
                // boundary's maximum becomes 137.6 - 1 = 136.6°, so the two boundaries always stay
                // at least 1° apart.
                AngleRangeBoundaryOneDynMaximum = Math.Round((toSetup.AngleRange.Stop / 100.0) - 1, 1);
                AngleRangeBoundaryTwoDynMinimum = Math.Round((toSetup.AngleRange.Start / 100.0) + 1, 1);
                FirstScanRangeValue = Math.Round(toSetup.AngleRange.Start / 100.0, 1).ToString();
                LastScanRangeValue = Math.Round(toSetup.AngleRange.Stop / 100.0, 1).ToString();
                SelectedScanningDirection = new ComboPresenter<ScanningDirection> { PresenterKey = toSetup.DataOutputDirection };
                SelectedScanningFrequency = new ComboPresenter<AngularResolution> { PresenterKey = toSetup.ResolutionAndFrequency };
                IsDataFilterChecked = toSetup.DataFilter == FilterStatus.On;
                WContaminationThreshold threshold = new WContaminationThreshold(toSetup.ContaminationThreshold);
                ErrorRangeValue = threshold.Error;
                WarningRangeValue = threshold.Warning;
                WSensorLeds leds = new WSensorLeds(toSetup.Leds);
                LEDStatusIsChecked = leds.StatusLed;
                LogoLEDStatusIsChecked = leds.LogoLed;
                SelectedMDIOutputProtocol = new ComboPresenter<Protocol> { PresenterKey = toSetup.Protocol };
            }

            /// <summary>
            /// Loads the previous settings on screen and into the actual data
            /// </summary>
            private void LoadPreviousSettingData()
            {
                // This runs on the UI thread and returns once the values are loaded, so code
                // right after a call sees the new values.
                AppDispatcher.Invoke(() => {
                    LoadSettingsInScreen(PreviousData);
                    ActualData.CopyFrom(PreviousData);
                });
            }

            /// <summary>
            /// Loads Device Data onto object
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
            private void LoadDeviceAppliedData()
            {
                // Only WCommunicationException is handled. The device is disconnected and Error is
                // published, and the screen keeps whatever was loaded before the failure.
                try
                {
                    DeviceName = _sensorWrapper.GetDeviceName();
                    ActualData.SensorName = DeviceName;
                    SelectedDataPacketSize = new ComboPresenter<ScanPacketType> { PresenterKey = _sensorWrapper.GetDataPacketType() };
                    // Listeners learn whether amplitude data comes with distance, so they can
                    // adjust to the packet type.
                    _eventAggregator.GetEvent<PacketTypeIsDistanceAndIntensityEvent>().Publish(SelectedDataPacketSize.PresenterKey == ScanPacketType.DataPacketIntensityAmplitude);
                    SkipScanRangeValue = _sensorWrapper.GetSkipScan();

                    WAngleRange angleRange = _sensorWrapper.GetAngleRange();
                    ActualData.AngleRange.Start =  angleRange.Start;
                    ActualData.AngleRange.Stop = angleRange.Stop;
                
                    AngleRangeBoundaryOneDynMaximum = Math.Round((ActualData.AngleRange.Stop / 100.0) - 1, 1);
                    AngleRangeBoundaryTwoDynMinimum = Math.Round((ActualData.AngleRange.Start / 100.0) + 1, 1);
                    FirstScanRangeValue = Math.Round(ActualData.AngleRange.Start / 100.0, 1).ToString();
                    LastScanRangeValue = Math.Round(ActualData.AngleRange.Stop / 100.0, 1).ToString();
                    SelectedScanningDirection = new ComboPresenter<ScanningDirection> { PresenterKey = _sensorWrapper.GetScanningDirection() };
                    SelectedScanningFrequency = new ComboPresenter<AngularResolution> { PresenterKey = _sensorWrapper.GetAngularResolution() };
                 
                    FilterStatus dataFilter = _sensorWrapper.GetFilterStatus();
                    ActualData.DataFilter = dataFilter;
                    IsDataFilterChecked = ActualData.DataFilter == FilterStatus.On;
                    WContaminationThreshold threshold = _sensorWrapper.GetContaminationThreshold();
                    ActualData.ContaminationThreshold.Warning = threshold.Warning;
                    ActualData.ContaminationThreshold.Error = threshold.Error;
                    // The warning and error bounds are derived from each other. For warning 30 and
                    // error 70, warning may go up to 69 and error down to 31.
                    WarningBoundaryDynMaximum = ActualData.ContaminationThreshold.Error - 1;
                    ErrorBoundaryDynMinimum = ActualData.ContaminationThreshold.Warning + 1;
                    WarningRangeValue = threshold.Warning;
                    ErrorRangeValue = threshold.Error;
                    WSensorLeds leds = _sensorWrapper.GetSensorLeds();
                    LEDStatusIsChecked = leds.StatusLed;
                    LogoLEDStatusIsChecked = leds.LogoLed;
                    SelectedMDIOutputProtocol = new ComboPresenter<Protocol> { PresenterKey = _sensorWrapper.GetRawDataExchangeMode() };

                    // After a device read, the applied values, the previous values and the screen
                    // all match, so Apply starts disabled.
                    AppliedData.CopyFrom(ActualData);
                    PreviousData.CopyFrom(ActualData);
                    checkConfigChangedData();
                    _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(new ConnectionInformation { ProductType = ProjectModel.RawData, Status = ConnectionStatus.Connected });
                }
                catch (WCommunicationException)
                {
                    if (_sensorWrapper.Communication.IsConnected())
                    {
                        _sensorWrapper.Communication.Disconnect();
                    }
                    _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(new ConnectionInformation { ProductType = ProjectModel.RawData, Status = GallaVik.Enum.ConnectionStatus.Error });
                }
            }

            private void LoadProjectData()
            {
                ProjectNameValue = ProjectSingleton.Instance.Project.Name;
                LoadSettingsInScreen((ScreenValues)ProjectSingleton.Instance.Project.ScreenValues);
                ActualData.CopyFrom((ScreenValues)ProjectSingleton.Instance.Project.ScreenValues);
                PreviousData.CopyFrom((ScreenValues)ProjectSingleton.Instance.Project.ScreenValues);
            }

            /// <summary>
            /// The parameterless form is used by fields that validated successfully. Invalid fields
            /// pass false so Apply stays disabled.
            /// </summary>
            private void checkConfigChangedData()
            {
                checkConfigChangedData(true);
            }

        /// <summary>
            /// Check if the current data changed configuration
            /// </summary>
            private void checkConfigChangedData(bool enableButton)
            {
                // While LoadingData is set, programmatic loads do not create undo entries. Each
                // setter still recomputes Apply enablement.
                if (!LoadingData)
                {
                    ScreenValues toHistory = new ScreenValues();
                    toHistory.CopyFrom(ActualData);
                    ScreenValuesHistory.AddToHistory(toHistory);
                    _eventAggregator.GetEvent<SettingsEvent>().Publish(new SettingsMenuFeedback { CanDisplayUndo = true, CanDisplayRedo = false });
                }
                // Apply is enabled only when all of these hold: connected, no field in error,
                // values differ from the applied ones, the caller did not veto it, and no
                // recording is running. Otherwise the project is marked as unchanged.
                if (_sensorWrapper?.Communication != null && _sensorWrapper.Communication.IsConnected() && _errorDictionary.Count() == 0 && ActualData != AppliedData && enableButton && !isRecording)
                {
                    _eventAggregator.GetEvent<ProjectEvent>().Publish(ProjectChange.ProjectSaveChanges);
                    ApplyIsEnabled = true;
                }
                else
                {
                    _eventAggregator.GetEvent<ProjectEvent>().Publish(ProjectChange.ProjectNoChange);
                    ApplyIsEnabled = false;
                }
            }

            #region Device Name

            public string DeviceName
            {
                get
                {
                    return _deviceName;
                }
                set
                {
                    SetProperty(ref _deviceName, value);

                    // An invalid name is kept on screen but never copied into ActualData. Its key
                    // in _errorDictionary blocks Apply until the name is fixed.
                    if (CheckDeviceNameValidity(value))
                    {
                        ResetErrorBush(ref _deviceNameForeground, ref _deviceNameBorderBrush);
                        _errorDictionary.Remove("DeviceName");
                        ActualData.SensorName = value;
                        checkConfigChangedData();
                    }
                    else
                    {
                        SetErrorBrush(ref _deviceNameForeground, ref _deviceNameBorderBrush);
                        AddErrorInErrorDictionary("DeviceName");
                        checkConfigChangedData(false);
                    }
                }
            }

            private string _deviceName;

            public Brush DeviceNameForeground
            {
                get
                {
                    return _deviceNameForeground;
                }
                set
                {
                    SetProperty(ref _deviceNameForeground, value);
                }
            }

            private Brush _deviceNameForeground;

            public Brush DeviceNameBorderBrush
            {
                get
                {
                    return _deviceNameBorderBrush;
                }
                set
                {
                    SetProperty(ref _deviceNameBorderBrush, value);
                }
            }

            private Brush _deviceNameBorderBrush;

            #endregion

            #region Sensor Config - Data Packet Size

            public List<ComboPresenter<ScanPacketType>> DataPacketSize
            {
                get
                {
                    return _dataPacketSize;
                }
                set
                {
                    SetProperty(ref _dataPacketSize, value);
                }
            }

            private List<ComboPresenter<ScanPacketType>> _dataPacketSize = InitializeDataPacketSize();

            private static List<ComboPresenter<ScanPacketType>> InitializeDataPacketSize()
            {
                return new List<ComboPresenter<ScanPacketType>>()
                {
                    new ComboPresenter<ScanPacketType>
                    {
                        PresenterKey = ScanPacketType.DataPacketDistance,
                        Display = Resources.RAWDATA_CONFIG_DISTANCE
                    },
                    new ComboPresenter<ScanPacketType>
                    {
                        PresenterKey = ScanPacketType.DataPacketIntensityAmplitude,
                        Display = Resources.RAWDATA_CONFIG_DISTANCE_AMPLITUDE
                    }
                };
            }

            public ComboPresenter<ScanPacketType> SelectedDataPacketSize
            {
                get
                {
                    return _selectedDataPacketSize;
                }
                // This copies into ActualData on every assignment, including programmatic loads.
                // Value must not be null.
                set
                {
                    SetProperty(ref _selectedDataPacketSize, value);
                    ActualData.PacketType = value.PresenterKey;
                    checkConfigChangedData();
                }
            }

            private ComboPresenter<ScanPacketType> _selectedDataPacketSize;

            #endregion

            #region Sensor Config - Skip Scan

            private void SkipScanRange(string obj)
            {
                if (string.IsNullOrEmpty(obj))
                {
                    return;
                }

                // Any command other than Decrement counts as an increment. Each step moves by 1
                // within the 0–1376 range.
                if (string.Equals(obj, "DecrementSkipScanRange", StringComparison.OrdinalIgnoreCase))
                {
                    if (ActualData.SkipScan > SkipScanBoundaries.Minimum)
                    {
                        SkipScanRangeValue = ActualData.SkipScan - 1;
                    }
                }
                else
                {
                    if (ActualData.SkipScan < SkipScanBoundaries.Maximum)
                    {
                        SkipScanRangeValue = ActualData.SkipScan + 1;
                    }
                }
            }

            public uint SkipScanRangeValue
            {
                get
                {
                    return _skipScanRangeValue;
                }
                set
                {
                    SetProperty(ref _skipScanRangeValue, value);

                    // The lower bound 0 always holds for a uint, so only the upper bound of 1376
                    // can fail.
                    if (value >= SkipScanBoundaries.Minimum && value <= SkipScanBoundaries.Maximum)
                    {
                        ActualData.SkipScan = value;
                        ResetErrorBush(ref _skipScanForeground, ref _skipScanBorderBrush);
                        _errorDictionary.Remove("SkipScanMinimum");
                        checkConfigChangedData();
                    }
                    else
                    {
                        checkConfigChangedData(false);
                        SetErrorBrush(ref _skipScanForeground, ref _skipScanBorderBrush);
                        AddErrorInErrorDictionary("SkipScanMinimum");
                    }
                }
            }

            private uint _skipScanRangeValue;

            public Brush SkipScanForeground
            {
                get
                {
                    return _skipScanForeground;
                }
                set
                {
                    SetProperty(ref _skipScanForeground, value);
                }
            }

            private Brush _skipScanForeground;

            #endregion

            #region Sensor Config - Scanning Angle Range

            public double AngleRangeBoundaryOneDynMaximum
            {
                get
                {
                    return _angleRangeBoundaryOneDynMaximum;
                }
                set
                {
                    SetProperty(ref _angleRangeBoundaryOneDynMaximum, value);
                }
            }

            private double _angleRangeBoundaryOneDynMaximum;

            public double AngleRangeBoundaryTwoDynMinimum
            {
                get
                {
                    return _angleRangeBoundaryTwoDynMinimum;
                }
                set
                {
                    SetProperty(ref _angleRangeBoundaryTwoDynMinimum, value);
                }
            }

            private double _angleRangeBoundaryTwoDynMinimum;

            public void ScanningAngleRange(string obj)
            {
                if (string.IsNullOrEmpty(obj))
                {
                    return;
                }

                #region Increment First Range with arrows
                if (string.Equals(obj, "KeyUpOne", StringComparison.OrdinalIgnoreCase))
                {
                    // The keyboard steps use MAX_APPLY_HISTORY, which is 10 hundredths, so each
                    // key press moves the angle by 0.1°. The buttons below move it by 100
                    // hundredths, which is 1°.
                    if (ActualData.AngleRange.Start < AngleRangeBoundaryOneDynMaximum * 100)
                    {
                        ActualData.AngleRange.Start += MAX_APPLY_HISTORY;
                    }
                    else
                    {
                        return;
                    }
                }
                #endregion
                #region Decrement First Range with arrows
                if (string.Equals(obj, "KeyDownOne", StringComparison.OrdinalIgnoreCase))
                {
                    if (ActualData.AngleRange.Start > AngleRangeBoundaryOne.Minimum * 100)
                    {
                        ActualData.AngleRange.Start -= MAX_APPLY_HISTORY;
                    }
                    else
                    {
                        return;
                    }
                }
                #endregion
                #region Increment Second Range with arrows
                if (string.Equals(obj, "KeyUpTwo", StringComparison.OrdinalIgnoreCase))
                {
                    if (ActualData.AngleRange.Stop < AngleRangeBoundaryTwo.Maximum * 100)
                    {
                        ActualData.AngleRange.Stop += MAX_APPLY_HISTORY;
                    }
                    else
                    {
                        return;
                    }
                }
                #endregion
                #region Decrement Second Range with arrows
                if (string.Equals(obj, "KeyDownTwo", StringComparison.OrdinalIgnoreCase))
                {
                    if (ActualData.AngleRange.Stop > AngleRangeBoundaryTwoDynMinimum * 100)
                    {
                        ActualData.AngleRange.Stop -= MAX_APPLY_HISTORY;
                    }
                    else
                    {
                        return;
                    }
                }
                #endregion

                #region Increment First Range with buttons
                if (string.Equals(obj, "IncreaseBoundaryOne", StringComparison.OrdinalIgnoreCase))
                {
                    if (ActualData.AngleRange.Start < AngleRangeBoundaryOneDynMaximum * 100)
                    {
                        ActualData.AngleRange.Start += 100;
                    }
                    else
                    {
                        return;
                    }
                }
                #endregion
                #region Decrement First Range with buttons
                if (string.Equals(obj, "DecreaseBoundaryOne", StringComparison.OrdinalIgnoreCase))
                {
                    if (ActualData.AngleRange.Start > AngleRangeBoundaryOne.Minimum * 100)
                    {
                        ActualData.AngleRange.Start -= 100;
                    }
                    else
                    {
                        return;
                    }
                }
                #endregion
                #region Increment Second Range with buttons
                if (string.Equals(obj, "IncreaseBoundaryTwo", StringComparison.OrdinalIgnoreCase))
                {
                    if (ActualData.AngleRange.Stop < AngleRangeBoundaryTwo.Maximum * 100)
                    {
                        ActualData.AngleRange.Stop += 100;
                    }
                    else
                    {
                        return;
                    }
                }
                #endregion
                #region Decrement Second Range with buttons
                if (string.Equals(obj, "DecreaseBoundaryTwo", StringComparison.OrdinalIgnoreCase))
                {
                    if (ActualData.AngleRange.Stop > AngleRangeBoundaryTwoDynMinimum * 100)
                    {
                        ActualData.AngleRange.Stop -= 100;
                    }
                    else
                    {
                        return;
                    }
                }
                #endregion
                // ComputeBoundaries only recomputes the dynamic limits. It does not rewrite the
                // text fields, so it can be called from their setters without recursion.
                if (!string.Equals(obj, "ComputeBoundaries", StringComparison.OrdinalIgnoreCase))
                {
                    FirstScanRangeValue = Math.Round(ActualData.AngleRange.Start / 100.0, 1).ToString();
                    LastScanRangeValue = Math.Round(ActualData.AngleRange.Stop / 100.0, 1).ToString();
                }

                #region Dynamic Boundaries
                // For a start of -5000 (-50.0°), the stop may not go below -49.0°. For a stop of
                // 5000, the start may not go above 49.0°.
                AngleRangeBoundaryTwoDynMinimum = Math.Round((ActualData.AngleRange.Start + 100) / 100.0, 1);
                AngleRangeBoundaryOneDynMaximum = Math.Round((ActualData.AngleRange.Stop - 100) / 100.0, 1);
                #endregion
            }

            public string FirstScanRangeValue
            {
                get
                {
                    return _firstScanRangeValue;
                }
                set
                {
                    SetProperty(ref _firstScanRangeValue, value);
                    // A lone minus sign or an empty field is accepted as text while typing. It is
                    // flagged as an error and the previous angle value is kept.
                    if (value.Equals("-") || value.Equals(""))
                    {
                        AddErrorInErrorDictionary("FirstScanAngle");
                        checkConfigChangedData(false);
                        SetErrorBrush(ref _firstScanAngleForeground, ref _firstScanBorderBrush);
                    }
                    else if (!value.TryConvertToDouble(out DoubleNumber))
                    {
                        // Text that does not parse as a number is cleared. The backing field is
                        // set directly, so no change notification is raised.
                        _firstScanRangeValue = "";
                        SetErrorBrush(ref _firstScanAngleForeground, ref _firstScanBorderBrush);
                        AddErrorInErrorDictionary("FirstScanAngle");
                    }
                    else
                    {
                        ResetErrorBush(ref _firstScanAngleForeground, ref _firstScanBorderBrush);
                        _errorDictionary.Remove("FirstScanAngle");
                        // The angle is stored even when it is out of range. The error key keeps
                        // Apply disabled until the value is in range again.
                        ActualData.AngleRange.Start = (int)Math.Round(DoubleNumber * 100);
                        if (DoubleNumber >= AngleRangeBoundaryOne.Minimum && DoubleNumber <= AngleRangeBoundaryOneDynMaximum)
                        {
                            ResetErrorBush(ref _firstScanAngleForeground, ref _firstScanBorderBrush);
                            _errorDictionary.Remove("FirstScanAngle");
                            checkConfigChangedData();
                        }
                        else
                        {
                            checkConfigChangedData(false);
                            SetErrorBrush(ref _firstScanAngleForeground, ref _firstScanBorderBrush);
                            AddErrorInErrorDictionary("FirstScanAngle");
                        }
                        // The boundaries are recomputed and the other field is revalidated,
                        // because changing one end moves the allowed range of the other.
                        ScanningAngleRange("ComputeBoundaries");
                        if (_lastScanRangeValue.TryConvertToDouble(out double number) && number >= AngleRangeBoundaryTwoDynMinimum && number <= AngleRangeBoundaryTwo.Maximum)
                        {
                            ResetErrorBush(ref _lastScanForeground, ref _lastScanBorderBrush);
                            _errorDictionary.Remove("LastScanRange");
                            ScanningAngleRange("ComputeBoundaries");
                            checkConfigChangedData();
                        }
                        else
                        {
                            checkConfigChangedData(false);
                            SetErrorBrush(ref _lastScanForeground, ref _lastScanBorderBrush);
                            AddErrorInErrorDictionary("LastScanRange");
                        }
                    }
                }
            }

            public Brush LastScanBorderBrush
            {
                get
                {
                    return _lastScanBorderBrush;
                }
                set
                {
                    SetProperty(ref _lastScanBorderBrush, value);
                }
            }

            public Brush FirstScanBorderBrush
            {
                get
                {
                    return _firstScanBorderBrush;
                }
                set
                {
                    SetProperty(ref _firstScanBorderBrush, value);
                }
            }

            public Brush FirstScanAngleForeground
            {
                get
                {
                    return _firstScanAngleForeground;
                }
                set
                {
                    SetProperty(ref _firstScanAngleForeground, value);
                }
            }

            public string LastScanRangeValue
            {
                get
                {
                    return _lastScanRangeValue;
                }
                set
                {
                    SetProperty(ref _lastScanRangeValue, value);
                    if (value.Equals("-") || value.Equals(""))
                    {
                        AddErrorInErrorDictionary("LastScanRange");
                        checkConfigChangedData(false);
                        SetErrorBrush(ref _lastScanForeground, ref _lastScanBorderBrush);
                    }
                    else if (!value.TryConvertToDouble(out DoubleNumber))
                    {
                        SetErrorBrush(ref _lastScanForeground, ref _lastScanBorderBrush);
                        _lastScanRangeValue = "";
                        AddErrorInErrorDictionary("LastScanRange");
                    }
                    else
                    {
                        ResetErrorBush(ref _lastScanForeground, ref _lastScanBorderBrush);
                        _errorDictionary.Remove("LastScanRange");
                        ActualData.AngleRange.Stop = (int)Math.Round(DoubleNumber * 100);
                        if (DoubleNumber >= AngleRangeBoundaryTwoDynMinimum && DoubleNumber <= AngleRangeBoundaryTwo.Maximum)
                        {
                            ResetErrorBush(ref _lastScanForeground, ref _lastScanBorderBrush);
                            _errorDictionary.Remove("LastScanRange");
                            checkConfigChangedData();
                        }
                        else
                        {
                            checkConfigChangedData(false);
                            SetErrorBrush(ref _lastScanForeground, ref _lastScanBorderBrush);
                            AddErrorInErrorDictionary("LastScanRange");
                        }
                        ScanningAngleRange("ComputeBoundaries");
                        if (_firstScanRangeValue.TryConvertToDouble(out double number) && number >= AngleRangeBoundaryOne.Minimum && number <= AngleRangeBoundaryOneDynMaximum)
                        {
                            ResetErrorBush(ref _firstScanAngleForeground, ref _firstScanBorderBrush);
                            _errorDictionary.Remove("FirstScanAngle");
                            ScanningAngleRange("ComputeBoundaries");
                            checkConfigChangedData();
                        }
                        else
                        {
                            checkConfigChangedData(false);
                            SetErrorBrush(ref _firstScanAngleForeground, ref _firstScanBorderBrush);
                            AddErrorInErrorDictionary("FirstScanAngle");
                        }
                    }
                }
            }

            public Brush LastScanForeground
            {
                get
                {
                    return _lastScanForeground;
                }
                set
                {
                    SetProperty(ref _lastScanForeground, value);
                }
            }

            public Brush SkipScanBorderBrush
            {
                get
                {
                    return _skipScanBorderBrush;
                }
                set
                {
                    SetProperty(ref _skipScanBorderBrush, value);
                }
            }

            private string _firstScanRangeValue;
            private Brush _lastScanBorderBrush;
            private Brush _firstScanBorderBrush;
            private Brush _firstScanAngleForeground;
            private string _lastScanRangeValue;
            private Brush _lastScanForeground;
            private Brush _skipScanBorderBrush;

            private void SetErrorBrush(ref Brush foregroundBrush, ref Brush borderBrush)
            {
                foregroundBrush = Brushes.Red;
                borderBrush = Brushes.Red;
                // A null property name makes WPF refresh every binding. The ref fields are written
                // directly, so the brush setters never run.
                RaisePropertyChanged(null);
            }

            private void ResetErrorBush(ref Brush foregroundBrush, ref Brush borderBrush)
            {
                foregroundBrush = (SolidColorBrush)Application.Current.Resources["PrimaryTextColor"];
                borderBrush = Brushes.Transparent;
                RaisePropertyChanged(null);
            }

            private void ResetBrushColor(ref Brush borderBrush, ref Brush foregroundBrush)
            {
                // On a theme change, a field showing an error keeps its red brush. Only valid
                // fields pick up the new theme color.
                if (foregroundBrush != Brushes.Red)
                {
                    foregroundBrush = (SolidColorBrush)Application.Current.Resources["PrimaryTextColor"];
                    borderBrush = Brushes.Transparent;
                }

                RaisePropertyChanged(null);
            }

            #endregion

            #region Sensor Config - MDI Output Protocol

            public List<ComboPresenter<Protocol>> MDIOutputProtocolData
            {
                get
                {
                    return _MDIOutputProtocolData;
                }
                set
                {
                    SetProperty(ref _MDIOutputProtocolData, value);
                }
            }

            private List<ComboPresenter<Protocol>> _MDIOutputProtocolData = InitializeMDIOutputProtocol();

            private static List<ComboPresenter<Protocol>> InitializeMDIOutputProtocol()
            {
                return new List<ComboPresenter<Protocol>>()
                {
                    new ComboPresenter<Protocol>
                    {
                        PresenterKey = Protocol.TCPIP,
                        Display = Resources.RAWDATA_CONFIG_TCP
                    },
                    new ComboPresenter<Protocol>
                    {
                        PresenterKey = Protocol.UDP,
                        Display = Resources.RAWDATA_CONFIG_UDP
                    }
                };
            }

            public ComboPresenter<Protocol> SelectedMDIOutputProtocol
            {
                get
                {
                    return _selectedMDIOutputProtocol;
                }
                set
                {
                    SetProperty(ref _selectedMDIOutputProtocol, value);
                    ActualData.Protocol = value.PresenterKey;
                    checkConfigChangedData();
                }
            }

            private ComboPresenter<Protocol> _selectedMDIOutputProtocol;

            #endregion

            #region Sensor Config - Data Output Direction

            public List<ComboPresenter<ScanningDirection>> ScanningDirectionData
            {
                get
                {
                    return _scanningDirection;
                }
                set
                {
                    SetProperty(ref _scanningDirection, value);
                }
            }

            private List<ComboPresenter<ScanningDirection>> _scanningDirection = InitializeScanningDirection();

            private static List<ComboPresenter<ScanningDirection>> InitializeScanningDirection()
            {
                return new List<ComboPresenter<ScanningDirection>>()
                {
                    new ComboPresenter<ScanningDirection>
                    {
                        PresenterKey = ScanningDirection.ClockWise,
                        Display = Resources.RAWDATA_CONFIG_CLOCKWISE
                    },
                    new ComboPresenter<ScanningDirection>
                    {
                        PresenterKey = ScanningDirection.CounterClockWise,
                        Display = Resources.RAWDATA_CONFIG_COUNTER_CLOCKWISE
                    }
                };
            }

            public ComboPresenter<ScanningDirection> SelectedScanningDirection
            {
                get
                {
                    return _selectedScanningDirection;
                }
                set
                {
                    SetProperty(ref _selectedScanningDirection, value);
                    ActualData.DataOutputDirection = value.PresenterKey;
                    checkConfigChangedData();
                }
            }

            private ComboPresenter<ScanningDirection> _selectedScanningDirection;

            #endregion

            #region Sensor Config - Scanning Frequency

            public List<ComboPresenter<AngularResolution>> ScanningFrequency
            {
                get
                {
                    return _scanningFrequency;
                }
                set
                {
                    SetProperty(ref _scanningFrequency, value);
                }
            }

            public List<ComboPresenter<AngularResolution>> _scanningFrequency = InitializeScanningFrequency();

            private static List<ComboPresenter<AngularResolution>> InitializeScanningFrequency()
            {
                return new List<ComboPresenter<AngularResolution>>()
                {
                    new ComboPresenter<AngularResolution>
                    {
                        PresenterKey = AngularResolution.x025,
                        Display = ScanFrequencys.x025.GetDescription()
                    },
                    new ComboPresenter<AngularResolution>
                    {
                        PresenterKey = AngularResolution.x013,
                        Display = ScanFrequencys.x013.GetDescription()
                    }
                };
            }

            public ComboPresenter<AngularResolution> SelectedScanningFrequency
            {
                get
                {
                    return _selectedScanningFrequency;
                }
                set
                {
                    SetProperty(ref _selectedScanningFrequency, value);
                    ActualData.ResolutionAndFrequency = value.PresenterKey;
                    checkConfigChangedData();
                }
            }

            private ComboPresenter<AngularResolution> _selectedScanningFrequency;

            #endregion

            #region Sensor Config - Contamination Threshold

            public int WarningBoundaryDynMaximum
            {
                get
                {
                    return _warningBoundaryDynMaximum;
                }
                set
                {
                    SetProperty(ref _warningBoundaryDynMaximum, value);
                }
            }

            public int ErrorBoundaryDynMinimum
            {
                get
                {
                    return _errorBoundaryDynMinimum;
                }
                set
                {
                    SetProperty(ref _errorBoundaryDynMinimum, value);
                }
            }

            #region notUsed
            private void validateWarningAndError(int warning, int error)
            {
                if (warning >= error)
                {
                    ErrorRangeValue = warning + 1;
                }
                
                checkConfigChangedData();
            }
            #endregion

            public int WarningRangeValue
            {
                get
                {
                    return _warningRangeValue;
                }
                set
                {
                    SetProperty(ref _warningRangeValue, value);
                    ActualData.ContaminationThreshold.Warning = value;
                    // The warning value is written to ActualData before validation, so an
                    // out-of-range warning still reaches ActualData. The error field is then
                    // revalidated against the updated bounds.
                    if (value >= WarningBoundary.Minimum && value <= WarningBoundaryDynMaximum)
                    {
                        ResetErrorBush(ref _warningForeground, ref _warningRangeBorderBrush);
                        _errorDictionary.Remove("WarningBoundary");
                        checkConfigChangedData();
                    }
                    else
                    {
                        checkConfigChangedData(false);
                        SetErrorBrush(ref _warningForeground, ref _warningRangeBorderBrush);
                        AddErrorInErrorDictionary("WarningBoundary");
                    }
                    WarningErrorRange("ComputeBoundaries");
                    if (_errorRangeValue >= ErrorBoundaryDynMinimum && _errorRangeValue <= ErrorBoundary.Maximum)
                    {
                        ResetErrorBush(ref _errorForeground, ref _errorRangeBorderBrush);
                        _errorDictionary.Remove("ErrorBoundary");
                        WarningErrorRange("ComputeBoundaries");
                        checkConfigChangedData();
                    }
                    else
                    {
                        SetErrorBrush(ref _errorForeground, ref _errorRangeBorderBrush);
                        AddErrorInErrorDictionary("ErrorBoundary");
                        checkConfigChangedData(false);
                    }
                }
            }

            public Brush WarningForeground
            {
                get
                {
                    return _warningForeground;
                }
                set
                {
                    SetProperty(ref _warningForeground, value);
                }
            }

            public Brush WarningRangeBorderBrush
            {
                get
                {
                    return _warningRangeBorderBrush;
                }
                set
                {
                    SetProperty(ref _warningRangeBorderBrush, value);
                }
            }

            #region Increments
            public void WarningErrorRange(string obj)
            {
                if (string.IsNullOrEmpty(obj))
                {
                    return;
                }

                // The threshold steps are 1 each. Warning stays within 0 and error - 1, and error
                // stays within warning + 1 and 100.
                if (string.Equals(obj, "IncreaseBoundaryWarning", StringComparison.OrdinalIgnoreCase) || string.Equals(obj, "KeyUpOne", StringComparison.OrdinalIgnoreCase))
                {
                    if (ActualData.ContaminationThreshold.Warning < WarningBoundaryDynMaximum)
                    {
                        ActualData.ContaminationThreshold.Warning += 1;
                    }
                    else
                    {
                        return;
                    }
                }
                if (string.Equals(obj, "DecreaseBoundaryWarning", StringComparison.OrdinalIgnoreCase) || string.Equals(obj, "KeyDownOne", StringComparison.OrdinalIgnoreCase))
                {
                    if (ActualData.ContaminationThreshold.Warning > WarningBoundary.Minimum)
                    {
                        ActualData.ContaminationThreshold.Warning -= 1;
                    }
                    else
                    {
                        return;
                    }
                }
                if (string.Equals(obj, "IncreaseBoundaryError", StringComparison.OrdinalIgnoreCase) || string.Equals(obj, "KeyUpTwo", StringComparison.OrdinalIgnoreCase))
                {
                    if (ActualData.ContaminationThreshold.Error < ErrorBoundary.Maximum)
                    {
                        ActualData.ContaminationThreshold.Error += 1;
                    }
                    else
                    {
                        return;
                    }
                }
                if (string.Equals(obj, "DecreaseBoundaryError", StringComparison.OrdinalIgnoreCase) || string.Equals(obj, "KeyDownTwo", StringComparison.OrdinalIgnoreCase))
                {
                    if (ActualData.ContaminationThreshold.Error > ErrorBoundaryDynMinimum)
                    {
                        ActualData.ContaminationThreshold.Error -= 1;
                    }
                    else
                    {
                        return;
                    }
                }

                // Increments go through the public setters so validation and the history entry
                // run. ComputeBoundaries skips that step to avoid recursing back into the setters.
                if (!string.Equals(obj, "ComputeBoundaries", StringComparison.OrdinalIgnoreCase))
                {
                    WarningRangeValue = ActualData.ContaminationThreshold.Warning;
                    ErrorRangeValue = ActualData.ContaminationThreshold.Error;
                }
                ErrorBoundaryDynMinimum = ActualData.ContaminationThreshold.Warning + 1;
                WarningBoundaryDynMaximum = ActualData.ContaminationThreshold.Error - 1;
            }
            #endregion

            public int ErrorRangeValue
            {
                get
                {
                    return _errorRangeValue;
                }
                set
                {
                    SetProperty(ref _errorRangeValue, value);
                    ActualData.ContaminationThreshold.Error = value;
                    // The mirror of WarningRangeValue: the error value is validated, the bounds
                    // are recomputed, then the warning field is revalidated.
                    if (value >= ErrorBoundaryDynMinimum && value <= ErrorBoundary.Maximum)
                    {
                        ResetErrorBush(ref _errorForeground, ref _errorRangeBorderBrush);
                        _errorDictionary.Remove("ErrorBoundary");
                        checkConfigChangedData();
                    }
                    else
                    {
                        checkConfigChangedData(false);
                        SetErrorBrush(ref _errorForeground, ref _errorRangeBorderBrush);
                        AddErrorInErrorDictionary("ErrorBoundary");
                    }
                    WarningErrorRange("ComputeBoundaries");
                    if (_warningRangeValue >= WarningBoundary.Minimum && _warningRangeValue <= WarningBoundaryDynMaximum)
                    {
                        ResetErrorBush(ref _warningForeground, ref _warningRangeBorderBrush);
                        _errorDictionary.Remove("WarningBoundary");
                        WarningErrorRange("ComputeBoundaries");
                        checkConfigChangedData();
                    }
                    else
                    {
                        SetErrorBrush(ref _warningForeground, ref _warningRangeBorderBrush);
                        AddErrorInErrorDictionary("WarningBoundary");
                        checkConfigChangedData(false);
                    }
                }
            }

            public Brush ErrorForeground
            {
                get
                {
                    return _errorForeground;
                }
                set
                {
                    SetProperty(ref _errorForeground, value);
                }
            }

            public Brush ErrorRangeBorderBrush
            {
                get
                {
                    return _errorRangeBorderBrush;
                }
                set
                {
                    SetProperty(ref _errorRangeBorderBrush, value);
                }
            }

            private void ErrorRange(string obj)
            {
                if (string.IsNullOrEmpty(obj))
                {
                    return;
                }

                if (string.Equals(obj, "DecrementErrorRange", StringComparison.OrdinalIgnoreCase))
                {
                    if (ErrorRangeValue > ErrorBoundary.Minimum)
                    {
                        ErrorRangeValue--;
                    }
                }
                else
                {
                    if (ErrorRangeValue < ErrorBoundary.Maximum)
                    {
                        ErrorRangeValue++;
                    }
                }
            }

            private int _warningBoundaryDynMaximum;
            private int _errorBoundaryDynMinimum;

            private int _warningRangeValue;
            private Brush _warningForeground;
            private Brush _warningRangeBorderBrush;

            private int _errorRangeValue;
            private Brush _errorForeground;
            private Brush _errorRangeBorderBrush;

            #endregion

            #region Sensor Config - Data Filter

            /// <summary>
            /// Each invalid field has at most one key. Apply stays disabled while any key remains.
            /// </summary>
            private void AddErrorInErrorDictionary(string key)
            {
                if (!_errorDictionary.ContainsKey(key))
                {
                    _errorDictionary.Add(key, true);
                }
            }

            public bool IsDataFilterChecked
            {
                get
                {
                    return _isDataFilterChecked;
                }
                set
                {
                    SetProperty(ref _isDataFilterChecked, value);
                    ActualData.DataFilter = value ? FilterStatus.On : FilterStatus.Off;
                    checkConfigChangedData();
                }
            }

            private bool _isDataFilterChecked;

            #endregion

            #region Sensor Config - Sensor LEDs

            public bool LEDStatusIsChecked
            {
                get
                {
                    return _lEDStatusIsChecked;
                }
                set
                {
                    SetProperty(ref _lEDStatusIsChecked, value);
                    ActualData.Leds.StatusLed = value;
                    checkConfigChangedData();
                }
            }

            private bool _lEDStatusIsChecked;

            public bool LogoLEDStatusIsChecked
            {
                get
                {
                    return _logoLEDStatusIsChecked;
                }
                set
                {
                    SetProperty(ref _logoLEDStatusIsChecked, value);
                    ActualData.Leds.LogoLed = value;
                    checkConfigChangedData();
                }
            }

            private bool _logoLEDStatusIsChecked;

            #endregion

            #region Sensor Config - Project Name

            public Brush ProjectNameForeground
            {
                get
                {
                    return _projectNameForeground;
                }
                set
                {
                    SetProperty(ref _projectNameForeground, value);
                }
            }

            private Brush _projectNameForeground;

            public Brush ProjectNameBorderBrush
            {
                get
                {
                    return _projectNameBorderBrush;
                }
                set
                {
                    SetProperty(ref _projectNameBorderBrush, value);
                }
            }

            private Brush _projectNameBorderBrush;

            private bool _isProjectNameValid;

            public string ProjectNameValue
            {
                get
                {
                    return _projectNameValue;
                }
                set
                {
                    SetProperty(ref _projectNameValue, value);
                    // Every edit of the project name marks the project as having unsaved changes,
                    // even when the name is invalid.
                    _eventAggregator.GetEvent<ProjectEvent>().Publish(ProjectChange.ProjectSaveChanges);

                    // The validity event fires only when validity actually changes, not on every
                    // keystroke.
                    if (CheckProjectNameValidity(value))
                    {
                        if (!_isProjectNameValid)
                        {
                            ResetErrorBush(ref _projectNameForeground, ref _projectNameBorderBrush);
                            _isProjectNameValid = true;
                            _eventAggregator.GetEvent<ProjectNameValidityChangeEvent>().Publish(true);
                        }
                    }
                    else if (_isProjectNameValid)
                    {
                        SetErrorBrush(ref _projectNameForeground, ref _projectNameBorderBrush);
                        _isProjectNameValid = false;
                        _eventAggregator.GetEvent<ProjectNameValidityChangeEvent>().Publish(false);
                    }
                }
            }

            private string _projectNameValue;

            #endregion

            #region Button Enable

            public bool ApplyIsEnabled
            {
                get
                {
                    return _applyIsEnabled;
                }
                set
                {
                    SetProperty(ref _applyIsEnabled, value);
                }
            }

            private bool _applyIsEnabled;

            public bool ResetIsEnabled
            {
                get
                {
                    return _resetIsEnabled;
                }
                set
                {
                    SetProperty(ref _resetIsEnabled, value);
                }
            }

            private bool _resetIsEnabled = true;

            public bool IsDisconnectButtonEnabled
            {
                get
                {
                    return _isDisconnectButtonEnabled;
                }
                set
                {
                    SetProperty(ref _isDisconnectButtonEnabled, value);
                }
            }

            private bool _isDisconnectButtonEnabled;

            #endregion
        #endregion//Setters

        private void RawDataPopUpView()
        {
            // With unsaved project changes, the user chooses first. Cancel or "save and apply
            // later" aborts, "save and apply now" aborts if the save is cancelled, and "connect
            // anyway" continues. Every path that continues closes the project.
            if (!_isNewProjectSaved)
            {
                // Displaying a confirm popup
                var result = MessageWindowViewModel.MsgShow
                    (Resources.POPUP_CURRENT_CONFIG_OVERWRITTEN, MessagePopupButtonTypes.ThreeButtons, MessagePopupTypes.Question,
                        Resources.GENERAL_CONNECT_ANYWAY, null, Resources.GENERAL_SAVE_APPLY_LATER);

                if (result == MessagePopupResultTypes.Cancel || result == MessagePopupResultTypes.SaveAndApplyLater)
                {
                    return;
                }
                else if (result == MessagePopupResultTypes.SaveAndApplyNow)
                {
                    // save project settings
                    if (!SaveCurrentProject())
                    {
                        return;
                    }
                }
                // Closing the opened project before connecting to other device
                _eventAggregator.GetEvent<MenuActionsEvent>().Publish(new MenuAction() { Action = MenuActionsEnum.Close });
            }
            if (_newOrOpenedProject)
            {
                _openFromWizard = false;
            }
            else
            {
                _openFromWizard = true;
            }

            // The current link is dropped before the connect dialog opens. The buttons are
            // refreshed only if the dialog left a connection open.
            if (_sensorWrapper?.Communication != null && _sensorWrapper.Communication.IsConnected())
            {
                _sensorWrapper.Communication.Disconnect();
            }
            DialogService.OpenDialog(new RawdataViewModel(_eventAggregator, _regionManager, "CONNECT", true));
            if (_sensorWrapper?.Communication != null && _sensorWrapper.Communication.IsConnected())
            {
                ResetProjectButtons();
            }
        }

        private void DisconnectDevice()
        {
            // Disconnected is always published, even when no link was open, so listeners reset
            // their state.
            if (_sensorWrapper?.Communication != null && _sensorWrapper.Communication.IsConnected())
            {
                _sensorWrapper.Communication.Disconnect();
            }
            ResetProjectButtons();

            ConnectionInformation conninfo = new ConnectionInformation();
            conninfo.ProductType = ProjectModel.RawData;
            conninfo.Status = ConnectionStatus.Disconnected;
            _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(conninfo);
        }

        /// <summary>
        /// The keys are localized labels, and the values are formatted the way they appear on
        /// screen. Angles become degrees, for example 13760 becomes "137.6". Each key is added
        /// once, so labels must stay distinct.
        /// </summary>
        private Dictionary<string, string> CreateDictionarySettings(ScreenValues screenValue)
        {
            Dictionary<string, string> dictionarySettings = new Dictionary<string, string>();

            // Get Rawdata screen values
            dictionarySettings.Add(Resources.RAWDATA_CONFIG_DATA_DEVICE_NAME, screenValue.SensorName);
            
            if (screenValue.PacketType == ScanPacketType.DataPacketDistance)
            {
                dictionarySettings.Add(Resources.RAWDATA_CONFIG_DATA_PACKET_TYPE, Resources.RAWDATA_CONFIG_DISTANCE);
            }
            else
            {
                dictionarySettings.Add(Resources.RAWDATA_CONFIG_DATA_PACKET_TYPE, Resources.RAWDATA_CONFIG_DISTANCE_AMPLITUDE);
            }

            dictionarySettings.Add(Resources.RAWDATA_CONFIG_SKIP_SCAN, screenValue.SkipScan.ToString());
            dictionarySettings.Add(Resources.RAWDATA_CONFIG_SCANNING_ANGLE_RANGE + " " + Resources.RAWDATA_CONFIG_BOUNDARY_1, (screenValue.AngleRange.Start / 100.0).ToString());
            dictionarySettings.Add(Resources.RAWDATA_CONFIG_SCANNING_ANGLE_RANGE + " " + Resources.RAWDATA_CONFIG_BOUNDARY_2, (screenValue.AngleRange.Stop / 100.0).ToString());

            if (screenValue.DataOutputDirection == ScanningDirection.ClockWise)
            {
                dictionarySettings.Add(Resources.RAWDATA_CONFIG_DATA_OUTPUT_DIRECTION, Resources.RAWDATA_CONFIG_CLOCKWISE);
            }
            else
            {
                dictionarySettings.Add(Resources.RAWDATA_CONFIG_DATA_OUTPUT_DIRECTION, Resources.RAWDATA_CONFIG_COUNTER_CLOCKWISE);
            }

            if (screenValue.ResolutionAndFrequency == AngularResolution.x013)
            {
                dictionarySettings.Add(Resources.RAWDATA_CONFIG_SCANNING_FREQUENCY, ScanFrequencys.x013.GetDescription());
            }
            else
            {
                dictionarySettings.Add(Resources.RAWDATA_CONFIG_SCANNING_FREQUENCY, ScanFrequencys.x025.GetDescription());
            }

            dictionarySettings.Add(Resources.RAWDATA_CONFIG_DATA_FILTER, screenValue.DataFilter.ToString().ToUpper());
            dictionarySettings.Add(Resources.RAWDATA_CONFIG_CONTAMINATION_TREASHOLD + " " + Resources.RAWDATA_CONFIG_WARNING, screenValue.ContaminationThreshold.Warning.ToString());
            dictionarySettings.Add(Resources.RAWDATA_CONFIG_CONTAMINATION_TREASHOLD + " " + Resources.RAWDATA_CONFIG_ERROR, screenValue.ContaminationThreshold.Error.ToString());

            if (screenValue.Leds.StatusLed)
            {
                dictionarySettings.Add(Resources.RAWDATA_CONFIG_LED + " " + Resources.RAWDATA_CONFIG_STATUS, Resources.GENERAL_ON.ToUpper());
            }
            else
            {
                dictionarySettings.Add(Resources.RAWDATA_CONFIG_LED + " " + Resources.RAWDATA_CONFIG_STATUS, Resources.GENERAL_OFF.ToUpper());
            }
            if (screenValue.Leds.LogoLed)
            {
                dictionarySettings.Add(Resources.RAWDATA_CONFIG_LED + " " + Resources.RAWDATA_CONFIG_LOGO, Resources.GENERAL_ON.ToUpper());
            }
            else
            {
                dictionarySettings.Add(Resources.RAWDATA_CONFIG_LED + " " + Resources.RAWDATA_CONFIG_LOGO, Resources.GENERAL_OFF.ToUpper());
            }

            dictionarySettings.Add(Resources.RAWDATA_CONFIG_MDI_OUTPUT_PROTOCOL, screenValue.Protocol.ToString().ToUpper());

            return dictionarySettings;

        }


        [HandleProcessCorruptedStateExceptions]
        private async void Apply()
        {
            Dictionary<string, string> appliedScreenValue = CreateDictionarySettings(AppliedData);
            Dictionary<string, string> actualScreenValue = CreateDictionarySettings(ActualData);

            // Realtime and LED status polling are paused for the apply and resumed when the user
            // cancels it, or in ApplySettings when it ends.
            _eventAggregator.GetEvent<RealtimeStatusChangeEvent>().Publish(TaskStatusEnum.Paused);
            _eventAggregator.GetEvent<LEDStatusTaskChangeEvent>().Publish(TaskStatusEnum.Paused);
            string result = string.Empty;

            // When the registry setting asks for confirmation, the applied and edited values are
            // shown side by side, and only an Ok answer writes them. With the setting off, the
            // values are written straight away.
            var CheckPositionOnApply = StarfleetRegistry.GetSettingsConfirm();
            if (CheckPositionOnApply)
            {
                result = ChangeSettingsValidationPopup.ViewModels.ChangeSettingsValidationPopupViewModel.ShowMsg(appliedScreenValue, actualScreenValue, _eventAggregator);
            }
            if (!CheckPositionOnApply || result == MessagePopupResultTypes.Ok.ToString())
            {
                ApplySettings();
            }
            else
            {
                _eventAggregator.GetEvent<RealtimeStatusChangeEvent>().Publish(TaskStatusEnum.Running);
                _eventAggregator.GetEvent<LEDStatusTaskChangeEvent>().Publish(TaskStatusEnum.Running);
            }
        }

        private void ApplySettings()
        {
            // The spinner is opened on the calling thread. Every branch of the task closes it
            // before showing a message box.
            LoadingSpinnerViewModel.OpenSpinnerView();
            Task.Run(() =>
            {
                try
                {
                    // We need the MDI off to set some values
                    _sensorWrapper.StopMdi();

                    // The result starts as true so the first setter runs. After that, each setter
                    // runs only while every earlier write succeeded. The first failure skips all
                    // later writes and goes to the rollback branch.
                    WConfigurationResult wConfigurationResult = new WConfigurationResult();
                    wConfigurationResult.Result = true;

                    // The settings that were on screen before this apply are pushed to the apply
                    // history, which the GoToPreviousSettings event replays. PreviousData keeps
                    // the last good values until all writes succeed, so a failed write rolls back to those.
                    ScreenValues applyHistoryItem = new ScreenValues();
                    applyHistoryItem.CopyFrom(PreviousData);
                    ApplyValuesHistory.AddToHistory(applyHistoryItem);

                    // Each block writes only a field that differs from what the device last
                    // reported, so an unchanged field costs no device round trip.
                    if (AppliedData.SensorName != ActualData.SensorName && wConfigurationResult.Result)
                    {
                        wConfigurationResult = _sensorWrapper.SetDeviceName(ActualData.SensorName);
                        if (wConfigurationResult.Result)
                        {
                            AppliedData.SensorName = ActualData.SensorName;
                            var connectionHistoryHelper = new ConnectionsHistoryHelper<ConnectionHistoryWrapper>(_confingHelper.GetApplicationTempDir());
                            // Renaming the device also renames its entry in the connection history,
                            // matched by the identifier read at connect time.
                            var currentItem = connectionHistoryHelper.GetItemByIdentifier(new ConnectionHistoryWrapper { SensorIdentifier = (int)_sensorIdentifier });
			                if (currentItem != null)
			                {
                                currentItem.SensorName = ActualData.SensorName;  
			                    connectionHistoryHelper.UpdateHistoryItem(currentItem);
			                }
                        }
                    }
                    if (AppliedData.PacketType != ActualData.PacketType && wConfigurationResult.Result)
                    {
                        wConfigurationResult = _sensorWrapper.SetDataPacketType(ActualData.PacketType);
                        if (wConfigurationResult.Result)
                        {
                            AppliedData.PacketType = ActualData.PacketType;
                        }
                    }
                    if (AppliedData.SkipScan != ActualData.SkipScan && wConfigurationResult.Result)
                    {
                        wConfigurationResult = _sensorWrapper.SetSkipScan((int)ActualData.SkipScan);
                        if (wConfigurationResult.Result)
                        {
                            AppliedData.SkipScan = ActualData.SkipScan;
                        }
                    }
                    // These comparisons use != on reference-type values. The copies below create
                    // new instances, so AppliedData never shares an object with ActualData.
                    if (AppliedData.AngleRange != ActualData.AngleRange && wConfigurationResult.Result)
                    {
                        wConfigurationResult = _sensorWrapper.SetAngleRange(ActualData.AngleRange);
                        if (wConfigurationResult.Result)
                        {
                            AppliedData.AngleRange = new WAngleRange(ActualData.AngleRange);
                        }
                    }
                    if (AppliedData.DataOutputDirection != ActualData.DataOutputDirection && wConfigurationResult.Result)
                    {
                        wConfigurationResult = _sensorWrapper.SetScanningDirection(ActualData.DataOutputDirection);
                        if (wConfigurationResult.Result)
                        {
                            AppliedData.DataOutputDirection = ActualData.DataOutputDirection;
                        }
                    }
                    if (AppliedData.ResolutionAndFrequency != ActualData.ResolutionAndFrequency && wConfigurationResult.Result)
                    {
                        wConfigurationResult = _sensorWrapper.SetAngularResolution(ActualData.ResolutionAndFrequency);
                        if (wConfigurationResult.Result)
                        {
                            AppliedData.ResolutionAndFrequency = ActualData.ResolutionAndFrequency;
                        }
                        // After the resolution/frequency changes, skip scan is forced to 0 on
                        // screen, in the applied values and in the actual values, and the user is
                        // told so. The new skip scan is not written to the device here.
                        if (SkipScanRangeValue != 0)
                        {
                            SkipScanRangeValue = 0;
                            AppliedData.SkipScan = 0;
                            ActualData.SkipScan = 0;
                            MessageWindowViewModel.MsgShow(Resources.POPUP_SKIP_SCAN_0, MessagePopupButtonTypes.Ok, MessagePopupTypes.Information);
                        }
                    }
                    if (AppliedData.DataFilter != ActualData.DataFilter && wConfigurationResult.Result)
                    {
                        wConfigurationResult = _sensorWrapper.SetFilterStatus(ActualData.DataFilter);
                        if (wConfigurationResult.Result)
                        {
                            AppliedData.DataFilter = ActualData.DataFilter;
                        }
                    }
                    if (AppliedData.ContaminationThreshold != ActualData.ContaminationThreshold && wConfigurationResult.Result)
                    {
                        wConfigurationResult = _sensorWrapper.SetContaminationThreshold(ActualData.ContaminationThreshold);
                        if (wConfigurationResult.Result)
                        {
                            AppliedData.ContaminationThreshold = new WContaminationThreshold(ActualData.ContaminationThreshold);
                        }
                    }
                    if (AppliedData.Leds != ActualData.Leds && wConfigurationResult.Result)
                    {
                        wConfigurationResult = _sensorWrapper.SetSensorLeds(ActualData.Leds);
                        if (wConfigurationResult.Result)
                        {
                            AppliedData.Leds = new WSensorLeds(ActualData.Leds);
                        }
                    }
                    if (AppliedData.Protocol != ActualData.Protocol && wConfigurationResult.Result)
                    {
                        wConfigurationResult = _sensorWrapper.SetRawDataExchangeMode(ActualData.Protocol);
                        if (wConfigurationResult.Result)
                        {
                            AppliedData.Protocol = ActualData.Protocol;
                        }
                        // The channel type the status handler watches follows the output protocol,
                        // so channel availability is tracked on the new transport.
                        if(AppliedData.Protocol == Protocol.TCPIP)
                        {
                            GallaVik.GlobalVariables.ImperialGlobalVar.ChannelType = ChannelTypeEnum.Tcp;
                        }
                        else
                        {
                            GallaVik.GlobalVariables.ImperialGlobalVar.ChannelType = ChannelTypeEnum.Udp;
                        }
                    }

                    // On success everything on screen counts as applied. Undo history is cleared
                    // because older entries can no longer be told apart from the device state;
                    // the applied values are its starting entry.
                    if (wConfigurationResult.Result)
                    {
                        AppliedData.CopyFrom(ActualData);
                        PreviousData.CopyFrom(ActualData);
                        checkConfigChangedData();

                        LoadingSpinnerViewModel.CloseSpinnerView();
                        MessageWindowViewModel.MsgShow(Resources.POPUP_VALUES_APPLIED, MessagePopupButtonTypes.Ok, MessagePopupTypes.Information);

                        RestartHistoryFromScreen();
                        _eventAggregator.GetEvent<PacketTypeIsDistanceAndIntensityEvent>().Publish(SelectedDataPacketSize.PresenterKey == ScanPacketType.DataPacketIntensityAmplitude);
                    }
                    else
                    {
                        // On failure the screen and ActualData go back to PreviousData. That is
                        // the last set of values that applied successfully.
                        LoadPreviousSettingData();
                        checkConfigChangedData();
                        LoadingSpinnerViewModel.CloseSpinnerView();
                        // Alert error applying configuration
                        MessageWindowViewModel.MsgShow(Resources.POPUP_VALUES_FAILED_APPLIED, MessagePopupButtonTypes.Ok, MessagePopupTypes.Warning);
                    }

                    // We need the MDI back on
                    _sensorWrapper.SendMdi();
                    _eventAggregator.GetEvent<RealtimeStatusChangeEvent>().Publish(TaskStatusEnum.Running);
                    _eventAggregator.GetEvent<LEDStatusTaskChangeEvent>().Publish(TaskStatusEnum.Running);
                }
                catch (WCommunicationException commEx)
                {
                    LoadingSpinnerViewModel.CloseSpinnerView();
                    MessageWindowViewModel.Result = MessageWindowViewModel.MsgShow(commEx.TranslateCode, commEx.Message ?? "", MessagePopupButtonTypes.Ok, MessagePopupTypes.Warning);
                    _sensorWrapper.SendMdi();
                    _eventAggregator.GetEvent<RealtimeStatusChangeEvent>().Publish(TaskStatusEnum.Running);
                    _eventAggregator.GetEvent<LEDStatusTaskChangeEvent>().Publish(TaskStatusEnum.Running);
                }
            });
        }

        [HandleProcessCorruptedStateExceptions]
        private void Reset()
        {
            // The three-button popup maps Ok to "previous settings" and SaveAndApplyNow to
            // "factory settings". Each choice asks for a second confirmation.
            var result = MessageWindowViewModel.MsgShow(Resources.POPUP_RESET_DEVICE, MessagePopupButtonTypes.ThreeButtons, MessagePopupTypes.Question, Resources.GENERAL_PREVIOUS_SETTINGS, null, Resources.GENERAL_FACTORY_SETTINGS);
            if (result == MessagePopupResultTypes.Ok)
            {
                MessageWindowViewModel.Result  =  MessageWindowViewModel.MsgShow(Resources.POPUP_RESET_PREVIOUS_SETTINGS, MessagePopupButtonTypes.OkCancel, MessagePopupTypes.Question);
                if (MessageWindowViewModel.Result == MessagePopupResultTypes.Ok)
                {
                    LoadPreviousSettingData();
                }
            }
            else if (result == MessagePopupResultTypes.SaveAndApplyNow)
            {
                MessageWindowViewModel.Result = MessageWindowViewModel.MsgShow(Resources.POPUP_RESET_FACTORY_SETTINGS, MessagePopupButtonTypes.OkCancel, MessagePopupTypes.Question);
                if (MessageWindowViewModel.Result == MessagePopupResultTypes.Ok)
                {
                    FactoryReset();
                }
            }
        }

        private void FactoryReset()
        {
            // Test new Ip, applicable only over ethernet connection
            bool isCommunicationChanged = false; 
            if (_sensorWrapper.Communication is WEthernetCommunication)
            {
                WNetworkInformation presetNetworkInformation = _sensorWrapper.GetNetworkInformation();
                if(presetNetworkInformation.IpAddress != "192.168.1.2" || presetNetworkInformation.IpPort != 3050)
                {
                    isCommunicationChanged = true;
                    MessageWindowViewModel.Result = MessageWindowViewModel.MsgShow(Resources.NETWORK_SETTINGS_SAVE_CONFIRMATION_MESSAGE, MessagePopupButtonTypes.OkCancel, MessagePopupTypes.Question);
                    if (MessageWindowViewModel.Result != MessagePopupResultTypes.Ok)
                    {
                        return;
                    }
                }
            }

            // Stop MDI
            _eventAggregator.GetEvent<FactorySettingStopMdiEvent>().Publish();
            LoadingSpinnerViewModel.OpenSpinnerView();
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    _sensorWrapper.ResetDevice();
                    LoadingSpinnerViewModel.CloseSpinnerView();
                    // Reading the device back sets bound properties, so it is marshalled to the UI
                    // thread, while the reset itself runs on the pool thread.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        LoadDeviceAppliedData();
                    }));
                    // Reset MDI
                    _eventAggregator.GetEvent<FactorySettingStartMdiEvent>().Publish();
                    MessageWindowViewModel.MsgShow(Resources.POPUP_FACTORY_RESET_SUCCESS_MESSAGE, MessagePopupButtonTypes.Ok, MessagePopupTypes.Information);
                }
                catch (Exception)
                {
                    // If the reset fails after the network settings were found to differ, this
                    // waits 5 s on a separate task, reports the device as disconnected, and asks
                    // for a reconnect at the fixed address and port checked above. Otherwise it
                    // only reports the disconnect.
                    if (isCommunicationChanged)
                    {
                        System.Threading.Tasks.Task.Run(() =>
                        {
                            System.Threading.Thread.Sleep(5000);
                            ConnectionInformation conninfo = new ConnectionInformation();
                            conninfo.Status = ConnectionStatus.Disconnected;
                            _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(conninfo);
                            _eventAggregator.GetEvent<ConnectSensorEvent>().Publish(new ConnectionInformation
                            {
                                ConnectionType = ProjectConnectionType.TcpIp,
                                EthernetConnectionInfo = new EthernetConnectionInfo
                                {
                                    Ip = "192.168.1.2",
                                    Port = 3050
                                }
                            });
                            LoadingSpinnerViewModel.CloseSpinnerView();
                        });
                    }
                    else
                    {
                        LoadingSpinnerViewModel.CloseSpinnerView();
                        ConnectionInformation conninfo = new ConnectionInformation();
                        conninfo.Status = ConnectionStatus.Disconnected;
                        _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(conninfo);
                    }
                }
            });
        }

        private void Help()
        {
            DialogService.OpenDialog(new PDFViewerPopupViewModel(Resources.MENU_PARAMETER_GUIDE, "parameter-guide"));
        }

        private bool CheckProjectNameValidity(string value)
        {
            // Project names are 1–200 characters: ASCII letters, digits, _ . - and space, plus
            // kana, CJK ideographs and Hangul syllables.
            Regex match = new Regex("^[0-9a-zA-Z_\\.\\-\\ \\p{IsHiragana}\\p{IsKatakana}\\p{IsCJKUnifiedIdeographs}\\p{IsHangulSyllables}]{1,200}$");
            return match.IsMatch(value);
        }

        private bool CheckDeviceNameValidity(string name)
        {
            // Device names are 1–20 characters from the same set, but without spaces.
            Regex match = new Regex("^[0-9a-zA-Z_\\.\\-\\p{IsHiragana}\\p{IsKatakana}\\p{IsCJKUnifiedIdeographs}\\p{IsHangulSyllables}]{1,20}$");
            return match.IsMatch(name);
        }

        private void FullScreen()
        {
            _eventAggregator.GetEvent<FullScreenEvent>().Publish(true);
        }

        #endregion
    }
}
