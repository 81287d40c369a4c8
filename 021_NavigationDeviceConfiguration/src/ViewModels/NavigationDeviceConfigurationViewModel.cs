using GallaVik.Configuration;
using GallaVik.Connection;
using GallaVik.Enum;
using GallaVik.Extensions;
using GallaVik.GlobalVariables;
using GallaVik.Project;
using GallaVik.Recorder;
using GallaVik.Settings;
using GallaVik.Singletons;
using GallaVik.Wizard;
using PelroVo;
using CustomInteractiveMessageBoxPopup.ViewModels;
using LoadingSpinner.ViewModels;
using NewProductSelection.ViewModels;
using NewProductSelection.ViewModels.Navigation;
using NavigationDeviceConfiguration.Data;
using PDFViewerPopup.ViewModels;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using TaltaNia;
using WCommunication;
using WEnumerations;
using WToolboxException;
using LoadingSpinner;
using GallaVik.RegistryHelper;
using DialogWindow.Dialogs.DialogService;
using System.Text.RegularExpressions;
using ChangeSettingsValidationPopup.ViewModels;
using Menu = GallaVik.Menu;

namespace NavigationDeviceConfiguration.ViewModels
{
	public class NavigationDeviceConfigurationViewModel : BindableBase
	{
		#region fields

		/// <summary>
		/// At most 50 undo snapshots and 10 applied-settings snapshots are kept.
		/// </summary>
		private const int MAX_HISTORY = 50;
		private const int MAX_APPLY_HISTORY = 10;
		private IEventAggregator _eventAggregator;
		private IRegionManager _regionManager;
		private bool _newOrOpenedProject;
		private bool _openFromWizard = true;
		private bool _isReconnecting;
		private bool LoadingData = true;
		private ProductConnectionTypeEnum _productConnectionType = ProductConnectionTypeEnum.Connection;
		private WNavigationSensor _sensorWrapper;
		private Dictionary<string, bool> _errorDictionary = new Dictionary<string, bool>();
		private ProjectModel _currentProjectModel = ProjectModel.NAV350;
		private bool _isNewProjectSaved = true;
		private int number;
		private double DoubleNumber;
		private int IntegerNumber;
		private bool isRecording = false;
		private ConnectionStatusEnum _oldStatus = ConnectionStatusEnum.INITIAL;
		/// <summary>
		/// Ten slots, one per status channel index, all starting as NA, so the first real report
		/// publishes.
		/// </summary>
		private List<DataAvailabilityEnum> _channelStateChanged = Enumerable.Repeat(DataAvailabilityEnum.NA, 10).ToList();
		private uint _sensorIdentifier;
		private bool _firstUndo = true;
		private ConfigurationHelper _confingHelper;

		#endregion

		#region properties
		public ScreenValues AppliedData { get; set; }
		public ScreenValues ActualData { get; set; }
		public ScreenValues PreviousData { get; set; }
		public HistoryHelper<ScreenValues> ScreenValuesHistory { get; set; } = new HistoryHelper<ScreenValues>(MAX_HISTORY);
		public HistoryHelper<ScreenValues> ApplyValuesHistory { get; set; } = new HistoryHelper<ScreenValues>(MAX_APPLY_HISTORY);
		private Visibility _helpButtonVisibility;
		public Visibility HelpButtonVisibility
		{
			get { return _helpButtonVisibility; }
			set { SetProperty(ref _helpButtonVisibility, value); }
		}

		private string _connectionStatusText;
		public string ConnectionStatusText
		{
			get { return _connectionStatusText; }
			set { SetProperty(ref _connectionStatusText, value); }
		}

		private string _navigationTypeName;
		public string NavigationTypeName
		{
			get
			{
				return _navigationTypeName;
			}
			set
			{
				SetProperty(ref _navigationTypeName, value);
			}
		}

		#endregion

		#region delegate commands

		public DelegateCommand<string> WarningErrorRangeCommand { get; set; }
		public DelegateCommand<string> SpotsRangeCommand { get; set; }
		public DelegateCommand<string> ContaminationRangeCommand { get; set; }
		public DelegateCommand<string> MedianNeighboringSpotsCommand { get; set; }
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

		#region subscribeTokens

		private SubscriptionToken _networkSettingsChangeEventToken;
		private SubscriptionToken _goToPreviousSettingsEventToken;
		private SubscriptionToken _menuActionsEventToken;
		private SubscriptionToken _dataRecorderEventToken;
		private SubscriptionToken _disconnectEventToken;
		private SubscriptionToken _connectEventToken;
		private SubscriptionToken _sendLogoToDeviceToken;
		private SubscriptionToken _connectionStatusChangeEventToken;

		#endregion

		#region ui properties

		private Visibility _navigationDeviceConfigVisibility;

		private bool _isConnectOtherDeviceEnabled;

		private Visibility _IPAddressFooterVisibility;
		private Visibility _PortNumberFooterVisibility;
		private Visibility _connectDeviceButtonVisibility;
		private Visibility _disconnectDeviceButtonVisibility;
		public SolidColorBrush _connectivityColor;
		private string _connectedIP;
		private string _connectedPort;

		private string _deviceName;
		private Brush _deviceNameForeground;
		private Brush _deviceNameBorderBrush;
		private Brush _numSBorderBrush;
		private Brush _numSForeground;
		private Brush _numHForeground;
		private Brush _numHBorderBrush;
		private ComboPresenter<ScanPacketType> _selectedDataPacketSize;
		private uint _skipScanRangeValue;
		private Brush _skipScanForeground;
		private Brush _skipScanBorderBrush;
		private double _angleRangeBoundaryOneDynMaximum;
		private double _angleRangeBoundaryTwoDynMinimum;
		private string _firstScanRangeValue;
		private Brush _lastScanBorderBrush;
		private Brush _firstScanBorderBrush;
		private Brush _contaminationWaringBorderBrush;
		private Brush _contaminationErrorBorderBrush;
		private Brush _firstScanAngleForeground;
		private string _lastScanRangeValue;
		private Brush _lastScanForeground;
		private Brush _contaminationWarningForeground;
		private Brush _contaminationErrorForeground;
		private int _contaminationWarningValue;
		private int _contaminationErrorValue;
		private ComboPresenter<Protocol> _selectedMDIOutputProtocol;
		private ComboPresenter<ScanningDirection> _selectedScanningDirection;
		public List<ComboPresenter<AngularResolution>> _scanningFrequency;
		private ComboPresenter<AngularResolution> _selectedScanningFrequency;
		public List<ComboPresenter<int>> _dataFilterType = InitializeDataFilterType();
		private ComboPresenter<int> _selectedDataFilterType;
		private uint _numH;
		private uint _numS;
		private int _warningBoundaryDynMaximum;
		private int _medianBoundaryDynMaximum;
		private int _errorBoundaryDynMinimum;
		private int _warningRangeValue;
		private Brush _warningForeground;
		private Brush _warningRangeBorderBrush;
		private int _errorRangeValue;
		private Brush _errorForeground;
		private Brush _errorRangeBorderBrush;
		public Boundary<int> SkipScanBoundaries { get; set; }
		public Boundary<double> AngleRangeBoundaryOne { get; set; }
		public Boundary<double> AngleRangeBoundaryTwo { get; set; }
		public Boundary<int> WarningBoundary { get; set; }
		public Boundary<int> NeighboringSpots { get; set; }
		public Boundary<int> HistoricalSpots { get; set; }
		public Boundary<int> ErrorBoundary { get; set; }
		public Boundary<int> ContaminationWarning { get; set; }
		public Boundary<int> ContaminationError { get; set; }

		private bool _lEDStatusIsChecked;
		private bool _logoLEDStatusIsChecked;

		private Brush _projectNameForeground;
		private Brush _projectNameBorderBrush;
		private bool _isProjectNameValid;
		private string _projectNameValue;

		private bool _applyIsEnabled;
		private bool _isDisconnectButtonEnabled;

		private List<ComboPresenter<ScanPacketType>> _dataPacketSize = InitializeDataPacketSize();
		private List<ComboPresenter<Protocol>> _MDIOutputProtocolData = InitializeMDIOutputProtocol();
		private List<ComboPresenter<ScanningDirection>> _scanningDirection = InitializeScanningDirection();
		private bool _resetIsEnabled = true;

		private System.Windows.Threading.Dispatcher AppDispatcher
		{
			// Falls back to the current thread's dispatcher when no WPF application exists.
			get { return Application.Current?.Dispatcher ?? System.Windows.Threading.Dispatcher.CurrentDispatcher; }
		}

        #endregion

        #region constructor

        public NavigationDeviceConfigurationViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, ConfigurationHelper pConfigHelper)
        {
            _eventAggregator = eventAggregator;
            _regionManager = regionManager;
            _confingHelper = pConfigHelper;
            _sensorWrapper = NavigationSingleton.Instance.Sensor;

            SkipScanBoundaries = new Boundary<int>
            {
                Minimum = 0,
                Maximum = 1376
            };
            AngleRangeBoundaryOne = new Boundary<double>
            {
                Minimum = -137.6,
                Maximum = 137.6
            };
            AngleRangeBoundaryTwo = new Boundary<double>
            {
                Minimum = -137.6,
                Maximum = 137.6
            };
            WarningBoundary = new Boundary<int>
            {
                Minimum = 0,
                Maximum = 100
            };
            NeighboringSpots = new Boundary<int>
            {
                Minimum = 0,
                Maximum = 7
            };
            HistoricalSpots = new Boundary<int>
            {
                Minimum = 0,
                Maximum = 7
            };
            ContaminationWarning = new Boundary<int>
            {
                Minimum = 0,
                Maximum = 100
            };
            ContaminationError = new Boundary<int>
            {
                Minimum = 0,
                Maximum = 100
            };
            ErrorBoundary = new Boundary<int>
            {
                Minimum = 0,
                Maximum = 100
            };

            AppliedData = new ScreenValues();
            ActualData = new ScreenValues();
            PreviousData = new ScreenValues();
            TempData = new ScreenValues();

            InitializeUI();

            // Events from non-navigation sensor types drop this view's menu and device
            // subscriptions.
            _eventAggregator.GetEvent<SensorTypeChangeEvent>().Subscribe(delegate (ProjectModel sensorType)
            {
                if (sensorType == ProjectModel.NAV350 || sensorType == ProjectModel.ROD300 || sensorType == ProjectModel.ROD500)
                {
                    _currentProjectModel = sensorType;
                    NavigationDeviceConfVisibility();
                }
                else
                {
                    UnsubscribeCommonEvents();
                }
            });

            _eventAggregator.GetEvent<ConnectSensorEvent>().Subscribe(delegate (ConnectionInformation x)
            {
                // Project-model changes happen on the UI thread. Connecting runs on the calling
                // thread. If that connect fails, the previous model is restored.
                if (CheckNavigationSensor(x.ProductType))
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        NavigationTypeName = LanguageSupport.Properties.Resources.GENERAL_TYPE_NAVIGATION;

                        if (x.ProductType != _currentProjectModel && _newOrOpenedProject)
                        {
                            _eventAggregator.GetEvent<MenuActionsEvent>().Publish(new Menu.MenuAction() { Action = MenuActionsEnum.CLOSE });
                        }
                    });

                    var previousProjectModel = _currentProjectModel;
                    _currentProjectModel = x.ProductType;

                    ConnectedIPAddressPortData(x);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ResetProjectButtons();
                        if (!_sensorWrapper.Communication.IsConnected())
                        {
                            _currentProjectModel = previousProjectModel;
                        }
                    });
                }
            });

            _eventAggregator.GetEvent<ProductConnectionEvent>().Subscribe(delegate (ProductConnectionTypeEnum productConnectionType) { _productConnectionType = productConnectionType; });

            _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Subscribe(delegate (ConnectionInformation status)
            {
                if (CheckNavigationSensor(status.ProductType))
                {
                    switch (status.Status)
                    {
                        case ConnectionStatus.CONNECTED:
                            {
                                ResetFooter();
                                break;
                            }
                        case ConnectionStatus.DISCONNECTED:
                            {
                                ResetProjectButtons();
                                ResetFooter();
                                break;
                            }
                        default: break;
                    }
                }
            });

            _eventAggregator.GetEvent<ThemeChangedEvent>().Subscribe(() =>
            {
                ResetBrushColor(ref _deviceNameBorderBrush, ref _deviceNameForeground);
                ResetBrushColor(ref _firstScanBorderBrush, ref _firstScanAngleForeground);
                ResetBrushColor(ref _lastScanBorderBrush, ref _lastScanForeground);
                ResetBrushColor(ref _numSBorderBrush, ref _numSForeground);
                ResetBrushColor(ref _numHBorderBrush, ref _numHForeground);
                ResetBrushColor(ref _contaminationWaringBorderBrush, ref _contaminationWarningForeground);
                ResetBrushColor(ref _contaminationErrorBorderBrush, ref _contaminationErrorForeground);
                ResetBrushColor(ref _skipScanBorderBrush, ref _skipScanForeground);
                ResetBrushColor(ref _projectNameBorderBrush, ref _projectNameForeground);
            });
            WarningErrorRangeCommand = new DelegateCommand<string>(WarningErrorRange);
            SpotsRangeCommand = new DelegateCommand<string>(SpotsRange);
            ContaminationRangeCommand = new DelegateCommand<string>(ContaminationRange);
            MedianNeighboringSpotsCommand = new DelegateCommand<string>(MedianNeighboringSpotsRange);           
            SkipScanRangeCommand = new DelegateCommand<string>(SkipScanRange);
            ScanRangeCommand = new DelegateCommand<string>(ScanningAngleRange);
            HelpCommand = new DelegateCommand(Help);
            ResetCommand = new DelegateCommand(Reset);
            ApplyCommand = new DelegateCommand(Apply);
            ConnectOtherDeviceCommand = new DelegateCommand(NavigationPopUpView);
            DisconnectDeviceCommand = new DelegateCommand(DisconnectDevice);
            FullScreenCommand = new DelegateCommand(FullScreen);
        }

        #endregion

        #region private methods
        private void SaveLogoToDevice(string imagePath)
		{
			LoadingSpinnerViewModel.OpenSpinnerView();

			// The image is resized, converted to RGB565, split into segments and sent on a worker
			// thread. The one-second wait comes before the spinner closes; an error closes it too.
			Task.Run(() =>
			{
				try
				{
					using System.Drawing.Image original = System.Drawing.Image.FromFile(imagePath);
					using System.Drawing.Bitmap resized = ImageUtilities.ResizeAndConvertToRGB565(original);
					var bitmap = ImageUtilities.SegmentedBmpData(resized);
					_sensorWrapper.SetLogoImage(bitmap);
					System.Threading.Thread.Sleep(1000);
					LoadingSpinnerViewModel.CloseSpinnerView();
					_eventAggregator.GetEvent<SentLogoToDevice>().Publish();

				}
				catch (Exception ex)
				{
					LoadingSpinnerViewModel.CloseSpinnerView();
					MessageWindowViewModel.MsgShow(ex.Message, MessagePopupButtonTypes.OK, MessagePopupTypes.WARNING);
				}
			});
		}

		/// <summary>
		/// On the first undo the current unsaved state is copied to TempData. Redo past the newest
		/// history entry can then bring it back.
		/// </summary>
		private void Undo()
		{
			if (ScreenValuesHistory.IsAnyPrevious())
			{
				if (_firstUndo == true)
				{
					TempData.CopyFrom(ActualData);
					_firstUndo = false;
				}
				ScreenValues oldItem = ScreenValuesHistory.GetPrevious();
				LoadingData = true;
				LoadSettingsInScreen(oldItem);
				LoadingData = false;
				_eventAggregator.GetEvent<SettingsEvent>().Publish(new SettingsMenuFeedback() { CanDisplayUndo = ScreenValuesHistory.IsAnyPrevious(), CanDisplayRedo = true });
			}
		}

		private void Redo()
		{
			if (ScreenValuesHistory.IsAnyNext())
			{
				ScreenValues nextItem = ScreenValuesHistory.GetNext();
				LoadingData = true;
				LoadSettingsInScreen(nextItem);
				LoadingData = false;
				_eventAggregator.GetEvent<SettingsEvent>().Publish(new SettingsMenuFeedback() { CanDisplayUndo = true, CanDisplayRedo = true });
			}
			else
			{
				LoadingData = true;
				LoadSettingsInScreen(TempData);
				LoadingData = false;
				_firstUndo = true;
				_eventAggregator.GetEvent<SettingsEvent>().Publish(new SettingsMenuFeedback() { CanDisplayUndo = true, CanDisplayRedo = false });
			}
		}

		private ScreenValues TempData { get; set; }

		/// <summary>
		/// Starts a new undo history whose starting entry is a copy of the screen as it is now.
		/// </summary>
		private void RestartHistoryFromScreen()
		{
			ScreenValuesHistory.ClearHistory();
			ScreenValues startingValues = new ScreenValues();
			startingValues.CopyFrom(ActualData);
			ScreenValuesHistory.AddToHistory(startingValues);
			_eventAggregator.GetEvent<SettingsEvent>().Publish(new SettingsMenuFeedback() { CanDisplayUndo = false, CanDisplayRedo = false });
		}

		private void CloseProject()
		{
			if (_sensorWrapper.Communication != null && _sensorWrapper.Communication.IsConnected())
			{
				LoadDeviceAppliedData();
			}

			_newOrOpenedProject = false;
			_openFromWizard = false;
			_isNewProjectSaved = true;

			DisconnectDevice();
		}

		public void ResetProjectButtons()
		{
			if (_sensorWrapper.Communication != null && _sensorWrapper.Communication.IsConnected())
			{
				ConnectDeviceButtonVisibility = Visibility.Collapsed;
				DisconnectDeviceButtonVisibility = Visibility.Visible;
				IsDisconnectButtonEnabled = true;
				SetConnectivityColor(true);
				ResetIsEnabled = true;
				if (ScanningFrequency == null || !ScanningFrequency.Any())
				{
					ScanningFrequency = InitializeScanningFrequency(AppState.Instance.SelectedDevice.ProductType);
				}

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

		private void NavigationDeviceConfVisibility()
		{
			NavigationDeviceConfigVisibility = Visibility.Visible;
			InitCommonEvents();
			if (ScanningFrequency == null || !ScanningFrequency.Any())
			{
				ScanningFrequency = InitializeScanningFrequency(AppState.Instance.SelectedDevice.ProductType);
			}
		}

		/// <summary>
		/// Unsubscribing first keeps repeated sensor-type events from adding duplicate handlers.
		/// </summary>
		private void InitCommonEvents()
		{
			UnsubscribeCommonEvents();

			_networkSettingsChangeEventToken = _eventAggregator.GetEvent<NetworkSettingsChangeEvent>().Subscribe(
				delegate (ConnectionInformation settings)
				{
					UpdateConnectionFooter(settings);
				});

			_goToPreviousSettingsEventToken = _eventAggregator.GetEvent<GoToPreviousSettingsEvent>().Subscribe(
				delegate ()
				{
					if (ApplyValuesHistory.ItemCount > 0)
					{
						LoadingData = true;
						LoadSettingsInScreen(ApplyValuesHistory.GetPrevious());
						LoadingData = false;
					}
				});

			_menuActionsEventToken = _eventAggregator.GetEvent<MenuActionsEvent>().Subscribe(
				delegate (Menu.MenuAction item)
				{
					// LoadingData stays true for the whole menu action, so the property setters
					// fired by loading add nothing to undo history.
					LoadingData = true;
					if (item.Action != MenuActionsEnum.UNDO && item.Action != MenuActionsEnum.REDO)
					{
						// Any action other than undo or redo starts a new undo timeline, whose
						// starting entry LoadProject adds.
						ScreenValuesHistory.ClearHistory();
						LoadProject(item.Action, item.Value);
						_eventAggregator.GetEvent<SettingsEvent>().Publish(new SettingsMenuFeedback() { CanDisplayUndo = false, CanDisplayRedo = false });
					}
					switch (item.Action)
					{
						case MenuActionsEnum.NEW:
						case MenuActionsEnum.OPEN:
						case MenuActionsEnum.OPEN_AND_APPLY:
							{
								ResetProjectButtons();
								break;
							}
						case MenuActionsEnum.UNDO: Undo(); break;
						case MenuActionsEnum.REDO: Redo(); break;
						case MenuActionsEnum.CLOSE:
							{
								CloseProject();
								// The undo history starts again from the screen as Close leaves it.
								RestartHistoryFromScreen();
								break;
							}
						case MenuActionsEnum.FACTORY_RESET: FactoryReset(); break;

						default: break;
					}

					// Settings are loaded first by LoadProject, then sent to the device, so
					// OPEN_AND_APPLY applies the project just opened. A refused project, of another
					// model or family, leaves the current model apart from its own and sends nothing.
					if (item.Action == MenuActionsEnum.OPEN_AND_APPLY && _currentProjectModel == ProjectHelper.GetProjectModel(item.Value.ToString()))
					{
						ApplySettings();
					}

					LoadingData = false;
				});

			_dataRecorderEventToken = _eventAggregator.GetEvent<DataRecorderEvent>().Subscribe(
				delegate (RecorderInfo action)
				{
					if (action != null)
					{
						switch (action.ActualStatus)
						{
							case RecorderStatusEnum.ACTIVE:
								isRecording = true;
								IsDisconnectButtonEnabled = false;
								ResetIsEnabled = false;
								ApplyIsEnabled = false;
								break;

							case RecorderStatusEnum.NON_ACTIVE:
								isRecording = false;
								IsDisconnectButtonEnabled = true;
								ResetIsEnabled = true;
								checkConfigChangedData();
								break;
						}
					}
				});

			_disconnectEventToken = _eventAggregator.GetEvent<DisconnectEvent>().Subscribe(
				delegate ()
				{
					DisconnectDevice();
				});

			_connectEventToken = _eventAggregator.GetEvent<ConnectEvent>().Subscribe(
				delegate ()
				{
					NavigationPopUpView();
				});

			_connectionStatusChangeEventToken = _eventAggregator.GetEvent<ConnectionStatusChangeEvent>().Subscribe(
				delegate (ConnectionStatusEnum status)
				{
					switch (status)
					{
						case ConnectionStatusEnum.CONNECTED:
							{
								UpdateChannelAvailabilityUIStatus(true);
								break;
							}
						case ConnectionStatusEnum.DATAOUTPUT_OVERLOAD_ON:
							{
								UpdateChannelAvailabilityUIStatus(false);
								break;
							}
					}
				});

			_sendLogoToDeviceToken = _eventAggregator.GetEvent<SendLogoToDevice>().Subscribe(
				delegate (string imagePath)
				{
					SaveLogoToDevice(imagePath);
				});
		}

		private void UpdateChannelAvailabilityUIStatus(bool isAvailable)
		{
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

			if (_sendLogoToDeviceToken != null)
			{
				_eventAggregator.GetEvent<SendLogoToDevice>().Unsubscribe(_sendLogoToDeviceToken);
			}

			if (_connectionStatusChangeEventToken != null)
			{
				_eventAggregator.GetEvent<ConnectionStatusChangeEvent>().Unsubscribe(_connectionStatusChangeEventToken);
			}
		}

		public Visibility NavigationDeviceConfigVisibility
		{
			get
			{
				return _navigationDeviceConfigVisibility;
			}
			set
			{
				SetProperty(ref _navigationDeviceConfigVisibility, value);
			}
		}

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
			NavigationDeviceConfigVisibility = Visibility.Hidden;
			SetConnectivityColor(true);
			ConnectDeviceButtonVisibility = Visibility.Collapsed;
			DisconnectDeviceButtonVisibility = Visibility.Visible;
			ResetFooter();
		}

		private void ResetFooter()
		{
			TaltaNiaCommunication communication = _sensorWrapper.Communication;
			if (communication != null && communication.IsConnected())
			{
				ConnectionStatusText = LanguageSupport.Properties.Resources.RAWDATA_CONFIG_CONNECTED;
				if (communication.GetType() == typeof(WCommunication.WEthernetCommunication))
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
				ConnectionStatusText = LanguageSupport.Properties.Resources.RAWDATA_CONFIG_NO_CONNECTION;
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
			if (item.ConnectionType == ProjectConnectionType.ETHERNET)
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
		/// Builds an Ethernet or USB link, initializes the sensor and checks that its reported
		/// product matches the selected model. It then starts MDI and loads data. Any failure
		/// disconnects and publishes NO_CONNECTION.
		/// </summary>
		private void ConnectedIPAddressPortData(ConnectionInformation item)
		{
			try
			{
				TaltaNiaCommunication communication;
				bool isEthernet = false;

				if (item.ConnectionType == ProjectConnectionType.ETHERNET)
				{
					// An empty IP means no address was given. NONE is reported and no connection
					// is tried.
					if (item.EthernetConnectionInfo.Ip.Equals(""))
					{
						item.Status = ConnectionStatus.NONE;
						_eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(item);
						return;
					}

					communication = new WEthernetCommunication(new WEthernetSettings(item.EthernetConnectionInfo.Ip, item.EthernetConnectionInfo.Port, item.EthernetConnectionInfo.Port));

					isEthernet = true;
				}
				else
				{
					communication = new WUsbCommunication(new WUsbSettings(item.UsbConnectionInfo.VendorId, item.UsbConnectionInfo.ProductId, Convert.ToUInt32(129), Convert.ToUInt32(1)));
				}

				UpdateConnectionFooter(item);
				_sensorWrapper.Communication = communication;

				try
				{
					var status = _sensorWrapper.Initialize();
					if (status.Status != ConnectionStatusEnum.CONNECTED)
					{
						LoadingSpinnerViewModel.CloseSpinnerView();
						MessageWindowViewModel.MsgShow(LanguageSupport.Properties.Resources.ERROR_CONNECTION_IMPOSSIBLE, MessagePopupButtonTypes.OK, MessagePopupTypes.WARNING);
						item.Status = ConnectionStatus.NO_CONNECTION;
						_eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(item);
						return;
					}

					_scanningFrequency = InitializeScanningFrequency(_sensorWrapper.GetAvailableResolutions());
					var version = _sensorWrapper.GetVersion();
					ProductIdentification productIdentification = ProductIdentification.Unknown;

					switch (_currentProjectModel)
					{
						case ProjectModel.NAV350:
							{
								productIdentification = ProductIdentification.Nav350;
								if (isEthernet)
								{
									ImperialGlobalVar.LastNAVIp = item.EthernetConnectionInfo.Ip;
									ImperialGlobalVar.LastNAVPort = item.EthernetConnectionInfo.Port.ToString();
								}
								break;
							}
						case ProjectModel.ROD300:
							{
								productIdentification = ProductIdentification.Rod300;
								if (isEthernet)
								{
									ImperialGlobalVar.LastROD300Ip = item.EthernetConnectionInfo.Ip;
									ImperialGlobalVar.LastROD300Port = item.EthernetConnectionInfo.Port.ToString();
								}
								break;
							}
						case ProjectModel.ROD500:
							{
								productIdentification = ProductIdentification.Rod500;
								if (isEthernet)
								{
									ImperialGlobalVar.LastROD500Ip = item.EthernetConnectionInfo.Ip;
									ImperialGlobalVar.LastRod500Port = item.EthernetConnectionInfo.Port.ToString();
								}
								break;
							}
					}

					// If the device reports a different product than the selected model, the outer
					// handler is sent into its disconnect path.
					if (version.ProductTypeIdentification != productIdentification)
					{
						throw new Exception();
					}

					if (_sensorWrapper.GetRawDataExchangeMode() == Protocol.UDP)
					{
						ImperialGlobalVar.ChannelType = ChannelTypeEnum.UDP;
					}
					else
					{
						ImperialGlobalVar.ChannelType = ChannelTypeEnum.TCP;
					}
					_sensorWrapper.SendMdi();
					_sensorWrapper.Communication.CommunicationEvent += new CommunicationEventHandler(Communication_Event);
					_eventAggregator.GetEvent<MdiStatusChangedEvent>().Publish(MDIStatusEnum.STARTED);

					var menuEvent = new Dictionary<MenuActionsEnum, object>
					{
						{ MenuActionsEnum.PARAMETER, null }
					};

					LoadProject(menuEvent, null, item);

					ConnectionsHistoryHelper<ConnectionHistoryWrapper> history = new ConnectionsHistoryHelper<ConnectionHistoryWrapper>(_confingHelper.GetApplicationTempDir());
					string deviceName = _sensorWrapper.GetDeviceName();
					_sensorIdentifier = _sensorWrapper.GetVersion().CanNumber;

					// Connection history is keyed by the sensor CAN number. A known sensor only
					// has its last-connection date updated.
					var historyItem = history.HistoryList().Where(h => h.SensorIdentifier == _sensorIdentifier).FirstOrDefault();
					if (historyItem == null)
					{
						var historydItem = new ConnectionHistoryWrapper();
						historydItem.SensorIdentifier = (int)_sensorIdentifier;
						historydItem.SensorModel = _currentProjectModel;
						historydItem.SensorName = deviceName;
						historydItem.ConnectionInformation.ConnectionType = item.ConnectionType;
						historydItem.ConnectionInformation.EthernetConnectionInfo = item.EthernetConnectionInfo;
						historydItem.ConnectionInformation.UsbConnectionInfo = item.UsbConnectionInfo;
						historydItem.LastConnectionDate = DateTime.Now;
						history.AddToHistory(historydItem);
					}
					else
					{
						historyItem.LastConnectionDate = DateTime.Now;
						history.UpdateHistoryItem(historyItem);
					}
				}
				catch (Exception)
				{
					if (_sensorWrapper.Communication.IsConnected())
					{
						_sensorWrapper.Communication.Disconnect();
					}

					item.Status = ConnectionStatus.NO_CONNECTION;
					_eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(item);
				}
			}
			catch
			{
				if (_sensorWrapper.Communication != null && _sensorWrapper.Communication.IsConnected())
				{
					_sensorWrapper.Communication.Disconnect();
				}

				item.Status = ConnectionStatus.NO_CONNECTION;
				_eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(item);
			}
		}

		/// <summary>
		/// Status changes are published only on transitions, so subscribers are not flooded by
		/// repeated reports.
		/// </summary>
		private void Communication_Event(object sender, WUtils.WCommunicationStatus status)
		{
			if (_oldStatus != status.Status)
			{
				_oldStatus = status.Status;
				_eventAggregator.GetEvent<ConnectionStatusChangeEvent>().Publish(status.Status);
			}
			// Only the channel matching the active TCP or UDP type is tracked.
			// _channelStateChanged has 10 slots, indexed by channel position.
			for (int i = 0; i < status.Channels.Count; ++i)
			{
				if (ImperialGlobalVar.ChannelType == status.Channels[i].Type)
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

		private void LoadProject(MenuActionsEnum action, object objectValue, ConnectionInformation item = null)
		{
			switch (action)
			{
				case MenuActionsEnum.NEW:
					{
						if (_productConnectionType == ProductConnectionTypeEnum.Connection)
						{
							if (_sensorWrapper.Communication != null)
							{
								if (_sensorWrapper.Communication.IsConnected())
								{
									DisconnectDevice();
								}
							}
						}
						_newOrOpenedProject = true;
						_isNewProjectSaved = false;
						var project = ProjectHelper.NewProject<ScreenValues>();
						project.Model = AppState.Instance.SelectedDevice.ProductType;
						_currentProjectModel = project.Model;
						NavigationTypeName = LanguageSupport.Properties.Resources.GENERAL_TYPE_NAVIGATION;
						project.ScreenValues = new ScreenValues();
						project.ScreenValues.Default();
						ProjectSingleton.Instance.Project = project;
						project.Name = LanguageSupport.Properties.Resources.UNTITLED_PROJECT;
						ProjectNameValue = project.Name;
						if (_productConnectionType == ProductConnectionTypeEnum.Connection)
						{
							AppliedData.Default();
							LoadProjectData();
						}
						else
						{
							LoadSettingsInScreen((ScreenValues)ProjectSingleton.Instance.Project.ScreenValues);
						}

						checkConfigChangedData();
						break;
					}

				case MenuActionsEnum.SAVE:
					{
						ProjectSingleton.Instance.Project.Name = string.IsNullOrEmpty(ProjectNameValue) ? LanguageSupport.Properties.Resources.UNTITLED_PROJECT : ProjectNameValue;
						ProjectSingleton.Instance.Project.ScreenValues = ActualData;
						ProjectSingleton.Instance.Project.Model = _currentProjectModel;
						ProjectHelper.SaveProject(ProjectSingleton.Instance.Project);
						_isNewProjectSaved = true;
						break;
					}

				case MenuActionsEnum.SAVEAS:
					{
						if (!_isProjectNameValid)
						{
							MessageWindowViewModel.MsgShow(LanguageSupport.Properties.Resources.POPUP_INVALID_PROJECT_NAME, MessagePopupButtonTypes.OK, MessagePopupTypes.WARNING);
						}
						else
						{
							SaveCurrentProject();
						}
						break;
					}

				case MenuActionsEnum.PARAMETER:
					{
						if (_newOrOpenedProject)
						{
							LoadDeviceAppliedData();
							LoadProjectData();
							item.Status = ConnectionStatus.CONNECTED;
							_eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(item);
							checkConfigChangedData();
						}
						else
						{
							_openFromWizard = true;
							if (_productConnectionType != ProductConnectionTypeEnum.Opening)
							{
								var project = ProjectHelper.NewProject<ScreenValues>();
								project.Model = _currentProjectModel;
								project.ScreenValues = new ScreenValues();
								project.ScreenValues.Default();
								ProjectSingleton.Instance.Project = project;
								project.Name = LanguageSupport.Properties.Resources.UNTITLED_PROJECT;
								ProjectNameValue = project.Name;
							}
							else
							{
								_productConnectionType = ProductConnectionTypeEnum.Connection;
							}
							LoadDeviceAppliedData();
							// _openFromWizard is always true at this point, set a few lines above,
							// so only the first branch runs.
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
								item.Status = ConnectionStatus.CONNECTED;
								_eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(item);
							}
							checkConfigChangedData();
						}
						break;
					}
				case MenuActionsEnum.OPEN:
				case MenuActionsEnum.OPEN_AND_APPLY:
					{
						// A project for a non-navigation sensor needs confirmation. This view then
						// closes, switches to the panel and graph of the project's family and
						// publishes OPEN again so that panel loads the file.
						ProjectModel project = ProjectHelper.GetProjectModel(objectValue.ToString());
						if (!CheckNavigationSensor(project))
						{
							if (MessageWindowViewModel.MsgShow(LanguageSupport.Properties.Resources.POPUP_LOAD_PROJECT_DIFFERENT_SENSOR_TYPE, MessagePopupButtonTypes.YESNO, MessagePopupTypes.WARNING) == MessagePopupResultTypes.YES)
							{
								CloseProject();

								_eventAggregator.GetEvent<SensorTypeChangeEvent>().Publish(project);
								ConnectionInformation connection = new ConnectionInformation();
								connection.ProductType = project;
								AppState.Instance.SelectedDevice = connection;
								_eventAggregator.GetEvent<SensorTypeChangeEvent>().Publish(connection.ProductType);

								// The panel and graph of the project's family, as the product page picks them.
								bool anticollision = AppState.SensorOfFamily(project) == AnticollisionSingleton.Instance.Sensor;
								_regionManager.Regions["SideMainViewRegion"].RequestNavigate(new Uri(anticollision ? "AnticollisionDeviceConfigurationView" : "RawDataDeviceConfigurationView", UriKind.Relative));
								_regionManager.Regions["ContentMainViewRegion"].RequestNavigate(new Uri(anticollision ? "AnticollisionDataVisualizationView" : "RawdataDataVisualizationView", UriKind.Relative));
								ImperialGlobalVar.ConnectedDeviceTypeForErrorLogReport = anticollision ? "Anticollision_" : "RawData_";
								Menu.MenuAction menuAction = new Menu.MenuAction() { Action = MenuActionsEnum.OPEN, Value = objectValue };
								_eventAggregator.GetEvent<MenuActionsEvent>().Publish(menuAction);
							}
						}
						else
						{
							// Opening a project for another navigation model disconnects the
							// device so its settings are not mixed with the project's.
							if (project != _currentProjectModel)
							{
								if (MessageWindowViewModel.MsgShow(LanguageSupport.Properties.Resources.POPUP_LOAD_PROJECT_DIFFERENT_SENSOR_TYPE, MessagePopupButtonTypes.YESNO, MessagePopupTypes.WARNING) != MessagePopupResultTypes.YES)
								{
									break;
								}
								else
								{
									DisconnectDevice();
								}
							}

							_currentProjectModel = project;
							_newOrOpenedProject = true;
							ProjectSingleton.Instance.Project = ProjectHelper.OpenProject<ScreenValues>(objectValue.ToString());
							ProjectSingleton.Instance.Project.Model = project;
							ProjectNameValue = ProjectSingleton.Instance.Project.Name;

							if (_productConnectionType == ProductConnectionTypeEnum.Opening)
							{
								LoadSettingsInScreen((ScreenValues)ProjectSingleton.Instance.Project.ScreenValues);
							}
							else
							{
								LoadProjectData();
							}

							checkConfigChangedData();
						}
						break;
					}
			}
			// Every LoadProject call adds the resulting screen state as the base entry of the undo
			// history.
			ScreenValues item1 = new ScreenValues();
			item1.CopyFrom(ActualData);
			ScreenValuesHistory.AddToHistory(item1);
		}

		private bool SaveCurrentProject()
		{
			var projectName = DateTime.Now.ToString("yyyy-MM-dd") + "_" + ProjectNameValue;
			string filepath = GallaVik.FileHelper.FileHelper.GetCompleteFilePath(MenuActionsEnum.SAVEAS, projectName, new List<FileFormatsEnum>() { FileFormatsEnum.QUAVOVIK_PROJECT_FORMAT }, LanguageSupport.Properties.Resources.MENU_SAVE_AS);
			if (string.IsNullOrEmpty(filepath))
			{
				return false;
			}
			ProjectSingleton.Instance.Project.FilePath = filepath;
			ProjectSingleton.Instance.Project.Name = string.IsNullOrEmpty(ProjectNameValue) ? LanguageSupport.Properties.Resources.UNTITLED_PROJECT : ProjectNameValue;
			ProjectSingleton.Instance.Project.ScreenValues = ActualData;
			ProjectSingleton.Instance.Project.Model = _currentProjectModel;
			ProjectHelper.SaveProject(ProjectSingleton.Instance.Project);
			_isNewProjectSaved = true;

			return true;
		}

		/// <summary>
		/// Runs each queued action on the UI thread with LoadingData set, so the property setters
		/// skip undo history.
		/// </summary>
		private void LoadProject(Dictionary<MenuActionsEnum, object> pMenuEvent, object objectValue, ConnectionInformation item = null)
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				LoadingData = true;
				foreach (var actionMenu in pMenuEvent.Keys)
				{
					LoadProject(actionMenu, pMenuEvent[actionMenu], item);
				}

				LoadingData = false;
			});
		}

		private void LoadSettingsInScreen(ScreenValues toSetup)
		{
			DeviceName = toSetup.SensorName;
			SelectedDataPacketSize = new ComboPresenter<WEnumerations.ScanPacketType>() { PresenterKey = toSetup.PacketType };

			SkipScanRangeValue = toSetup.SkipScan;

			// Device angles are stored in hundredths of a degree; e.g. Start -13760 and Stop 13760
			// show -137.6 and 137.6. Each edge is kept at least one degree from the other, so
			// Start's upper bound is 136.6 and Stop's lower bound is -136.6.
			AngleRangeBoundaryOneDynMaximum = Math.Round((toSetup.AngleRange.Stop / 100.0) - 1, 1);
			AngleRangeBoundaryTwoDynMinimum = Math.Round((toSetup.AngleRange.Start / 100.0) + 1, 1);
			FirstScanRangeValue = Math.Round((toSetup.AngleRange.Start / 100.0), 1).ToString();
			LastScanRangeValue = Math.Round((toSetup.AngleRange.Stop / 100.0), 1).ToString();

			ContaminationError.Minimum = toSetup.ContaminationThreshold.Warning + 1;
			ContaminationWarning.Maximum = toSetup.ContaminationThreshold.Error - 1;
			ActualData.ContaminationThreshold = new WContaminationThreshold(toSetup.ContaminationThreshold);

			ContaminationWarningValue = toSetup.ContaminationThreshold.Warning;
			ContaminationErrorValue = toSetup.ContaminationThreshold.Error;
			ScanningFrequency = InitializeScanningFrequency(_currentProjectModel);

			SelectedScanningDirection = new ComboPresenter<WEnumerations.ScanningDirection>() { PresenterKey = toSetup.DataOutputDirection };
			SelectedScanningFrequency = new ComboPresenter<WEnumerations.AngularResolution>() { PresenterKey = toSetup.ResolutionAndFrequency };
			SelectedDataFilterType = new ComboPresenter<int>() { PresenterKey = toSetup.DataFilterType };
			NumS = toSetup.NumS;
			NumH = toSetup.NumH;
			WContaminationThreshold globalThreshold = new WContaminationThreshold(toSetup.ContaminationThreshold);
			ErrorRangeValue = globalThreshold.Error;
			WarningRangeValue = globalThreshold.Warning;
			WSensorLeds globalLeds = new WSensorLeds(toSetup.Leds);
			LEDStatusIsChecked = globalLeds.StatusLed;
			LogoLEDStatusIsChecked = globalLeds.LogoLed;
			SelectedMDIOutputProtocol = new ComboPresenter<WEnumerations.Protocol>() { PresenterKey = toSetup.Protocol };
		}

		/// <summary>
		/// Loads on the UI thread and returns once the values are loaded, so code right after a
		/// call sees the new values.
		/// </summary>
		private void LoadPreviousSettingData()
		{
			AppDispatcher.Invoke(() =>
			{
				LoadSettingsInScreen(PreviousData);
				ActualData.CopyFrom(PreviousData);
			});
		}

		/// <summary>
		/// Reads every setting from the device into ActualData and the screen, then copies that
		/// into AppliedData and PreviousData, so nothing counts as modified. A communication error
		/// disconnects.
		/// </summary>
		private void LoadDeviceAppliedData()
		{
			try
			{
				DeviceName = _sensorWrapper.GetDeviceName();
				ActualData.SensorName = DeviceName;

				SkipScanRangeValue = _sensorWrapper.GetSkipScan();

				WAngleRange angleRange = _sensorWrapper.GetAngleRange();
				ActualData.AngleRange.Start = angleRange.Start;
				ActualData.AngleRange.Stop = angleRange.Stop;
				AngleRangeBoundaryOneDynMaximum = Math.Round((ActualData.AngleRange.Stop / 100.0) - 1, 1);
				AngleRangeBoundaryTwoDynMinimum = Math.Round((ActualData.AngleRange.Start / 100.0) + 1, 1);
				FirstScanRangeValue = Math.Round((ActualData.AngleRange.Start / 100.0), 1).ToString();
				LastScanRangeValue = Math.Round((ActualData.AngleRange.Stop / 100.0), 1).ToString();
				SelectedScanningDirection = new ComboPresenter<WEnumerations.ScanningDirection>() { PresenterKey = _sensorWrapper.GetScanningDirection() };
				SelectedScanningFrequency = new ComboPresenter<WEnumerations.AngularResolution>() { PresenterKey = _sensorWrapper.GetAngularResolution() };
				WFilterType globalFilterType = _sensorWrapper.GetFilterType();
				int dataFilterType = GallaVik.Converter.EnumDescConverter.GetEnumValue<GallaVik.Enum.NavigationDataFilterType>(globalFilterType.FilterTypeValue.ToString());
				ActualData.DataFilterType = dataFilterType;
				ActualData.NumH = globalFilterType.NumH;
				ActualData.NumS = globalFilterType.NumS;
				SelectedDataFilterType = new ComboPresenter<int>() { PresenterKey = ActualData.DataFilterType };
				NumH = ActualData.NumH;
				NumS = ActualData.NumS;
				WContaminationThreshold globalThreshold = _sensorWrapper.GetContaminationThreshold();
				ActualData.ContaminationThreshold = globalThreshold;
				// Error's minimum must exceed Warning and Warning's maximum must stay below Error.
				// For example, Warning 30 and Error 60 give Error a minimum of 31 and Warning a
				// maximum of 59.
				ContaminationError.Minimum = ActualData.ContaminationThreshold.Warning + 1;
				ContaminationWarning.Maximum = ActualData.ContaminationThreshold.Error - 1;
				ContaminationErrorValue = ActualData.ContaminationThreshold.Error;
				ContaminationWarningValue = ActualData.ContaminationThreshold.Warning;
				ErrorRangeValue = globalThreshold.Error;
				WarningRangeValue = globalThreshold.Warning;

				SelectedDataPacketSize = new ComboPresenter<WEnumerations.ScanPacketType>() { PresenterKey = _sensorWrapper.GetDataPacketType() };
				SelectedMDIOutputProtocol = new ComboPresenter<WEnumerations.Protocol>() { PresenterKey = _sensorWrapper.GetRawDataExchangeMode() };
				WSensorLeds globalLeds = _sensorWrapper.GetSensorLeds();
				LEDStatusIsChecked = globalLeds.StatusLed;
				LogoLEDStatusIsChecked = globalLeds.LogoLed;

				AppliedData.CopyFrom(ActualData);
				PreviousData.CopyFrom(ActualData);
				checkConfigChangedData();
				ConnectionInformation connectionInformation = new ConnectionInformation();
				connectionInformation.ProductType = _currentProjectModel;
				connectionInformation.Status = ConnectionStatus.CONNECTED;
				_eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(connectionInformation);
			}
			catch (WCommunicationException)
			{
				if (_sensorWrapper.Communication.IsConnected())
				{
					_sensorWrapper.Communication.Disconnect();
				}

				var connection = new ConnectionInformation();
				connection.ProductType = _currentProjectModel;
				connection.Status = ConnectionStatus.NO_CONNECTION;
				_eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(connection);
			}
		}

		private void LoadProjectData()
		{
			ProjectNameValue = ProjectSingleton.Instance.Project.Name;
			LoadSettingsInScreen((ScreenValues)ProjectSingleton.Instance.Project.ScreenValues);
			ActualData.CopyFrom((ScreenValues)ProjectSingleton.Instance.Project.ScreenValues);
			PreviousData.CopyFrom((ScreenValues)ProjectSingleton.Instance.Project.ScreenValues);
		}

		private void checkConfigChangedData()
		{
			checkConfigChangedData(true);
		}

		/// <summary>
		/// Any change made while LoadingData is false adds a snapshot to undo history. Programmatic
		/// loads set LoadingData to true so they don't create history entries.
		/// </summary>
		private void checkConfigChangedData(bool enableButton)
		{
			//Logic for Undo and Redo.
			if (LoadingData == false)
			{
				ScreenValues item = new ScreenValues();
				item.CopyFrom(ActualData);
				ScreenValuesHistory.AddToHistory(item);
				_eventAggregator.GetEvent<SettingsEvent>().Publish(new SettingsMenuFeedback() { CanDisplayUndo = true, CanDisplayRedo = false });
			}
			// Apply is enabled only when connected, with no validation errors, no recording and no
			// reconnect in progress, and when ActualData differs from AppliedData. The
			// enableButton argument is false when the caller has just found an invalid field.
			if (_sensorWrapper.Communication != null && _sensorWrapper.Communication.IsConnected() && _errorDictionary.Count() == 0 && ActualData != AppliedData
				&& enableButton && !isRecording && !_isReconnecting)
			{
				_eventAggregator.GetEvent<ProjectEvent>().Publish(ProjectChange.ModifiedChange);
				ApplyIsEnabled = true;
			}
			else
			{
				_eventAggregator.GetEvent<ProjectEvent>().Publish(ProjectChange.NonModifiedChange);
				ApplyIsEnabled = false;
			}
		}

		public string DeviceName
		{
			get
			{
				return _deviceName;
			}
			set
			{
				SetProperty(ref _deviceName, value);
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
		public Brush NumSBorderBrush
		{
			get
			{
				return _numSBorderBrush;
			}
			set
			{
				SetProperty(ref _numSBorderBrush, value);
			}
		}

		public Brush NumSForeground
		{
			get
			{
				return _numSForeground;
			}
			set
			{
				SetProperty(ref _numSForeground, value);
			}
		}

		public Brush NumHForeground
		{
			get
			{
				return _numHForeground;
			}
			set
			{
				SetProperty(ref _numHForeground, value);
			}
		}

		public Brush NumHBorderBrush
		{
			get
			{
				return _numHBorderBrush;
			}
			set
			{
				SetProperty(ref _numHBorderBrush, value);
			}
		}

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

		private static List<ComboPresenter<ScanPacketType>> InitializeDataPacketSize()
		{
			return new List<ComboPresenter<ScanPacketType>>()
			{
				new ComboPresenter<WEnumerations.ScanPacketType>()
				{
					PresenterKey = WEnumerations.ScanPacketType.DISTANCE,
					Display = LanguageSupport.Properties.Resources.RAWDATA_CONFIG_DISTANCE
				},
				new ComboPresenter<WEnumerations.ScanPacketType>()
				{
					PresenterKey = WEnumerations.ScanPacketType.DISTANCE_AMPLITUDE,
					Display = LanguageSupport.Properties.Resources.RAWDATA_CONFIG_DISTANCE_AMPLITUDE
				},
			};
		}

		private static List<ComboPresenter<DisplayMode>> InitializeDisplayModes()
		{
			return new List<ComboPresenter<DisplayMode>>()
			{
				new ComboPresenter<DisplayMode>()
				{
					PresenterKey = DisplayMode.NORMAL,
					Display = "Normal"
				},
				new ComboPresenter<DisplayMode>()
				{
					PresenterKey = DisplayMode.PERMANENTLY_ON,
					Display = "On"
				},
				new ComboPresenter<DisplayMode>()
				{
					PresenterKey = DisplayMode.PERMANENTLY_OFF,
					Display = "Off"
				},
			};
		}


		public ComboPresenter<WEnumerations.ScanPacketType> SelectedDataPacketSize
		{
			get
			{
				return _selectedDataPacketSize;
			}
			set
			{
				SetProperty(ref _selectedDataPacketSize, value);
				ActualData.PacketType = value.PresenterKey;
				checkConfigChangedData();
			}
		}

		public void SkipScanRange(string obj)
		{
			if (string.IsNullOrEmpty(obj))
			{
				return;
			}

			if (string.Equals(obj, "KeyUp", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.SkipScan < SkipScanBoundaries.Maximum)
				{
					SkipScanRangeValue = ActualData.SkipScan + 1;
				}
			}
			else
			if (string.Equals(obj, "KeyDown", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.SkipScan > SkipScanBoundaries.Minimum)
				{
					SkipScanRangeValue = ActualData.SkipScan - 1;
				}
			}

			else
			if (string.Equals(obj, "DecrementSkipScanRange", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.SkipScan > SkipScanBoundaries.Minimum)
				{
					SkipScanRangeValue = (uint)(ActualData.SkipScan - 1);
				}
			}

			else
			{
				if (ActualData.SkipScan < SkipScanBoundaries.Maximum)
				{
					SkipScanRangeValue = (uint)(ActualData.SkipScan + 1);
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
				// The value is always shown, but only an in-range value is written to the model.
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



		public void ScanningAngleRange(string obj)
		{
			if (string.IsNullOrEmpty(obj))
			{
				return;
			}

			if (string.Equals(obj, "KeyUpOne", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.AngleRange.Start < AngleRangeBoundaryOneDynMaximum * 100)
				{
					// MAX_APPLY_HISTORY (10) is used here as the step size: 10 hundredths, so each
					// key press moves the angle by 0.1 degree. Changing that history constant also
					// changes this step.
					ActualData.AngleRange.Start += MAX_APPLY_HISTORY;
				}
				else
				{
					return;
				}
			}
			else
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
			else
			if (string.Equals(obj, "IncreaseBoundaryOne", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.AngleRange.Start < AngleRangeBoundaryOneDynMaximum * 100)
				{
					// The button steps are 100 hundredths, one whole degree per click.
					ActualData.AngleRange.Start += 100;
				}
				else
				{
					return;
				}
			}

			else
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
			else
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
			else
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

			else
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

			else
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

			// With "ComputeBoundaries" the text fields are left alone, because the angle setters
			// call this to refresh the limits. Rewriting the text from here would run those
			// setters again.
			if (!string.Equals(obj, "ComputeBoundaries", StringComparison.OrdinalIgnoreCase))
			{
				FirstScanRangeValue = Math.Round((ActualData.AngleRange.Start / 100.0), 1).ToString();
				LastScanRangeValue = Math.Round((ActualData.AngleRange.Stop / 100.0), 1).ToString();
			}

			// This keeps a gap of at least one degree between the edges. For example, Start 2000
			// and Stop 5000 give a Stop minimum of 21.0 and a Start maximum of 49.0.
			AngleRangeBoundaryTwoDynMinimum = Math.Round(((ActualData.AngleRange.Start + 100) / 100.0), 1);
			AngleRangeBoundaryOneDynMaximum = Math.Round(((ActualData.AngleRange.Stop - 100) / 100.0), 1);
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
				// A lone "-" or empty text is a partly typed number. It is flagged as an error but
				// the field is not cleared, so the user can keep typing.
				if (value.Equals("-") || value.Equals(""))
				{
					AddErrorInErrorDictionary("FirstScanAngle");
					checkConfigChangedData(false);
					SetErrorBrush(ref _firstScanAngleForeground, ref _firstScanBorderBrush);
				}
				else
				{
					if (!value.TryConvertToDouble(out DoubleNumber))
					{
						_firstScanRangeValue = "";
						SetErrorBrush(ref _firstScanAngleForeground, ref _firstScanBorderBrush);
						AddErrorInErrorDictionary("FirstScanAngle");
					}
					else
					{
						ResetErrorBush(ref _firstScanAngleForeground, ref _firstScanBorderBrush);
						_errorDictionary.Remove("FirstScanAngle");

						// The model is updated even when the value is out of range. Apply stays
						// disabled through _errorDictionary, not by rejecting the value.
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

						// Once Start changes, Stop's valid range shifts, so Stop is checked again
						// and its error state is set or cleared here.
						ScanningAngleRange("ComputeBoundaries");

						if (_lastScanRangeValue.TryConvertToDouble(out double doubleNumber) && doubleNumber >= AngleRangeBoundaryTwoDynMinimum && doubleNumber <= AngleRangeBoundaryTwo.Maximum)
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

		public Brush ContaminationWaringBorderBrush
		{
			get
			{
				return _contaminationWaringBorderBrush;
			}
			set
			{
				SetProperty(ref _contaminationWaringBorderBrush, value);
			}
		}

		public Brush ContaminationErrorBorderBrush
		{
			get
			{
				return _contaminationErrorBorderBrush;
			}
			set
			{
				SetProperty(ref _contaminationErrorBorderBrush, value);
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
				else
				{
					if (!value.TryConvertToDouble(out DoubleNumber))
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

						// This mirrors FirstScanRangeValue. After Stop moves, Start's upper bound
						// changes, so Start's error state is recomputed.
						if (_firstScanRangeValue.TryConvertToDouble(out double doubleNumber) && doubleNumber >= AngleRangeBoundaryOne.Minimum && doubleNumber <= AngleRangeBoundaryOneDynMaximum)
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

		public Brush ContaminationWarningForeground
		{
			get
			{
				return _contaminationWarningForeground;
			}
			set
			{
				SetProperty(ref _contaminationWarningForeground, value);
			}
		}

		public Brush ContaminationErrorForeground
		{
			get
			{
				return _contaminationErrorForeground;
			}
			set
			{
				SetProperty(ref _contaminationErrorForeground, value);
			}
		}

		public int ContaminationWarningValue
		{
			get
			{
				return _contaminationWarningValue;
			}
			set
			{
				SetProperty(ref _contaminationWarningValue, value);
				ResetErrorBush(ref _contaminationWarningForeground, ref _contaminationWaringBorderBrush);
				_errorDictionary.Remove("ContaminationWarning");
				ActualData.ContaminationThreshold.Warning = value;
				ContaminationRange("ComputeBoundaries");

				// Both thresholds are checked again because moving one shifts the other's allowed
				// range.
				CheckContaminationWarning(value);
				CheckContaminationError(_contaminationErrorValue);
			}
		}

		public int ContaminationErrorValue
		{
			get
			{
				return _contaminationErrorValue;
			}
			set
			{
				SetProperty(ref _contaminationErrorValue, value);
				ResetErrorBush(ref _contaminationErrorForeground, ref _contaminationErrorBorderBrush);
				_errorDictionary.Remove("ContaminationError");
				ActualData.ContaminationThreshold.Error = value;
				ContaminationRange("ComputeBoundaries");

				CheckContaminationError(value);
				CheckContaminationWarning(_contaminationWarningValue);
			}
		}

		private void CheckContaminationWarning(int value)
		{
			if (value <= ContaminationWarning.Maximum && value >= ContaminationWarning.Minimum)
			{
				ResetErrorBush(ref _contaminationWarningForeground, ref _contaminationWaringBorderBrush);
				_errorDictionary.Remove("ContaminationWarning");
				ContaminationRange("ComputeBoundaries");
				checkConfigChangedData();
			}
			else
			{
				checkConfigChangedData(false);
				SetErrorBrush(ref _contaminationWarningForeground, ref _contaminationWaringBorderBrush);
				AddErrorInErrorDictionary("ContaminationWarning");
			}
		}

		private void CheckContaminationError(int value)
		{
			// Error must be above Warning and no more than the maximum. The one exception is both
			// at the maximum (100/100), which matches the clamp in ContaminationRange.
			if (value > ContaminationWarningValue && value <= ContaminationError.Maximum || value == ContaminationWarningValue && value == ContaminationError.Maximum)
			{
				ResetErrorBush(ref _contaminationErrorForeground, ref _contaminationErrorBorderBrush);
				_errorDictionary.Remove("ContaminationError");
				ContaminationRange("ComputeBoundaries");
				checkConfigChangedData();
			}
			else
			{
				checkConfigChangedData(false);
				SetErrorBrush(ref _contaminationErrorForeground, ref _contaminationErrorBorderBrush);
				AddErrorInErrorDictionary("ContaminationError");
			}
		}

		private void SetErrorBrush(ref Brush foregroundBrush, ref Brush borderBrush)
		{
			foregroundBrush = Brushes.Red;
			borderBrush = Brushes.Red;
			// Passing null raises change notification for every property, because the brushes were
			// written through their backing fields.
			RaisePropertyChanged(null);
		}

		private void ResetErrorBush(ref Brush foregroundBrush, ref Brush borderBrush)
		{
			foregroundBrush = (SolidColorBrush)Application.Current.Resources["PrimaryTextColor"];
			borderBrush = Brushes.Transparent;
			RaisePropertyChanged(null);
		}

		/// <summary>
		/// Used on theme change. Fields in error keep their red brushes, and the others take the
		/// new theme's text colour.
		/// </summary>
		private void ResetBrushColor(ref Brush borderBrush, ref Brush foregroundBrush)
		{
			if (foregroundBrush != Brushes.Red)
			{
				foregroundBrush = (SolidColorBrush)Application.Current.Resources["PrimaryTextColor"];
				borderBrush = Brushes.Transparent;
			}
			RaisePropertyChanged(null);
		}

		public List<ComboPresenter<WEnumerations.Protocol>> MDIOutputProtocolData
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

		private static List<ComboPresenter<WEnumerations.Protocol>> InitializeMDIOutputProtocol()
		{
			return new List<ComboPresenter<WEnumerations.Protocol>>()
			{
				new ComboPresenter<WEnumerations.Protocol>()
				{
					PresenterKey = WEnumerations.Protocol.TCP,
					Display = LanguageSupport.Properties.Resources.RAWDATA_CONFIG_TCP
				},
				new ComboPresenter<WEnumerations.Protocol>()
				{
					PresenterKey = WEnumerations.Protocol.UDP,
					Display = LanguageSupport.Properties.Resources.RAWDATA_CONFIG_UDP
				}
			};
		}

		public ComboPresenter<WEnumerations.Protocol> SelectedMDIOutputProtocol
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

		public List<ComboPresenter<WEnumerations.ScanningDirection>> ScanningDirectionData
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

		private static List<ComboPresenter<ScanningDirection>> InitializeScanningDirection()
		{
			return new List<ComboPresenter<ScanningDirection>>()
			{
				new ComboPresenter<ScanningDirection>()
				{
					PresenterKey = ScanningDirection.CLOCKWISE,
					Display = LanguageSupport.Properties.Resources.RAWDATA_CONFIG_CLOCKWISE
				},
				new ComboPresenter<ScanningDirection>()
				{
					PresenterKey = ScanningDirection.COUNTER_CLOCKWISE,
					Display = LanguageSupport.Properties.Resources.RAWDATA_CONFIG_COUNTER_CLOCKWISE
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

		public List<ComboPresenter<WEnumerations.AngularResolution>> ScanningFrequency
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

		private static List<ComboPresenter<WEnumerations.AngularResolution>> InitializeScanningFrequency(List<WUtils.WAvailableResolution> resolutions)
		{
			var list = new List<ComboPresenter<WEnumerations.AngularResolution>>();
			foreach (var resolution in resolutions)
			{
				list.Add
				(
					new ComboPresenter<WEnumerations.AngularResolution>()
					{
						PresenterKey = resolution.Code,
						Display = resolution.Name
					}
				);
			}
			return list;
		}

		private static List<ComboPresenter<WEnumerations.AngularResolution>> InitializeScanningFrequency(ProjectModel prjModel)
		{
			ProductIdentification productIdentification = ProductIdentification.Unknown;

			switch (prjModel)
			{
				case ProjectModel.EOS2:
					{
						productIdentification = ProductIdentification.Eos2;
						break;
					}
				case ProjectModel.EVO:
					{
						productIdentification = ProductIdentification.Evo;
						break;
					}
				case ProjectModel.NAV350:
					{
						productIdentification = ProductIdentification.Nav350;
						break;
					}
				case ProjectModel.ROD300:
					{
						productIdentification = ProductIdentification.Rod300;
						break;
					}
				case ProjectModel.ROD500:
					{
						productIdentification = ProductIdentification.Rod500;
						break;
					}
				case ProjectModel.TRANSPORT_202:
					{
						productIdentification = ProductIdentification.Transport_202;
						break;
					}
				case ProjectModel.TRANSPORT_232:
					{
						productIdentification = ProductIdentification.Transport_232;
						break;
					}
			}

			var list = new List<ComboPresenter<WEnumerations.AngularResolution>>();
			foreach (var resolution in TaltaNiaSensor.GetAvailableResolutions(productIdentification))
			{
				list.Add
				(
					new ComboPresenter<WEnumerations.AngularResolution>()
					{
						PresenterKey = resolution.Code,
						Display = resolution.Name
					}
				);
			}
			return list;
		}

		public ComboPresenter<WEnumerations.AngularResolution> SelectedScanningFrequency
		{
			get
			{
				return _selectedScanningFrequency;
			}
			set
			{
				SetProperty(ref _selectedScanningFrequency, value);
				if (value != null)
				{
					ActualData.ResolutionAndFrequency = value.PresenterKey;
				}
				checkConfigChangedData();
			}
		}

		public List<ComboPresenter<int>> DataFilterType
		{
			get
			{
				return _dataFilterType;
			}
			set
			{
				SetProperty(ref _dataFilterType, value);
			}
		}

		private static List<ComboPresenter<int>> InitializeDataFilterType()
		{
			return new List<ComboPresenter<int>>()
			{
				new ComboPresenter<int>()
				{
					PresenterKey = (int)GallaVik.Enum.NavigationDataFilterType.None,
					Display = GallaVik.Converter.EnumDescConverter.GetDescription(GallaVik.Enum.NavigationDataFilterType.None)
				},
				new ComboPresenter<int>()
				{
					PresenterKey = (int)GallaVik.Enum.NavigationDataFilterType.MedianFilter,
					Display = GallaVik.Converter.EnumDescConverter.GetDescription(GallaVik.Enum.NavigationDataFilterType.MedianFilter)
				},
				new ComboPresenter<int>()
				{
					PresenterKey = (int)GallaVik.Enum.NavigationDataFilterType.MeanFilter,
					Display = GallaVik.Converter.EnumDescConverter.GetDescription(GallaVik.Enum.NavigationDataFilterType.MeanFilter)
				},
				new ComboPresenter<int>()
				{
					PresenterKey = (int)GallaVik.Enum.NavigationDataFilterType.MedianMeanFilter,
					Display = GallaVik.Converter.EnumDescConverter.GetDescription (GallaVik.Enum.NavigationDataFilterType.MedianMeanFilter)
				}
			};
		}

		public ComboPresenter<int> SelectedDataFilterType
		{
			get
			{
				return _selectedDataFilterType;
			}
			set
			{
				SetProperty(ref _selectedDataFilterType, value);
				ActualData.DataFilterType = value.PresenterKey;

				if (ValidateFilterTypeSpots(NumS, NumH))
				{
					ResetErrorBush(ref _numHForeground, ref _numHBorderBrush);
					ResetErrorBush(ref _numSForeground, ref _numSBorderBrush);
					_errorDictionary.Remove("NumH");
					_errorDictionary.Remove("NumS");
					checkConfigChangedData();
				}
				else
				{
					AddErrorInErrorDictionary("NumS");
					AddErrorInErrorDictionary("NumH");
					SetErrorBrush(ref _numSForeground, ref _numSBorderBrush);
					SetErrorBrush(ref _numHForeground, ref _numHBorderBrush);
					checkConfigChangedData(false);
				}

			}
		}

		public uint NumH
		{
			get
			{
				return _numH;
			}
			set
			{
				SetProperty(ref _numH, value);
				if (ValidateFilterTypeSpots(NumS, value))
				{
					ResetErrorBush(ref _numHForeground, ref _numHBorderBrush);
					ResetErrorBush(ref _numSForeground, ref _numSBorderBrush);
					_errorDictionary.Remove("NumH");
					_errorDictionary.Remove("NumS");
					ActualData.NumH = value;
					checkConfigChangedData();
				}
				else
				{
					checkConfigChangedData(false);
					SetErrorBrush(ref _numHForeground, ref _numHBorderBrush);
					AddErrorInErrorDictionary("NumH");
				}
			}
		}

		public uint NumS
		{
			get
			{
				return _numS;
			}
			set
			{
				SetProperty(ref _numS, value);
				if (ValidateFilterTypeSpots(value, NumH))
				{
					ResetErrorBush(ref _numSForeground, ref _numSBorderBrush);
					ResetErrorBush(ref _numHForeground, ref _numHBorderBrush);
					_errorDictionary.Remove("NumH");
					_errorDictionary.Remove("NumS");
					ActualData.NumS = value;
					checkConfigChangedData();
				}
				else
				{
					checkConfigChangedData(false);
					SetErrorBrush(ref _numSForeground, ref _numSBorderBrush);
					AddErrorInErrorDictionary("NumS");
				}
			}
		}

		/// <summary>
		/// Spot limits depend on the filter type. None allows NumS+NumH &lt;= 4. MedianMean allows
		/// NumH &lt;= 4 and a sum &lt;= 7. Any other type allows a sum &lt;= 7. For example,
		/// MedianMean with NumS 2 and NumH 5 fails.
		/// </summary>
		private bool ValidateFilterTypeSpots(uint _NumS, uint _NumH)
		{
			// SelectedDataFilterType must already be set before NumS or NumH are set, or this
			// throws. LoadDeviceAppliedData and LoadSettingsInScreen assign it first for that
			// reason.
			var currentFilterType = SelectedDataFilterType.PresenterKey;
			var totalSpots = _NumS + _NumH;

			switch (currentFilterType)
			{
				case (int)GallaVik.Enum.NavigationDataFilterType.None:
					{
						return (totalSpots <= 4);
					}

				case (int)GallaVik.Enum.NavigationDataFilterType.MedianMeanFilter:
					{
						return (_NumH <= 4) && (totalSpots <= 7);
					}

				default:
					{
						return (totalSpots <= 7);
					}
			}
		}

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

		public int MedianBoundaryDynMaximum
		{
			get
			{
				return _medianBoundaryDynMaximum;
			}
			set
			{
				SetProperty(ref _medianBoundaryDynMaximum, value);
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
		/// <summary>
		/// When Warning reaches Error, Error is pushed to Warning+1. For example, Warning 40 and
		/// Error 30 gives Error 41.
		/// </summary>
		private void validateWarningAndError(int warning, int error)
		{
			if (warning >= error)
			{
				ErrorRangeValue = (warning + 1);
			}

			checkConfigChangedData();
		}
		public int WarningRangeValue
		{
			get
			{
				return _warningRangeValue;
			}
			set
			{
				SetProperty(ref _warningRangeValue, value);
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

		private void WarningErrorRange(string obj)
		{
			if (string.IsNullOrEmpty(obj))
			{
				return;
			}

			if (string.Equals(obj, "IncreaseBoundaryWarning", StringComparison.OrdinalIgnoreCase))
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
			else
			if (string.Equals(obj, "DecreaseBoundaryWarning", StringComparison.OrdinalIgnoreCase))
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

			else
			if (string.Equals(obj, "IncreaseBoundaryError", StringComparison.OrdinalIgnoreCase))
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

			else
			if (string.Equals(obj, "DecreaseBoundaryError", StringComparison.OrdinalIgnoreCase))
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

			if (!string.Equals(obj, "ComputeBoundaries", StringComparison.OrdinalIgnoreCase))
			{
				WarningRangeValue = ActualData.ContaminationThreshold.Warning;
				ErrorRangeValue = ActualData.ContaminationThreshold.Error;
			}

			ErrorBoundaryDynMinimum = ActualData.ContaminationThreshold.Warning + 1;
			WarningBoundaryDynMaximum = ActualData.ContaminationThreshold.Error - 1;
		}

		public void SpotsRange(string obj)
		{
			if (string.IsNullOrEmpty(obj))
			{
				return;
			}

			if (string.Equals(obj, "KeyUpOne", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.NumS < NeighboringSpots.Maximum)
				{
					ActualData.NumS += 1;
					NumS = ActualData.NumS;
				}
				else
				{
					return;
				}
			}
			if (string.Equals(obj, "KeyDownOne", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.NumS > NeighboringSpots.Minimum)
				{
					ActualData.NumS -= 1;
					NumS = ActualData.NumS;
				}
				else
				{
					return;
				}
			}
			if (string.Equals(obj, "KeyUpTwo", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.NumH < HistoricalSpots.Maximum)
				{
					ActualData.NumH += 1;
					NumH = ActualData.NumH;
				}
				else
				{
					return;
				}
			}
			if (string.Equals(obj, "KeyDownTwo", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.NumH > HistoricalSpots.Minimum)
				{
					ActualData.NumH -= 1;
					NumH = ActualData.NumH;
				}
				else
				{
					return;
				}
			}
			if (string.Equals(obj, "IncreaseNeighboringSpots", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.NumS < NeighboringSpots.Maximum)
				{
					ActualData.NumS += 1;
					NumS = ActualData.NumS;
				}
				else
				{
					return;
				}
			}
			if (string.Equals(obj, "DecreaseNeighboringSpots", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.NumS > NeighboringSpots.Minimum)
				{
					ActualData.NumS -= 1;
					NumS = ActualData.NumS;
				}
				else
				{
					return;
				}
			}
			if (string.Equals(obj, "IncreaseHistoricalSpots", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.NumH < HistoricalSpots.Maximum)
				{
					ActualData.NumH += 1;
					NumH = ActualData.NumH;
				}
				else
				{
					return;
				}
			}
			if (string.Equals(obj, "DecreaseHistoricalSpots", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.NumH > HistoricalSpots.Minimum)
				{
					ActualData.NumH -= 1;
					NumH = ActualData.NumH;
				}
				else
				{
					return;
				}
			}
		}

		public void ContaminationRange(string obj)
		{
			if (string.IsNullOrEmpty(obj))
			{
				return;
			}

			if (string.Equals(obj, "KeyUpOne", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.ContaminationThreshold.Warning + 1 <= ContaminationWarning.Maximum)
				{
					ActualData.ContaminationThreshold.Warning += 1;
					ContaminationWarningValue = ActualData.ContaminationThreshold.Warning;
				}
				else
				{
					return;
				}
			}
			else
			if (string.Equals(obj, "KeyDownOne", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.ContaminationThreshold.Warning - 1 >= ContaminationWarning.Minimum)
				{
					ActualData.ContaminationThreshold.Warning -= 1;
					ContaminationWarningValue = ActualData.ContaminationThreshold.Warning;
				}
				else
				{
					return;
				}
			}

			else
			if (string.Equals(obj, "KeyUpTwo", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.ContaminationThreshold.Error + 1 <= ContaminationError.Maximum)
				{
					ActualData.ContaminationThreshold.Error += 1;
					ContaminationErrorValue = ActualData.ContaminationThreshold.Error;
				}
				else
				{
					return;
				}
			}

			else
			if (string.Equals(obj, "KeyDownTwo", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.ContaminationThreshold.Error - 1 >= ContaminationError.Minimum)
				{
					ActualData.ContaminationThreshold.Error -= 1;
					ContaminationErrorValue = ActualData.ContaminationThreshold.Error;
				}
				else
				{
					return;
				}
			}

			else
			if (string.Equals(obj, "IncreaseWarningBoundary", StringComparison.OrdinalIgnoreCase))
			{
				// MAX_APPLY_HISTORY (10) is used as the coarse step for the threshold buttons, so
				// each click moves the value by 10 percent points.
				if (ActualData.ContaminationThreshold.Warning + MAX_APPLY_HISTORY <= ContaminationWarning.Maximum)
				{
					ActualData.ContaminationThreshold.Warning += MAX_APPLY_HISTORY;
					ContaminationWarningValue = ActualData.ContaminationThreshold.Warning;
				}
				else
				{
					return;
				}
			}
			else
			if (string.Equals(obj, "DecreaseWarningBoundary", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.ContaminationThreshold.Warning - MAX_APPLY_HISTORY >= ContaminationWarning.Minimum)
				{
					ActualData.ContaminationThreshold.Warning -= MAX_APPLY_HISTORY;
					ContaminationWarningValue = ActualData.ContaminationThreshold.Warning;
				}
				else
				{
					return;
				}
			}
			else
			if (string.Equals(obj, "IncreaseErrorBoundary", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.ContaminationThreshold.Error + MAX_APPLY_HISTORY <= ContaminationError.Maximum)
				{
					ActualData.ContaminationThreshold.Error += MAX_APPLY_HISTORY;
					ContaminationErrorValue = ActualData.ContaminationThreshold.Error;
				}
				else
				{
					return;
				}
			}
			else
			if (string.Equals(obj, "DecreaseErrorBoundary", StringComparison.OrdinalIgnoreCase))
			{
				// When Error sits at the maximum, Error.Minimum has been set equal to it (see
				// below). The second clause still lets the user step down if the result stays
				// above Warning. For example, Error 100 and Warning 50 gives 90.
				if (ActualData.ContaminationThreshold.Error - MAX_APPLY_HISTORY >= ContaminationError.Minimum || (ActualData.ContaminationThreshold.Error == ContaminationError.Maximum && ActualData.ContaminationThreshold.Error - MAX_APPLY_HISTORY > ActualData.ContaminationThreshold.Warning))
				{
					ActualData.ContaminationThreshold.Error -= MAX_APPLY_HISTORY;
					ContaminationErrorValue = ActualData.ContaminationThreshold.Error;
				}
				else
				{
					return;
				}
			}

			if (!string.Equals(obj, "ComputeBoundaries", StringComparison.OrdinalIgnoreCase))
			{
				ContaminationWarningValue = ActualData.ContaminationThreshold.Warning;
				ContaminationErrorValue = ActualData.ContaminationThreshold.Error;
			}

			ContaminationError.Minimum = ActualData.ContaminationThreshold.Warning + 1;
			// At Error == Maximum, both Warning's maximum and Error's minimum become that maximum.
			// This allows Warning to reach 100 alongside Error, which CheckContaminationError
			// accepts.
			if (ContaminationError.Maximum == ActualData.ContaminationThreshold.Error)
			{
				ContaminationWarning.Maximum = ContaminationError.Maximum;
				ContaminationError.Minimum = ContaminationError.Maximum;
			}
			else
			{
				ContaminationWarning.Maximum = ActualData.ContaminationThreshold.Error - 1;
				ContaminationError.Minimum = ActualData.ContaminationThreshold.Warning + 1;
			}
		}

		private void MedianNeighboringSpotsRange(string obj)
		{
			if (string.IsNullOrEmpty(obj))
			{
				return;
			}

			if (string.Equals(obj, "IncreaseMedianNeighboringSpots", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.NumS < NeighboringSpots.Maximum)
				{
					ActualData.NumS += 1;
				}
				else
				{
					return;
				}
			}
			else
			if (string.Equals(obj, "DecreaseMedianNeighboringSpots", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.NumS > NeighboringSpots.Minimum)
				{
					ActualData.NumS -= 1;
				}
				else
				{
					return;
				}
			}

			else
			if (string.Equals(obj, "IncreaseMedianHistoricalSpots", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.NumH < HistoricalSpots.Maximum)
				{
					ActualData.NumH += 1;
				}
				else
				{
					return;
				}
			}

			else
			if (string.Equals(obj, "DecreaseMedianHistoricalSpots", StringComparison.OrdinalIgnoreCase))
			{
				if (ActualData.NumH > HistoricalSpots.Minimum)
				{
					ActualData.NumH -= 1;
				}
				else
				{
					return;
				}
			}

			if (!string.Equals(obj, "ComputeBoundaries", StringComparison.OrdinalIgnoreCase))
			{
				NumS = ActualData.NumS;
				NumH = ActualData.NumH;
			}

			ErrorBoundaryDynMinimum = ActualData.ContaminationThreshold.Warning + 1;
			WarningBoundaryDynMaximum = ActualData.ContaminationThreshold.Error - 1;
		}

		public int ErrorRangeValue
		{
			get
			{
				return _errorRangeValue;
			}
			set
			{
				SetProperty(ref _errorRangeValue, value);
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

			// Any argument other than "DecrementErrorRange" counts as an increment.
			if (string.Equals(obj, "DecrementErrorRange", StringComparison.OrdinalIgnoreCase))
			{
				if (ErrorRangeValue <= ErrorBoundary.Minimum)
				{
					return;
				}

				ErrorRangeValue--;
			}
			else
			{
				if (ErrorRangeValue >= ErrorBoundary.Maximum)
				{
					return;
				}

				ErrorRangeValue++;
			}
		}

		private void AddErrorInErrorDictionary(string key)
		{
			if (!_errorDictionary.ContainsKey(key))
			{
				_errorDictionary.Add(key, true);
			}
		}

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

		public string ProjectNameValue
		{
			get
			{
				return _projectNameValue;
			}
			set
			{
				// ModifiedChange is published on every name edit. Validity events fire only when
				// validity actually changes.
				SetProperty(ref _projectNameValue, value);
				_eventAggregator.GetEvent<ProjectEvent>().Publish(ProjectChange.ModifiedChange);

				if (CheckProjectNameValidity(value))
				{
					if (!_isProjectNameValid)
					{
						ResetErrorBush(ref _projectNameForeground, ref _projectNameBorderBrush);
						_isProjectNameValid = true;
						_eventAggregator.GetEvent<ProjectNameValidityChangeEvent>().Publish(true);
					}
				}
				else
				{
					if (_isProjectNameValid)
					{
						SetErrorBrush(ref _projectNameForeground, ref _projectNameBorderBrush);
						_isProjectNameValid = false;
						_eventAggregator.GetEvent<ProjectNameValidityChangeEvent>().Publish(false);
					}
				}
			}
		}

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

		/// <summary>
		/// Unsaved new projects prompt first: cancel, save first, or connect anyway. Any existing
		/// link is dropped before the connection dialog opens.
		/// </summary>
		private void NavigationPopUpView()
		{
			if (!_isNewProjectSaved)
			{
				var selected = MessageWindowViewModel.MsgShow(LanguageSupport.Properties.Resources.POPUP_CURRENT_CONFIG_OVERWRITTEN, MessagePopupButtonTypes.OkCancelCustom, MessagePopupTypes.QUESTION, LanguageSupport.Properties.Resources.GENERAL_CONNECT_ANYWAY, null, LanguageSupport.Properties.Resources.GENERAL_SAVE_APPLY_LATER);

				// None means the popup was closed without choosing, and it is treated like Cancel.
				if (selected == MessagePopupResultTypes.CANCEL || selected == MessagePopupResultTypes.None)
				{
					return;
				}

				if (selected == MessagePopupResultTypes.OKCUSTOM)
				{
					if (!SaveCurrentProject())
					{
						return;
					}
				}

				_eventAggregator.GetEvent<MenuActionsEvent>().Publish(new Menu.MenuAction() { Action = MenuActionsEnum.CLOSE });
			}

			if (_newOrOpenedProject)
			{
				_openFromWizard = false;
			}
			else
			{
				_openFromWizard = true;
			}
			if (_sensorWrapper.Communication != null && _sensorWrapper.Communication.IsConnected())
			{
				_sensorWrapper.Communication.Disconnect();
			}
			DialogService.OpenDialog(new NavigationViewModel(_eventAggregator, _regionManager, _currentProjectModel, "CONNECT", true));

			if (_sensorWrapper.Communication != null)
			{
				if (_sensorWrapper.Communication.IsConnected())
				{
					ResetProjectButtons();
				}
			}
		}

		private void DisconnectDevice()
		{
			if (_sensorWrapper.Communication != null && _sensorWrapper.Communication.IsConnected())
			{
				_sensorWrapper.Communication.Disconnect();
			}

			ResetProjectButtons();

			var connection = new ConnectionInformation();
			connection.ProductType = _currentProjectModel;
			connection.Status = ConnectionStatus.DISCONNECTED;
			_eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(connection);
		}
		private void Apply()
		{
			Dictionary<string, string> lastSettingsValues = CreateDictionarySettings(AppliedData);
			Dictionary<string, string> newSettingsValues = CreateDictionarySettings(ActualData);

			// Realtime display is stopped before the confirmation popup and restarted if the user
			// cancels.
			_eventAggregator.GetEvent<RealtimeStatusChangeEvent>().Publish(GallaVik.Enum.TaskStatusEnum.STOPPING);

			string message = string.Empty;
			var confirmSettingPopup = StarfleetRegistry.GetSettingsConfirm();
			if (confirmSettingPopup)
			{
				message = ChangeSettingsValidationPopupViewModel.ShowMsg(lastSettingsValues, newSettingsValues, _eventAggregator);
			}

			// With confirmation turned off in the registry, settings are applied without asking.
			if (!confirmSettingPopup || message == MessagePopupResultTypes.Ok.ToString())
			{
				ApplySettings();
			}
			else
			{
				_eventAggregator.GetEvent<RealtimeStatusChangeEvent>().Publish(GallaVik.Enum.TaskStatusEnum.PLAYING);
			}
		}

		private Dictionary<string, string> CreateDictionarySettings(ScreenValues screenValue)
		{
			var dictionaryConfiguration = new Dictionary<string, string>();
			dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.RAWDATA_CONFIG_DATA_DEVICE_NAME, screenValue.SensorName);
			dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.RAWDATA_CONFIG_SCANNING_ANGLE_RANGE + " " + LanguageSupport.Properties.Resources.RAWDATA_CONFIG_BOUNDARY_1, (screenValue.AngleRange.Start / 100.0).ToString());
			dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.RAWDATA_CONFIG_SCANNING_ANGLE_RANGE + " " + LanguageSupport.Properties.Resources.RAWDATA_CONFIG_BOUNDARY_2, (screenValue.AngleRange.Stop / 100.0).ToString());

			// Resolution codes outside the five listed add no frequency line to the comparison.
			if (screenValue.ResolutionAndFrequency == AngularResolution.POINTS_9000_ANGULAR_RES_0_04_DEG)
			{
				dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.DEVICE_SETTINGS_SCANNING_FREQUENCY, GallaVik.Converter.EnumDescConverter.GetDescription(GallaVik.Enum.ScanFrequencys.Scan9000));
			}
			else if (screenValue.ResolutionAndFrequency == AngularResolution.POINTS_18000_ANGULAR_RES_0_08_DEG)
			{
				dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.DEVICE_SETTINGS_SCANNING_FREQUENCY, GallaVik.Converter.EnumDescConverter.GetDescription(GallaVik.Enum.ScanFrequencys.Scan18000));
			}
			else if (screenValue.ResolutionAndFrequency == AngularResolution.POINTS_36000_ANGULAR_RES_0_16_DEG)
			{
				dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.DEVICE_SETTINGS_SCANNING_FREQUENCY, GallaVik.Converter.EnumDescConverter.GetDescription(GallaVik.Enum.ScanFrequencys.Scan36000));
			}
			else if (screenValue.ResolutionAndFrequency == AngularResolution.POINTS_9000_ANGULAR_RES_0_04_DEG_MIRROR_BLANKSPOTS_FILTERED)
			{
				dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.DEVICE_SETTINGS_SCANNING_FREQUENCY, GallaVik.Converter.EnumDescConverter.GetDescription(GallaVik.Enum.ScanFrequencys.MirrorFilter9000));
			}
			else if (screenValue.ResolutionAndFrequency == AngularResolution.POINTS_18000_ANGULAR_RES_0_08_DEG_MIRROR_BLANKSPOTS_FILTERED)
			{
				dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.DEVICE_SETTINGS_SCANNING_FREQUENCY, GallaVik.Converter.EnumDescConverter.GetDescription(GallaVik.Enum.ScanFrequencys.MirrorFilter18000));
			}

			dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.RAWDATA_CONFIG_SKIP_SCAN, screenValue.SkipScan.ToString());

			if (screenValue.DataFilterType == (int)GallaVik.Enum.NavigationDataFilterType.None)
			{
				dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.NAVIGATION_CONFIG_DATA_FILTER_TYPE, GallaVik.Converter.EnumDescConverter.GetDescription(GallaVik.Enum.NavigationDataFilterType.None));
			}
			else if (screenValue.DataFilterType == (int)GallaVik.Enum.NavigationDataFilterType.MeanFilter)
			{
				dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.NAVIGATION_CONFIG_DATA_FILTER_TYPE, GallaVik.Converter.EnumDescConverter.GetDescription(GallaVik.Enum.NavigationDataFilterType.MeanFilter));
			}
			else if (screenValue.DataFilterType == (int)GallaVik.Enum.NavigationDataFilterType.MedianFilter)
			{
				dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.NAVIGATION_CONFIG_DATA_FILTER_TYPE, GallaVik.Converter.EnumDescConverter.GetDescription(GallaVik.Enum.NavigationDataFilterType.MedianFilter));
			}
			else if (screenValue.DataFilterType == (int)GallaVik.Enum.NavigationDataFilterType.MedianMeanFilter)
			{
				dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.NAVIGATION_CONFIG_DATA_FILTER_TYPE, GallaVik.Converter.EnumDescConverter.GetDescription(GallaVik.Enum.NavigationDataFilterType.MedianMeanFilter));
			}

			dictionaryConfiguration.Add("   " + LanguageSupport.Properties.Resources.NAVIGATION_CONFIG_DATA_FILTER_TYPE_NS, screenValue.NumS.ToString());
			dictionaryConfiguration.Add("   " + LanguageSupport.Properties.Resources.NAVIGATION_CONFIG_DATA_FILTER_TYPE_HS, screenValue.NumH.ToString());
			dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.RAWDATA_CONFIG_CONTAMINATION_TREASHOLD + " " + LanguageSupport.Properties.Resources.RAWDATA_CONFIG_WARNING, screenValue.ContaminationThreshold.Warning.ToString());
			dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.RAWDATA_CONFIG_CONTAMINATION_TREASHOLD + " " + LanguageSupport.Properties.Resources.RAWDATA_CONFIG_ERROR, screenValue.ContaminationThreshold.Error.ToString());

			if (screenValue.PacketType == ScanPacketType.DISTANCE)
			{
				dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.RAWDATA_CONFIG_DATA_PACKET_TYPE, LanguageSupport.Properties.Resources.RAWDATA_CONFIG_DISTANCE);
			}
			else
			{
				dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.RAWDATA_CONFIG_DATA_PACKET_TYPE, LanguageSupport.Properties.Resources.RAWDATA_CONFIG_DISTANCE_AMPLITUDE);
			}

			if (screenValue.DataOutputDirection == WEnumerations.ScanningDirection.CLOCKWISE)
			{
				dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.RAWDATA_CONFIG_DATA_OUTPUT_DIRECTION, LanguageSupport.Properties.Resources.RAWDATA_CONFIG_CLOCKWISE);
			}
			else
			{
				dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.RAWDATA_CONFIG_DATA_OUTPUT_DIRECTION, LanguageSupport.Properties.Resources.RAWDATA_CONFIG_COUNTER_CLOCKWISE);
			}

			dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.RAWDATA_CONFIG_MDI_OUTPUT_PROTOCOL, screenValue.Protocol.ToString().ToUpper());

			if (screenValue.Leds.StatusLed)
			{
				dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.NAVIGATION_CONFIG_STATUS_LED, LanguageSupport.Properties.Resources.GENERAL_ON.ToUpper());
			}
			else
			{
				dictionaryConfiguration.Add(LanguageSupport.Properties.Resources.NAVIGATION_CONFIG_STATUS_LED, LanguageSupport.Properties.Resources.GENERAL_OFF.ToUpper());
			}
			return dictionaryConfiguration;
		}

		/// <summary>
		/// Settings are sent on a worker thread while the MDI stream is stopped. Each setter runs
		/// only while every earlier one has succeeded, and one failed result skips the rest.
		/// </summary>
		private void ApplySettings()
		{
			LoadingSpinnerViewModel.OpenSpinnerView();

			Task.Run(() =>
			{
				try
				{
					_sensorWrapper.StopMdi();
					WConfigurationResult result = new WConfigurationResult();
					result.Result = true;

					// The settings that were live before this apply are pushed onto the apply
					// history, for "go to previous settings" to return to. PreviousData keeps the
					// last good values until all writes succeed.
					ScreenValues applyHistoryItem = new ScreenValues();
					applyHistoryItem.CopyFrom(PreviousData);
					ApplyValuesHistory.AddToHistory(applyHistoryItem);

					if (AppliedData.SensorName != ActualData.SensorName)
					{
						if (result.Result)
						{
							result = _sensorWrapper.SetDeviceName(ActualData.SensorName);
							if (result.Result)
							{
								AppliedData.SensorName = ActualData.SensorName;
								ConnectionsHistoryHelper<ConnectionHistoryWrapper> history = new ConnectionsHistoryHelper<ConnectionHistoryWrapper>(_confingHelper.GetApplicationTempDir());
								var historyItem = history.GetItemByIdentifier(new ConnectionHistoryWrapper() { SensorIdentifier = (int)_sensorIdentifier });
								if (historyItem != null)
								{
									historyItem.SensorName = ActualData.SensorName;
									history.UpdateHistoryItem(historyItem);
								}
							}
						}
					}

					if (AppliedData.PacketType != ActualData.PacketType)
					{
						if (result.Result)
						{
							result = _sensorWrapper.SetDataPacketType(ActualData.PacketType);
							if (result.Result)
							{
								AppliedData.PacketType = ActualData.PacketType;
							}
						}
					}

					if (AppliedData.SkipScan != ActualData.SkipScan)
					{
						if (result.Result)
						{
							result = _sensorWrapper.SetSkipScan(Convert.ToInt32(ActualData.SkipScan));
							if (result.Result)
							{
								AppliedData.SkipScan = ActualData.SkipScan;
							}
						}
					}

					if (AppliedData.AngleRange != ActualData.AngleRange)
					{
						if (result.Result)
						{
							result = _sensorWrapper.SetAngleRange(ActualData.AngleRange);
							if (result.Result)
							{
								AppliedData.AngleRange = new WAngleRange(ActualData.AngleRange);
							}
						}
					}

					if (AppliedData.DataOutputDirection != ActualData.DataOutputDirection)
					{
						if (result.Result)
						{
							result = _sensorWrapper.SetScanningDirection(ActualData.DataOutputDirection);
							if (result.Result)
							{
								AppliedData.DataOutputDirection = ActualData.DataOutputDirection;
							}
						}
					}

					if (AppliedData.ResolutionAndFrequency != ActualData.ResolutionAndFrequency)
					{
						if (result.Result)
						{
							result = _sensorWrapper.SetAngularResolution((AngularResolution)ActualData.ResolutionAndFrequency);
							if (result.Result)
							{
								AppliedData.ResolutionAndFrequency = ActualData.ResolutionAndFrequency;
							}

							// A resolution change forces skip-scan back to 0, both on screen and
							// in both data copies.
							if (SkipScanRangeValue != 0)
							{
								SkipScanRangeValue = 0;
								AppliedData.SkipScan = 0;
								ActualData.SkipScan = 0;
								MessageWindowViewModel.MsgShow(LanguageSupport.Properties.Resources.POPUP_SKIP_SCAN_0, MessagePopupButtonTypes.OK, MessagePopupTypes.INFORMATION);
							}
						}
					}

					if (AppliedData.DataFilterType != ActualData.DataFilterType || AppliedData.NumS != ActualData.NumS || AppliedData.NumH != ActualData.NumH)
					{
						if (result.Result)
						{
							int currentType = ActualData.DataFilterType;
							var filter = new WFilterType();
							if (currentType == (int)GallaVik.Enum.NavigationDataFilterType.None)
							{
								filter.FilterTypeValue = FilterMode.OFF;
								filter.NumH = ActualData.NumH;
								filter.NumS = ActualData.NumS;
							}
							else if (currentType == (int)GallaVik.Enum.NavigationDataFilterType.MedianFilter)
							{
								filter.FilterTypeValue = FilterMode.MEDIAN;
								filter.NumH = ActualData.NumH;
								filter.NumS = ActualData.NumS;
							}
							else if (currentType == (int)GallaVik.Enum.NavigationDataFilterType.MeanFilter)
							{
								filter.FilterTypeValue = FilterMode.MEAN;
								filter.NumH = ActualData.NumH;
								filter.NumS = ActualData.NumS;
							}
							else if (currentType == (int)GallaVik.Enum.NavigationDataFilterType.MedianMeanFilter)
							{
								filter.FilterTypeValue = FilterMode.MEDIANMEAN;
								filter.NumH = ActualData.NumH;
								filter.NumS = ActualData.NumS;
							}

							result = _sensorWrapper.SetFilterType(filter);
							if (result.Result)
							{
								AppliedData.DataFilterType = ActualData.DataFilterType;
								AppliedData.NumS = ActualData.NumS;
								AppliedData.NumH = ActualData.NumH;
							}
						}
					}

					if (AppliedData.ContaminationThreshold != ActualData.ContaminationThreshold)
					{
						if (result.Result)
						{
							result = _sensorWrapper.SetContaminationThreshold(ActualData.ContaminationThreshold);
							if (result.Result)
							{
								AppliedData.ContaminationThreshold = new WContaminationThreshold(ActualData.ContaminationThreshold);
							}
						}
					}

					if (AppliedData.Leds != ActualData.Leds)
					{
						if (result.Result)
						{
							result = _sensorWrapper.SetSensorLeds(ActualData.Leds);
							if (result.Result)
							{
								AppliedData.Leds = new WSensorLeds(ActualData.Leds);
							}
						}
					}

					if (AppliedData.Protocol != ActualData.Protocol)
					{
						if (result.Result)
						{
							result = _sensorWrapper.SetRawDataExchangeMode(ActualData.Protocol);
							if (result.Result)
							{
								AppliedData.Protocol = ActualData.Protocol;
							}

							if (AppliedData.Protocol == Protocol.UDP)
							{
								ImperialGlobalVar.ChannelType = ChannelTypeEnum.UDP;
							}
							else
							{
								ImperialGlobalVar.ChannelType = ChannelTypeEnum.TCP;
							}
						}
					}
					_newOrOpenedProject = false;

					if (result.Result)
					{
						AppliedData.CopyFrom(ActualData);
						PreviousData.CopyFrom(ActualData);
						checkConfigChangedData();
						LoadingSpinnerViewModel.CloseSpinnerView();
						MessageWindowViewModel.MsgShow(LanguageSupport.Properties.Resources.POPUP_VALUES_APPLIED, MessagePopupButtonTypes.OK, MessagePopupTypes.INFORMATION);
						// The applied values are the starting entry of the new undo history.
						RestartHistoryFromScreen();
					}
					else
					{
						// On failure the screen goes back to PreviousData, which keeps the last good
						// values until all writes succeed.
						LoadPreviousSettingData();
						checkConfigChangedData();
						LoadingSpinnerViewModel.CloseSpinnerView();
						MessageWindowViewModel.MsgShow(LanguageSupport.Properties.Resources.POPUP_VALUES_FAILED_APPLIED, MessagePopupButtonTypes.OK, MessagePopupTypes.WARNING);
					}
					//Start Lls data stream
					_sensorWrapper.SendMdi();
					_eventAggregator.GetEvent<RealtimeStatusChangeEvent>().Publish(GallaVik.Enum.TaskStatusEnum.PLAYING);
				}
				catch (WCommunicationException w)
				{
					LoadingSpinnerViewModel.CloseSpinnerView();
					MessageWindowViewModel.Result = MessageWindowViewModel.MsgShow(w.TranslateCode, w.Message ?? "", MessagePopupButtonTypes.OK, MessagePopupTypes.WARNING);
					//Start Lls data stream
					_sensorWrapper.SendMdi();
					_eventAggregator.GetEvent<RealtimeStatusChangeEvent>().Publish(GallaVik.Enum.TaskStatusEnum.PLAYING);
				}
			});
		}

		private void Reset()
		{
			var selected = MessageWindowViewModel.MsgShow(LanguageSupport.Properties.Resources.POPUP_RESET_DEVICE, MessagePopupButtonTypes.OkCancelCustom, MessagePopupTypes.QUESTION, LanguageSupport.Properties.Resources.GENERAL_PREVIOUS_SETTINGS, null, LanguageSupport.Properties.Resources.GENERAL_FACTORY_SETTINGS);

			if (selected == MessagePopupResultTypes.YES)
			{
				MessageWindowViewModel.Result = MessageWindowViewModel.MsgShow(LanguageSupport.Properties.Resources.POPUP_RESET_PREVIOUS_SETTINGS, MessagePopupButtonTypes.YESNO, MessagePopupTypes.QUESTION);
				if (MessageWindowViewModel.Result == MessagePopupResultTypes.YES)
				{
					LoadPreviousSettingData();
				}
			}
			else
			{
				if (selected == MessagePopupResultTypes.OKCUSTOM)
				{
					MessageWindowViewModel.Result = MessageWindowViewModel.MsgShow(LanguageSupport.Properties.Resources.POPUP_RESET_FACTORY_SETTINGS, MessagePopupButtonTypes.YESNO, MessagePopupTypes.QUESTION);
					if (MessageWindowViewModel.Result == MessagePopupResultTypes.YES)
					{
						FactoryReset();
					}
				}
			}
		}

		private void FactoryReset()
		{
			// Factory reset configureation.
			bool isCommunicationChanged = false;
			if (_sensorWrapper.Communication is WCommunication.WEthernetCommunication)
			{
				var info = _sensorWrapper.GetNetworkInformation();
				if (info.IpAddress != "192.168.1.2" || info.IpPort != 3050)
				{
					isCommunicationChanged = true;
					MessageWindowViewModel.Result = MessageWindowViewModel.MsgShow(LanguageSupport.Properties.Resources.NETWORK_SETTINGS_SAVE_CONFIRMATION_MESSAGE, MessagePopupButtonTypes.YESNO, MessagePopupTypes.QUESTION);
					if (MessageWindowViewModel.Result != MessagePopupResultTypes.YES)
					{
						return;
					}
				}
			}
			_eventAggregator.GetEvent<FactorySettingStopMdiEvent>().Publish();
			LoadingSpinnerViewModel.OpenSpinnerView();

			Task.Run(() =>
			{
				try
				{
					//Reset configuration in device in factory default value.
					_sensorWrapper.ResetDevice();
					// The spinner is closed before the device data is read back again.
					LoadingSpinnerViewModel.CloseSpinnerView();
					//Set device current configuration in GUI screen.
					Application.Current.Dispatcher.Invoke(() =>
					{
						LoadDeviceAppliedData();
					});
					_eventAggregator.GetEvent<FactorySettingStartMdiEvent>().Publish();
					MessageWindowViewModel.MsgShow(LanguageSupport.Properties.Resources.POPUP_FACTORY_RESET_SUCCESS_MESSAGE, MessagePopupButtonTypes.OK, MessagePopupTypes.INFORMATION);
				}
				catch (Exception)
				{
					// When the address changed, the reset call is expected to fail as the link
					// drops. After 5 s the code reconnects to the default address.
					if (isCommunicationChanged)
					{
						Task.Run(() =>
						{
							System.Threading.Thread.Sleep(5000);
							var connectionInfo = new ConnectionInformation();
							connectionInfo.ProductType = _currentProjectModel;
							connectionInfo.Status = ConnectionStatus.DISCONNECTED;
							_eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(connectionInfo);
							_eventAggregator.GetEvent<ConnectSensorEvent>().Publish(new ConnectionInformation() { ProductType = _currentProjectModel, ConnectionType = ProjectConnectionType.ETHERNET, EthernetConnectionInfo = new EthernetConnectionInfo() { Ip = "192.168.1.2", Port = 3050 } });
							LoadingSpinnerViewModel.CloseSpinnerView();
						});
					}
					else
					{
						LoadingSpinnerViewModel.CloseSpinnerView();
						var connectionInfo = new ConnectionInformation();
						connectionInfo.ProductType = _currentProjectModel;
						connectionInfo.Status = ConnectionStatus.DISCONNECTED;
						_eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(connectionInfo);
					}
				}
			});
		}

		private void Help()
		{
			var vm = new PDFViewerPopupViewModel(LanguageSupport.Properties.Resources.MENU_PARAMETER_GUIDE, "parameter-guide");
			DialogService.OpenDialog(vm);
		}

		private bool CheckProjectNameValidity(string value)
		{
			// Project names are 1 to 200 characters: ASCII letters, digits, underscore, dot,
			// hyphen, space and the listed East Asian scripts.
			var regex = new Regex("^[0-9a-zA-Z_\\.\\-\\ \\p{IsHiragana}\\p{IsKatakana}\\p{IsCJKUnifiedIdeographs}\\p{IsHangulSyllables}]{" + 1 + "," + 200 + "}$");

			return regex.IsMatch(value);
		}

		private bool CheckDeviceNameValidity(string name)
		{
			// Check printable characters and check string lenght
			var regex = new Regex("^[0-9a-zA-Z_\\.\\-\\p{IsHiragana}\\p{IsKatakana}\\p{IsCJKUnifiedIdeographs}\\p{IsHangulSyllables}]{" + 1 + "," + 20 + "}$");

			return regex.IsMatch(name);
		}

		private bool CheckNavigationSensor(ProjectModel model)
		{
			switch (model)
			{
				case ProjectModel.NAV350:
					return true;

				case ProjectModel.ROD300:
					return true;

				case ProjectModel.ROD500:
					return true;

				default:
					return false;
			}
		}

		private void FullScreen()
		{
			_eventAggregator.GetEvent<FullScreenEvent>().Publish(true);
		}
		#endregion
	}
}
