using Com.AgvSensorWrapper.Sensor;
using Microsoft.Practices.Unity;
using AnticollisionDataModel;
using AnticollisionDataModel.Enums;
using AnticollisionDataModel.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using GallaVik.Connection;
using GallaVik.Enum;
using GallaVik.FileHelper;
using GallaVik.GlobalVariables;
using GallaVik.Singletons;
using GallaVik.Menu;
using PelroVo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using WEnumerations;
using Com.AgvSensorWrapper.Structs;
using WCommunication;
using WUtils;
using WToolboxException;
using GallaVik.Settings;
using System.Threading.Tasks;
using AnticollisionsystemEvents;
using AnticollisionsystemEvents.Canvas;
using AnticollisionsystemEvents.Monitoring;
using System.Threading;
using AntiCollision.Enum;
using AnticollisionDataModel.InputOutputModel;
using AnticollisionDataModel.Extension;
using GallaVik.Configuration;
using System.Text.RegularExpressions;
using DialogWindow.Dialogs.DialogService;
using Prism.Interactivity.InteractionRequest;
using AnticollisionDeviceConfiguration.Events;
using System.Linq.Expressions;
using System.ComponentModel;
using LanguageSupport.Properties;
using AnticollisionDataModel.TeachInModel;
using GallaVik.RegistryHelper;
using GallaVik.Wizard;
using CustomInteractiveMessageBoxPopup.ViewModels;
using GallaVik.Project;
using PDFViewerPopup.ViewModels;
using NewProductSelection.ViewModels.AntiCollision;
using ChangeSettingsValidationPopup.ViewModels;
using LoadingSpinner.ViewModels;


namespace AnticollisionDeviceConfiguration.ViewModels
{
    public class AnticollisionDeviceConfigurationViewModel : BindableBase
    {
        #region private declarations

        private WEnumerations.ConnectionStatusEnum _lastConStatus = WEnumerations.ConnectionStatusEnum.Unknown;
        private WEnumerations.ConnectionStatusEnum _oldStatus = WEnumerations.ConnectionStatusEnum.Error;
        private List<DataAvailabilityEnum> _channelStateChanged = Enumerable.Repeat(DataAvailabilityEnum.Error, 10).ToList();

        private Dictionary<AntiCollisionScreenMode, bool> _applyStatusDictionary = new Dictionary<AntiCollisionScreenMode, bool>();

        private AnticollisionDataModel.GlobalAnticollisionValues _globalAnticollisionValues = new AnticollisionDataModel.GlobalAnticollisionValues();
        private IEventAggregator _eventAggregator;
        private IRegionManager _regionManager;
        private ConfigurationHelper _confingHelper;
        private int _lastField = -1;

        private bool LoadingData = true;

        private SubscriptionToken _disconnectEventToken;
        private SubscriptionToken _menuActionEventToken;
        private SubscriptionToken _connectEventToken;

        private const int MAX_HISTORY = 50;
        private const int MAX_APPLY_HISTORY = 10;

        private volatile bool _exitMDILoop;
        private CancellationTokenSource _mdiLoopCancellationTokenSource;

        private int _prototypeVersion;

        private bool atLeastOnUpdate = false;

        private string _destinationAfterApply;

        private NodeIndex _selectedNodeIndex;

        private WAgvSensor _sensorWrapper;
        private WDefaultValues _sensorDefaultValues;

        private uint _sensorIdentifier;
        private bool _newOrOpenedProject;
        private bool _openFromWizard = true;
        private bool _isNewProjectSaved = true;
        private bool isRecording;
        private MeasurmentUnit _usedUnit;
        private Dictionary<string, bool> _errorDictionary = new();
        private ObservableCollection<ParentNode> _nodes;
        public List<int> IndexFieldSetNameToUpdate { get; set; } = new();
        private ConnectionStatus _connectionStatus;
        private ObservableCollection<FieldTypeItem> _fieldTypesCollection;
        private FieldTypeItem _selectedFieldTypeItem;
        private ProjectModel _currentProjectModel = ProjectModel.AntiCollisionFlexi;
        private string _anticollisionTypeName;
        private string _currentView;
        private bool _confirmIsEnabled = false;
        private bool _resetAllIsEnabled = false;
        private bool _resetIsEnabled = true;
        private bool _applyIsEnabled = false;
        private bool _isDisconnectButtonEnabled = false;
        private Brush _projectNameForeground;
        private Brush _projectNameBorderBrush;
        private bool _isProjectNameValid;
        private string _projectNameValue;
        private string _connectedIP;
        private string _connectedPort;
        private string _connectionStatusText;
        private string _deviceName;
        private Brush _deviceNameForeground;
        private Brush _deviceNameBorderBrush;
        private Visibility _anticollisionDeviceConfigVisibility;
        private Visibility _fieldSetPanelVisibility;
        private Visibility _connectDeviceButtonVisibility;
        private Visibility _disconnectDeviceButtonVisibility;
        private Visibility _PortNumberFooterVisibility;
        private Visibility _helpButtonVisibility;
        public SolidColorBrush _connectivityColor;
        private Visibility _IPAddressFooterVisibility;
        private ParentNode _selectedParentNode;

        private ProductConnectionTypeEnum _productConnectionType = ProductConnectionTypeEnum.Mdi;

        #endregion

        #region Public properties

        private const string Format7 = "High";
        private const string Format8 = "Low";
        private const string Format10 = "";
        private const string Format11 = "0.8in";
        private const string Format12 = "1.2in";
        private const string Format13 = "1.6in";
        private const string Format14 = "2.0in";
        private const string Format15 = "2.4in";
        private const string Format16 = "2.8in";
        private const string Format17 = "6.0in";
        private const string Format18 = "7.9in";
        private const string Format19 = "19.7in";

        public HistoryHelper<GlobalAnticollisionValues> ScreenValuesHistory { get; set; } = new(MAX_HISTORY);
        public HistoryHelper<GlobalAnticollisionValues> ApplyValuesHistory { get; set; } = new(MAX_APPLY_HISTORY);
        private bool IsMirrored { get; set; }
        private GlobalAnticollisionValues InitialDataModel { get; set; }
        public GlobalAnticollisionValues ScreenDataModel { get; set; }
        public GlobalAnticollisionValues PreviousData { get; set; }
        public ObservableCollection<FieldTypeItem> FieldTypesCollection
        {
            get => _fieldTypesCollection;
            set => SetProperty(ref _fieldTypesCollection, value);
        }

        public FieldTypeItem SelectedFieldTypeItem
        {
            get => _selectedFieldTypeItem;
            set
            {
                if (_selectedFieldTypeItem != null && _selectedFieldTypeItem.IsSelected)
                    _selectedFieldTypeItem.IsSelected = false;

                SetProperty(ref _selectedFieldTypeItem, value);
            }
        }

        public ObservableCollection<ParentNode> Nodes
        {
            get => _nodes;
            set
            {
                SetProperty(ref _nodes, value);
                if (_nodes != null)
                {
                    UpdateNodeIndexes();
                }
            }
        }

        public string AnticollisionTypeName
        {
            get => _anticollisionTypeName;
            set => SetProperty(ref _anticollisionTypeName, value);
        }

        public Node SelectedNode { get; set; }
        public Ellipse CurrentShape { get; set; }
        public DelegateCommand ConfirmCommand { get; set; }
        public DelegateCommand ResetAllCommand { get; set; }
        // Commande un peu différente car contient plusieurs paramètres
        public DelegateCommand<Tuple<ParentNode, ChildNode>> DeleteFieldInFieldSetCommand { get; set; }
        public DelegateCommand ResetAllFieldSet { get; set; }
        public DelegateCommand<ParentNode> DeleteFieldSetCommand { get; set; }
        public DelegateCommand<string> NavigateCommand { get; set; }
        public DelegateCommand ConnectOtherDeviceCommand { get; set; }
        public DelegateCommand DisconnectDeviceCommand { get; set; }
        public DelegateCommand CloneFieldSetCommand { get; set; }
        public DelegateCommand FullScreenCommand { get; set; }
        public DelegateCommand HelpCommand { get; set; }
        private Dispatcher AppDispatcher => Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
        public string CurrentView
        {
            get => _currentView;
            set => SetProperty(ref _currentView, value);
        }
        public bool ConfirmIsEnabled
        {
            get => _confirmIsEnabled;
            set
            {
                if (_lastConStatus == WEnumerations.ConnectionStatusEnum.Connected || !value)
                    SetProperty(ref _confirmIsEnabled, value);
            }
        }
        public bool ResetAllIsEnabled
        {
            get => _resetAllIsEnabled;
            set => SetProperty(ref _resetAllIsEnabled, value);
        }
        public bool ApplyIsEnabled
        {
            get => _applyIsEnabled;
            set => SetProperty(ref _applyIsEnabled, value);
        }
        public bool IsDisconnectButtonEnabled
        {
            get => _isDisconnectButtonEnabled;
            set => SetProperty(ref _isDisconnectButtonEnabled, value);
        }
        public bool ResetIsEnabled
        {
            get => _resetIsEnabled;
            set
            {
                if (_lastConStatus == WEnumerations.ConnectionStatusEnum.Connected || !value)
                    SetProperty(ref _resetIsEnabled, value);
            }
        }
        public Brush ProjectNameForeground
        {
            get => _projectNameForeground;
            set => SetProperty(ref _projectNameForeground, value);
        }

        public Brush ProjectNameBorderBrush
        {
            get => _projectNameBorderBrush;
            set => SetProperty(ref _projectNameBorderBrush, value);
        }

        public string ProjectNameValue
        {
            get => _projectNameValue;
            set
            {
                SetProperty(ref _projectNameValue, value);
                _eventAggregator.GetEvent<ProjectEvent>().Publish(ProjectChange.Changed);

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

        public string ConnectedIP
        {
            get => _connectedIP;
            set => SetProperty(ref _connectedIP, value);
        }
        public string ConnectedPort
        {
            get => _connectedPort;
            set => SetProperty(ref _connectedPort, value);
        }
        public string ConnectionStatusText
        {
            get => _connectionStatusText;
            set => SetProperty(ref _connectionStatusText, value);
        }

        public string DeviceName
        {
            get => _deviceName;
            set
            {
                SetProperty(ref _deviceName, value);
                if (!LoadingData)
                {
                    if (CheckDeviceNameValidity(value))
                    {
                        ResetErrorBush(ref _deviceNameForeground, ref _deviceNameBorderBrush);
                        _errorDictionary.Remove(nameof(DeviceName));
                        ScreenDataModel.DeviceConfigurationScreenValues.SensorName = value;
                        checkConfigChangedData();
                    }
                    else
                    {
                        SetErrorBrush(ref _deviceNameForeground, ref _deviceNameBorderBrush);
                        AddErrorInErrorDictionary(nameof(DeviceName));
                        checkConfigChangedData(false);
                    }
                }
                else
                {
                    ScreenDataModel.DeviceConfigurationScreenValues.SensorName = value;
                }
            }
        }

        public Brush DeviceNameForeground
        {
            get => _deviceNameForeground;
            set => SetProperty(ref _deviceNameForeground, value);
        }

        public Brush DeviceNameBorderBrush
        {
            get => _deviceNameBorderBrush;
            set => SetProperty(ref _deviceNameBorderBrush, value);
        }

        private void AnticollisionDeviceConfVisibility()
        {
            AnticollisionDeviceConfigVisibility = Visibility.Visible;

            // Susbscriptions to events present in MenuVisibility mode :
            InitCommonEvents();
        }
        public Visibility AnticollisionDeviceConfigVisibility
        {
            get => this._anticollisionDeviceConfigVisibility;

            set => SetProperty(ref this._anticollisionDeviceConfigVisibility, value);
        }

        public Visibility FieldSetPanelVisibility
        {
            get => this._fieldSetPanelVisibility;
            set => SetProperty(ref this._fieldSetPanelVisibility, value);
        }

        public Visibility ConnectDeviceButtonVisibility
        {
            get => _connectDeviceButtonVisibility;
            set => SetProperty(ref _connectDeviceButtonVisibility, value);
        }
        public Visibility DisconnectDeviceButtonVisibility
        {
            get => _disconnectDeviceButtonVisibility;
            set => SetProperty(ref _disconnectDeviceButtonVisibility, value);
        }

        public Visibility PortNumberFooterVisibility
        {
            get => _PortNumberFooterVisibility;
            set => SetProperty(ref _PortNumberFooterVisibility, value);
        }
        public Visibility HelpButtonVisibility
        {
            get => _helpButtonVisibility;
            set => SetProperty(ref _helpButtonVisibility, value);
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
            get => _connectivityColor;
            set => SetProperty(ref _connectivityColor, value);
        }

        public Visibility IPAddressFooterVisibility
        {
            get => _IPAddressFooterVisibility;
            set => SetProperty(ref _IPAddressFooterVisibility, value);
        }
        #endregion

        public AnticollisionDeviceConfigurationViewModel() { }
        public AnticollisionDeviceConfigurationViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, ConfigurationHelper pConfigHelper)
        {
            _eventAggregator = eventAggregator;
            _regionManager = regionManager;
            _confingHelper = pConfigHelper;

            _sensorWrapper = AnticollisionSingleton.Instance.Sensor;

            ScreenDataModel = new AnticollisionDataModel.GlobalAnticollisionValues();
            InitialDataModel = new AnticollisionDataModel.GlobalAnticollisionValues();
            PreviousData = new AnticollisionDataModel.GlobalAnticollisionValues();

            DeviceName = Resources.CONNECTION_USB_VISIOSCAN_AC;
            CurrentView = "AnticollisionDataVisualizationView";

            InitializeUI();

            if (Nodes != null)
                Nodes.CollectionChanged += (s, e) => UpdateNodeIndexes();

            _eventAggregator.GetEvent<ProductConnectionEvent>().Subscribe(productConnectionType =>
            {
                _productConnectionType = productConnectionType;
            });

            _eventAggregator.GetEvent<DrawingValidatedEvent>().Subscribe(UpdateNodeShape);

            _eventAggregator.GetEvent<DrawingCanvasLoadedEvent>().Subscribe(InitiateNodes);

            _eventAggregator.GetEvent<SensorTypeChangeEvent>().Subscribe((sensorType) =>
            {
                if (sensorType == ProjectModel.AntiCollisionFlexi || sensorType is ProjectModel.AaliaFlexi or ProjectModel.NavigationFlexi)
                {
                    _currentProjectModel = sensorType;
                    AnticollisionDeviceConfVisibility();
                }
                else
                {
                    //No events susbribed in other screens : need to unsbscribe.
                    UnsubscribeCommonEvents();
                }
            });

            // Reception des évènements de connexion                 
            _eventAggregator.GetEvent<ConnectSensorEvent>().Subscribe((x) =>
            {
                _currentProjectModel = x.ProductType;
                if (x.ProductType.Equals(ProjectModel.AntiCollisionFlexi)
                    || x.ProductType.Equals(ProjectModel.NavigationFlexi)
                    || x.ProductType.Equals(ProjectModel.AaliaFlexi))
                {
                    ConnectedIPAddressPortData(x);
                    ResetProjectButtons();
                }
            });

            _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Subscribe((status) =>
            {
                if (status.ProductType.Equals(ProjectModel.AntiCollisionFlexi)
                    || status.ProductType.Equals(ProjectModel.NavigationFlexi)
                    || status.ProductType.Equals(ProjectModel.AaliaFlexi))
                {
                    switch (status.Status)
                    {
                        case ConnectionStatus.Connected:
                            _mdiLoopCancellationTokenSource?.Cancel();
                            _mdiLoopCancellationTokenSource?.Dispose();
                            _exitMDILoop = false;
                            ResetFooter();
                            _mdiLoopCancellationTokenSource = new CancellationTokenSource();
                            _ = GetInputOutpoutData(_mdiLoopCancellationTokenSource.Token);
                            break;

                        case ConnectionStatus.Disconnected:
                            _exitMDILoop = true;
                            ResetProjectButtons();
                            ResetFooter();
                            break;
                        default:
                            break;
                    }

                    _connectionStatus = status.Status;
                }
            });

            _eventAggregator.GetEvent<SendReceiveNodes>().Subscribe((nodes) =>
            {
                Nodes = nodes;
            });

            _eventAggregator.GetEvent<ApplyDeviceConfigSettingsEvent>().Subscribe(HandleAppliedDataInOtherScreens);

            _eventAggregator.GetEvent<ApplyDeviceOutputSettingsEvent>().Subscribe(HandleAppliedDataInOtherScreens);

            _eventAggregator.GetEvent<ApplyGlobalSettingsEvent>().Subscribe(HandleAppliedDataInOtherScreens);

            _eventAggregator.GetEvent<DeviceSettingsModifiedEvent>().Subscribe(ToggleApplyButtonDeviceConfigurationEnable);
            _eventAggregator.GetEvent<OutputSettingsModifiedEvent>().Subscribe(ToggleApplyButtonOutputSettingsEnable);

            _eventAggregator.GetEvent<ResetAntiCollisionDeviceEvent>().Subscribe(ResetSensor);

            _eventAggregator.GetEvent<UnitChange>().Subscribe(unit => _usedUnit = unit);

            _eventAggregator.GetEvent<InputsOutputsChangedEvent>().Subscribe(HandleInputsOutputsEvent);

            _eventAggregator.GetEvent<InputSwitchChangedEvent>().Subscribe(HandleInputSwitchEvent);

            _eventAggregator.GetEvent<MirrorEvent>().Subscribe(() => IsMirrored = !IsMirrored);

            _eventAggregator.GetEvent<ResetViewEvent>().Subscribe(() => IsMirrored = false);

            _eventAggregator.GetEvent<TeachInStatusEvent>().Subscribe(teachInDto =>
            {
                switch (teachInDto.LearningStatus)
                {
                    case FieldLearningStatusEnum.Finalize:
                        RefreshField(teachInDto.FieldSetIndex, teachInDto.ZoneType);
                        break;
                    case FieldLearningStatusEnum.Abort:
                        _sensorWrapper.AbortLearning();
                        break;
                }
            });


            _eventAggregator.GetEvent<SelectedFieldSetInfo>().Subscribe((x) =>
            {
                _selectedNodeIndex = x;
            });

            DeleteFieldSetCommand = new DelegateCommand<ParentNode>(DeleteFieldSet);
            DeleteFieldInFieldSetCommand = new DelegateCommand<Tuple<ParentNode, ChildNode>>(DeleteFieldInFieldSet);
            ResetAllFieldSet = new DelegateCommand(ClearAllFieldSetContent);
            NavigateCommand = new DelegateCommand<string>(Navigate);
            ConnectOtherDeviceCommand = new DelegateCommand(AntiCollisionPopUp);
            DisconnectDeviceCommand = new DelegateCommand(DisconnectDevice);
            ConfirmCommand = new DelegateCommand(ConfirmToSensorPopup);
            ResetAllCommand = new DelegateCommand(ResetAllPopup);
            CloneFieldSetCommand = new DelegateCommand(ExecuteCloneFieldSet, CanCloneFieldSet);
            FullScreenCommand = new DelegateCommand(FullScreen);
            HelpCommand = new DelegateCommand(Help);

            _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Subscribe(ToggleApplyButton);

            _eventAggregator.GetEvent<ApplySettingsEvent>().Subscribe(data =>
            {
                if (data == AntiCollisionScreenMode.FieldSetting)
                    ConfirmToSensor(storeInFlash: true);
            });
        }

        private void Help()
        {
            DialogService.OpenDialog(new PDFViewerPopupViewModel(Resources.MENU_USER_GUIDE, "AC-user-guide"));
        }

        private void FullScreen()
        {
            _eventAggregator.GetEvent<FullScreenEvent>().Publish(true);
        }

        /// <summary>
        /// Unknown sets every mode already present in the dictionary to the given value, but adds
        /// no new keys. Only field, teach-in and Unknown changes drive the Confirm button; it is
        /// enabled only while connected and can be disabled at any time.
        /// </summary>
        private void ToggleApplyButton((bool, AntiCollisionScreenMode) tupleParameter)
        {
            if (tupleParameter.Item2 == AntiCollisionScreenMode.Unknown)
            {
                _applyStatusDictionary = _applyStatusDictionary.ToDictionary(kvp => kvp.Key, kvp => tupleParameter.Item1);
            }
            else
            {
                _applyStatusDictionary[tupleParameter.Item2] = tupleParameter.Item1;
            }

            if (tupleParameter.Item2 == AntiCollisionScreenMode.FieldSetting || tupleParameter.Item2 == AntiCollisionScreenMode.TeachIn || tupleParameter.Item2 == AntiCollisionScreenMode.Unknown)
            {
                if (_lastConStatus == WEnumerations.ConnectionStatusEnum.Connected || !tupleParameter.Item1)
                {
                    ConfirmIsEnabled = tupleParameter.Item1;
                }
            }
        }

        /// <summary>
        /// Unsubscribing first keeps one subscription per event when the sensor-type event fires
        /// more than once.
        /// </summary>
        private void InitCommonEvents()
        {
            UnsubscribeCommonEvents();

            _disconnectEventToken = _eventAggregator.GetEvent<DisconnectEvent>().Subscribe(DisconnectDevice);
            _menuActionEventToken = _eventAggregator.GetEvent<MenuActionsEvent>().Subscribe(item =>
            {
                // LoadingData suppresses undo-history entries while a menu action reloads data; it
                // is cleared at the end of the handler.
                LoadingData = true;

                // Undo and Redo load a state of the undo history. Exports leave the project and
                // undo history untouched; every other action clears history and goes through
                // LoadProject, which adds the starting entry.
                if (item.Action is MenuActionsEnum.Undo or MenuActionsEnum.Redo)
                {
                    LoadHistoryState(item.Action == MenuActionsEnum.Undo);
                }
                else if (item.Action is not MenuActionsEnum.ExportToExcel and not MenuActionsEnum.ExportToPdf)
                {
                    ScreenValuesHistory.ClearHistory();
                    LoadProject(item.Action, item.Value, null);
                    _eventAggregator.GetEvent<SettingsEvent>().Publish(new SettingsMenuFeedback { CanDisplayUndo = false, CanDisplayRedo = false });
                }

                switch (item.Action)
                {
                    case MenuActionsEnum.New:
                    case MenuActionsEnum.Load:
                    case MenuActionsEnum.LoadRecent:
                        ResetProjectButtons();
                        break;
                    case MenuActionsEnum.Close:
                        if (item.Value is bool resetSensor)
                        {
                            CloseProject(reloadAppliedData: resetSensor);
                        }
                        else
                        {
                            CloseProject();
                        }
                        // The undo history starts again from the screens as Close leaves them,
                        // which the project's values follow.
                        ScreenValuesHistory.ClearHistory();
                        ScreenValuesHistory.AddToHistory(((GlobalAnticollisionValues)ProjectSingleton.Instance.Project.ScreenValues).Clone());
                        _eventAggregator.GetEvent<SettingsEvent>().Publish(new SettingsMenuFeedback { CanDisplayUndo = false, CanDisplayRedo = false });
                        break;
                    case MenuActionsEnum.Factoryreset:
                        _eventAggregator.GetEvent<ResetAntiCollisionDeviceEvent>().Publish(AntiCollisionScreenMode.Unknown);
                        break;
                    case MenuActionsEnum.Save:
                        break;
                    case MenuActionsEnum.SaveAs:
                        break;
                    case MenuActionsEnum.ExportToExcel:
                        break;
                    case MenuActionsEnum.ExportToPdf:
                        break;
                    case MenuActionsEnum.Preferences:
                        break;
                    case MenuActionsEnum.SensorManagement:
                        break;
                }

                // After a load, the project's values are re-published as applied global settings,
                // which goes through the apply path in HandleAppliedDataInOtherScreens.
                if (item.Action == MenuActionsEnum.Load)
                {
                    _globalAnticollisionValues = (GlobalAnticollisionValues)ProjectSingleton.Instance.Project.ScreenValues;
                    _eventAggregator.GetEvent<ApplyGlobalSettingsEvent>().Publish(_globalAnticollisionValues);
                }

                LoadingData = false;
            });

            _connectEventToken = _eventAggregator.GetEvent<ConnectEvent>().Subscribe(AntiCollisionPopUp);
        }

        /// <summary>
        /// With reloadAppliedData, the screen model is first refreshed from the device while still
        /// connected; the device is disconnected in every case.
        /// </summary>
        private void CloseProject(bool reloadAppliedData = true)
        {
            if (reloadAppliedData && _sensorWrapper?.Communication != null && _sensorWrapper.Communication.IsConnected())
            {
                LoadDataFromDevice();
            }

            _newOrOpenedProject = false;
            _openFromWizard = false;
            _isNewProjectSaved = true;
            DisconnectDevice();
        }

        private void UnsubscribeCommonEvents()
        {
            if (_disconnectEventToken != null)
                _eventAggregator.GetEvent<DisconnectEvent>().Unsubscribe(_disconnectEventToken);
            if (_menuActionEventToken != null)
                _eventAggregator.GetEvent<MenuActionsEvent>().Unsubscribe(_menuActionEventToken);
            if (_connectEventToken != null)
                _eventAggregator.GetEvent<ConnectEvent>().Unsubscribe(_connectEventToken);
        }

        /// <summary>
        /// The project copy is updated even while disconnected; the Apply toggle is only published
        /// when connected.
        /// </summary>
        private void ToggleApplyButtonOutputSettingsEnable(AnticollisionDataModel.GlobalAnticollisionValues values)
        {
            if (_sensorWrapper?.Communication != null && _connectionStatus == ConnectionStatus.Connected)
            {
                // The != compares whatever equality the screen-value types define; the result
                // decides whether Apply is offered for the output screen.
                var toggle = ScreenDataModel.OutputSettingsScreenValues != values.OutputSettingsScreenValues;
                _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Publish((toggle, AntiCollisionScreenMode.OutputSetting));
            }
            ((GlobalAnticollisionValues)ProjectSingleton.Instance.Project.ScreenValues).OutputSettingsScreenValues = values.OutputSettingsScreenValues;
            if (!LoadingData)
            {
                ScreenValuesHistory.AddToHistory(values.Clone());
            }
        }

        private void ToggleApplyButtonDeviceConfigurationEnable(AnticollisionDataModel.GlobalAnticollisionValues values)
        {
            if (_sensorWrapper?.Communication != null && _connectionStatus == ConnectionStatus.Connected)
            {
                var toggle = ScreenDataModel.DeviceConfigurationScreenValues != values.DeviceConfigurationScreenValues;
                _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Publish((toggle, AntiCollisionScreenMode.DeviceSetting));
            }

            ((GlobalAnticollisionValues)ProjectSingleton.Instance.Project.ScreenValues).DeviceConfigurationScreenValues = values.DeviceConfigurationScreenValues;
            if (!LoadingData)
            {
                ScreenValuesHistory.AddToHistory(values.Clone());
            }
        }

        private void ConfirmToSensorPopup()
        {
            var result = MessageWindowViewModel.MsgShow(Resources.ANTICOLLISION_APPLY_CONFIRMATION_MESSAGE, MessagePopupButtonTypes.OkCancelCustom, MessagePopupTypes.NoIcon, Resources.GENERAL_APPLY);

            if (result == MessagePopupResultTypes.Ok)
            {
                ConfirmToSensor(storeInFlash: true);
            }
            else if (result == MessagePopupResultTypes.ApplyAndOpenPreviewMode)
            {
                // Apply fields & settings but not store them in flash
                ConfirmToSensor(storeInFlash: false);
                // Then show preview mode message about fields updated
                MessageWindowViewModel.MsgShow(Resources.ANTICOLLISION_FIELDS_UPDATED_PREVIEW_MODE_MESSAGE, MessagePopupButtonTypes.Ok, MessagePopupTypes.NoIcon);
                // Then activate zone modification detection
                _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Publish((true, AntiCollisionScreenMode.Monitoring));
                // Then navigate to monitoring view
                NavigateTo("AnticollisionFieldmonitoringView");
            }
        }

        /// <summary>
        /// Sends every non-empty child field of every set, plus any renamed set names, then
        /// optionally stores in flash after a one-second delay. Errors outside single field
        /// writes, including a null Nodes, are shown in a message.
        /// </summary>
        private void ConfirmToSensor(bool storeInFlash = false, bool ignoreSuccessMessage = false)
        {
            int fieldSetNumber = 0;
            List<WFieldData> listOfWFields = new List<WFieldData>();
            listOfWFields.Clear();
            try
            {
                // With no sets at all, the device fields are reset instead of sent.
                if (Nodes.Count() > 0)
                {
                    // look into nodes to extract shapes loaded in ObservableCollection
                    // then convert them into point and serialized it in a form of WFieldData
                    // after collecting every WFieldData send them 1 by 1 to the sensor
                    foreach (ParentNode node in Nodes)
                    {
                        fieldSetNumber++;

                        // if the ParentNode (FieldSet name) has changed => send to sensor
                        if (IndexFieldSetNameToUpdate.Contains(node.Index))
                        {
                            if (node != null)
                            {
                                WFieldName wFieldName = new WFieldName();
                                // The sensor numbers field sets from zero while Index is
                                // one-based, for example set 3 maps to sensor field 2.
                                wFieldName.FieldNumber = node.Index - 1;
                                wFieldName.MainName = node.Name;
                                _ = _sensorWrapper.SetFieldName(wFieldName);
                            }
                        }

                        foreach (ChildNode child in node.Children)
                        {
                            if (child.SensorPoints != null && child.SensorPoints.Any())
                            {
                                // A copy is taken so reversing for the mirrored view never changes
                                // the points held by the node.
                                var reversedpoints = new List<int>(child.SensorPoints);

                                // In mirror mode the point order is reversed and Parameter1 is set
                                // to 1; LoadDataFromDevice reads that flag back to restore the
                                // orientation.
                                if (IsMirrored)
                                    reversedpoints.Reverse();

                                WFieldData wField = new WFieldData()
                                {
                                    FieldNumber = (node.Index) - 1,
                                    ZoneType = (ZoneTypeEnum)(child.FieldType - 1),
                                    Parameter1 = IsMirrored ? 1 : 0,
                                    Parameter2 = 13,
                                    GUID = Guid.NewGuid().ToString(),
                                    Crc = 0,
                                    Data = reversedpoints,
                                };
                                listOfWFields.Add(wField);
                            }
                        }
                    }
                    IndexFieldSetNameToUpdate.Clear(); //vidage des FS name modifiés

                    // Send to sensor
                    foreach (var wField in listOfWFields)
                    {
                        try
                        {
                            // A failure on one field does not stop the remaining fields from being
                            // sent.
                            _sensorWrapper.SetField(wField);
                        }
                        catch (Exception)
                        {
                            // Continue with other fields even if one fails
                        }
                    }

                    // The sensor's active field is read back after writing so monitoring shows the
                    // set the sensor actually uses.
                    var selectedField = _sensorWrapper.GetSelectedField();
                    _lastField = (int)selectedField;
                    _eventAggregator.GetEvent<SensorSelectedFieldEvent>().Publish((int)selectedField);
                    _eventAggregator.GetEvent<MonitoringMirrorStateEvent>().Publish(IsMirrored);
                    _eventAggregator.GetEvent<NodesUpdatedEvent<ParentNode>>().Publish(Nodes.Clone().ToList());

                    if (storeInFlash)
                    {
                        LoadingSpinnerViewModel.OpenSpinnerView();

                        // StoreInFlash runs on a pool thread after a one-second pause; UI work
                        // afterwards goes back through the dispatcher, and the pending navigation
                        // target is consumed there.
                        Task.Delay(1000).ContinueWith(_ =>
                        {
                            _sensorWrapper.StoreInFlash();

                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Publish((false, AntiCollisionScreenMode.FieldSetting));
                                LoadingSpinnerViewModel.CloseSpinnerView();

                                if (!ignoreSuccessMessage)
                                    MessageWindowViewModel.MsgShow(Resources.ANTICOLLISION_FIELD_SETTINGS_SAVED_MESSAGE, MessagePopupButtonTypes.Ok, MessagePopupTypes.NoIcon);

                                if (!string.IsNullOrEmpty(_destinationAfterApply))
                                {
                                    NavigateTo(_destinationAfterApply);
                                    _destinationAfterApply = null;
                                }
                            });
                        });
                    }
                }
                else
                {
                    _eventAggregator.GetEvent<ResetAntiCollisionDeviceEvent>().Publish(AntiCollisionScreenMode.FieldSetting);
                    _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Publish((false, AntiCollisionScreenMode.FieldSetting));
                }
            }
            catch (Exception ex)
            {
                MessageWindowViewModel.MsgShow(ex.Message, MessagePopupButtonTypes.Ok, MessagePopupTypes.Error);
            }
        }

        private void ResetAllPopup()
        {
            var resultOfPopUp = MessageWindowViewModel.MsgShow(Resources.ANTICOLLISION_RESET_FIELDS_DRAWING_CONFIRM, MessagePopupButtonTypes.OkCancel, MessagePopupTypes.Warning);

            if (resultOfPopUp == MessagePopupResultTypes.Ok)
            {
                // Reinitialize all fields in flash
                _eventAggregator.GetEvent<ResetAntiCollisionDeviceEvent>().Publish(AntiCollisionScreenMode.FieldSetting);
            }
        }
        private void UpdateNodeIndexes()
        {
            for (int i = 0; i < Nodes.Count; i++)
            {
                Nodes[i].Index = i + 1;
            }
        }

        /// <summary>
        /// Clears the set's shapes and points rather than removing it from Nodes, so the set count
        /// stays the same.
        /// </summary>
        private void DeleteFieldSet(ParentNode node)
        {
            var applyBtnEnabled = false;

            if (Nodes.Contains(node))
            {
                applyBtnEnabled = ClearFieldSetContent(node);
                _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Publish((applyBtnEnabled, AntiCollisionScreenMode.FieldSetting));
                int idxChild = -1;
                int idxParent = -1;
                int fieldType = -1;
                PathGeometry refShape = null;
                List<int> sensorPoints = null;
                ParentNode parentNode = null;

                // The inner break exits only the child loop, so the last set with a selected child
                // wins; if none is selected the indexes stay -1 and parentNode is the last set.
                for (int i = 0; i < Nodes.Count; i++)
                {
                    parentNode = Nodes[i];
                    for (int j = 0; j < parentNode.Children.Count; j++)
                    {
                        if (parentNode.Children[j].IsSelected)
                        {
                            idxChild = j;
                            fieldType = parentNode.Children[j].FieldType;
                            refShape = parentNode.Children[j].Shape;
                            sensorPoints = parentNode.Children[j].SensorPoints;
                            idxParent = i;
                            break;
                        }
                    }
                }

                NodeIndex nodeInfo = new NodeIndex(idxParent, idxChild, fieldType, refShape, parentNode, parentNode.Children, sensorPoints);

                _eventAggregator.GetEvent<SelectedFieldSetInfo>().Publish(nodeInfo);
            }
        }

        /// <summary>
        /// Leaving a screen with pending changes asks for confirmation. Ok stores the target and
        /// publishes ApplySettingsEvent; navigation then happens after the apply completes or, for
        /// other screens, right away.
        /// </summary>
        private void Navigate(string navigatePath)
        {
            var navigate = true;

            if (navigatePath != null && CurrentView != navigatePath)
            {
                var messageBoxPopupMessage = GetNavigationConfirmationMessage();

                if (!string.IsNullOrEmpty(messageBoxPopupMessage))
                {
                    var resultOfPopUp = MessageWindowViewModel.MsgShow(messageBoxPopupMessage, MessagePopupButtonTypes.OkCancel, MessagePopupTypes.Warning, Resources.GENERAL_APPLY);

                    if (resultOfPopUp != MessagePopupResultTypes.Ok)
                    {
                        //cancel current navigation
                        navigate = false;
                        _destinationAfterApply = null;
                    }
                    else
                    {
                        _destinationAfterApply = navigatePath;

                        var applyMode = GetAntiCollisionScreenMode(navigatePath);
                        // For the field screen, navigation is deferred: ConfirmToSensor navigates
                        // to _destinationAfterApply once the flash write has finished.
                        if (applyMode == AntiCollisionScreenMode.FieldSetting)
                        {
                            navigate = false;
                        }

                        _eventAggregator.GetEvent<ApplySettingsEvent>().Publish(applyMode);
                    }
                }

                if (navigate)
                {
                    NavigateTo(navigatePath);
                }
            }
        }

        private void NavigateTo(string navigationPath)
        {
            _regionManager.RequestNavigate("ContentMainViewRegion", navigationPath);

            CurrentView = navigationPath;

            // Visibility pour le teachIn
            if (navigationPath == "AnticollisionFieldsettingView")
            {
                FieldSetPanelVisibility = Visibility.Visible;

                // Combined shapes are refreshed at Loaded priority so the field view's visual tree
                // exists before paths are rebuilt.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                {
                    RefreshAllPathCollections();
                }));
            }
            else
            {
                FieldSetPanelVisibility = Visibility.Collapsed;
            }

            _eventAggregator.GetEvent<MenuItemVisibilityEvent>().Publish(navigationPath);
        }

        private string GetNavigationConfirmationMessage()
        {
            var messageBoxPopupMessage = string.Empty;
            switch (CurrentView)
            {
                case "AnticollisionDataVisualizationView":
                    if (_applyStatusDictionary.TryGetValue(AntiCollisionScreenMode.DeviceSetting, out var applyDeviceSettings) && applyDeviceSettings)
                    {
                        messageBoxPopupMessage = Resources.POPUP_CHANGES_NOT_SAVED;
                    }
                    break;
                case "AnticollisionOutputsettingView":
                    if (_applyStatusDictionary.TryGetValue(AntiCollisionScreenMode.OutputSetting, out var applyOutputSettings) && applyOutputSettings)
                    {
                        messageBoxPopupMessage = Resources.POPUP_CHANGES_NOT_SAVED;
                    }
                    break;
                case "AnticollisionFieldsettingView":
                    if (_applyStatusDictionary.TryGetValue(AntiCollisionScreenMode.FieldSetting, out var applyFieldSettings) && applyFieldSettings)
                    {
                        messageBoxPopupMessage = Resources.POPUP_DRAWINGS_NOT_SAVED;
                    }
                    break;
            }
            return messageBoxPopupMessage;
        }

        /// <summary>
        /// The mode is chosen from the screen being left (CurrentView), not from navigationPath;
        /// any other view counts as device settings.
        /// </summary>
        private AntiCollisionScreenMode GetAntiCollisionScreenMode(string navigationPath)
        {
            switch (CurrentView)
            {
                case "AnticollisionOutputsettingView":
                    return AntiCollisionScreenMode.OutputSetting;
                case "AnticollisionFieldsettingView":
                    return AntiCollisionScreenMode.FieldSetting;
                case "AnticollisionFieldmonitoringView":
                    return AntiCollisionScreenMode.Monitoring;
            }

            return AntiCollisionScreenMode.DeviceSetting;
        }

        public void RefreshAllPathCollections()
        {
            if (Nodes == null) return;

            foreach (var parent in Nodes)
            {
                parent.UpdateCombinedShape();
            }
        }

        /// <summary>
        /// The tree is filled to 16 empty sets only when it has none, as the canvas loads or a new
        /// project starts.
        /// </summary>
        private void InitiateNodes()
        {
            if (Nodes.Count == 0)
                AddFieldSet(16);
        }

        /// <summary>
        /// Points are zeroed in place instead of cleared, keeping the list length the sensor
        /// expects; returns true only if something actually changed.
        /// </summary>
        private bool ClearFieldSetContent(ParentNode parentNode)
        {
            var wasUpdated = false;

            foreach (ChildNode child in parentNode.Children)
            {
                if (child.Shape != null)
                {
                    child.Shape = null;
                    wasUpdated = true;
                }
                if (child.SensorPoints != null)
                {
                    if (!child.SensorPoints.All(point => point == 0))
                    {
                        child.SensorPoints = child.SensorPoints.Select(x => 0).ToList();
                        wasUpdated = true;
                    }
                }
            }

            if (wasUpdated)
            {
                parentNode.UpdateCombinedShape();
            }

            return wasUpdated;
        }

        private void ClearAllFieldSetContent()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                atLeastOnUpdate = false;
                foreach (ParentNode parentNode in Nodes)
                {
                    var wasUpdated = ClearFieldSetContent(parentNode);
                    // atLeastOnUpdate is reset before each clear, so it reports whether this
                    // clear changed data.
                    atLeastOnUpdate |= wasUpdated;
                }

                _eventAggregator.GetEvent<ClearCanvasEvent>().Publish();
                _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Publish((atLeastOnUpdate, AntiCollisionScreenMode.FieldSetting));
            });
        }

        /// <summary>
        /// The 16-set limit is checked only against the count before adding, so a quantity above
        /// the remaining room can still exceed it.
        /// </summary>
        private void AddFieldSet(int quantity = 1)
        {
            _eventAggregator.GetEvent<LoadingTreeViewEvent>().Publish(true);
            if (Nodes.Count >= 16)
            {
                MessageWindowViewModel.MsgShow(string.Format(Resources.ANTICOLLISION_LIMIT_FIELD_SET_REACHED_MESSAGE, 16), MessagePopupButtonTypes.Ok, MessagePopupTypes.Warning);
            }
            else
            {
                for (int i = 0; i < quantity; i++)
                {
                    ParentNode parentNode = new()
                    {
                        Name = "Field Set",
                        IsEditing = false
                    };

                    parentNode.Children.Add(new ChildNode
                    {
                        Name = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_NEAR_FIELD,
                        FieldType = (int)FieldTypeEnum.NEAR_FIELD,
                    });
                    parentNode.Children.Add(new ChildNode
                    {
                        Name = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_MIDDLE_FIELD,
                        FieldType = (int)FieldTypeEnum.MIDDLE_FIELD,
                    });
                    parentNode.Children.Add(new ChildNode
                    {
                        Name = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_FAR_FIELD,
                        FieldType = (int)FieldTypeEnum.FAR_FIELD,
                    });

                    Nodes.Add(parentNode);
                    // Nodes[i] counts from the start of the collection, so it expands newly added
                    // sets only when Nodes was empty beforehand.
                    Nodes[i].IsExpanded = true;
                }

                UpdateNodeIndexes();
                Nodes[0].Children[0].IsSelected = true;

                _eventAggregator.GetEvent<TreeViewDataLoadedEvent>().Publish(Nodes);
                _eventAggregator.GetEvent<LoadingTreeViewEvent>().Publish(false);
            }
        }

        private void SelectFirstChildOfNewParent(int parentIndex)
        {
            if (Nodes != null && Nodes.Count > parentIndex && parentIndex >= 0)
            {
                var parentNode = Nodes[parentIndex];

                if (parentNode.Children.Count > 0)
                {
                    var firstChild = parentNode.Children[0];

                    if (firstChild != null)
                    {
                        var nodeInfo = new NodeIndex(parentIndex, 0, firstChild.FieldType, firstChild.Shape)
                        {
                            SensorPoints = firstChild.SensorPoints
                        };
                        _eventAggregator.GetEvent<SelectedFieldSetInfo>().Publish(nodeInfo);
                    }
                }
            }
        }

        private void DeleteFieldInFieldSet(Tuple<ParentNode, ChildNode> tuple)
        {
            ParentNode node = tuple.Item1;
            ChildNode child = tuple.Item2;

            if (node.Children.Contains(child))
            {
                node.Children.Remove(child);
            }
        }

        /// <summary>
        /// A ChildNodeIndex of -1 means no field is selected and is ignored. A drawing change
        /// enables Apply and Reset only while connected.
        /// </summary>
        public void UpdateNodeShape(NodeIndex nodeInfo)
        {
            if (Nodes.Count > nodeInfo.ParentNodeIndex)
            {
                ParentNode parentNode = Nodes[nodeInfo.ParentNodeIndex];

                if (nodeInfo.ChildNodeIndex == -1)
                {
                    return;
                }

                if (parentNode.Children.Count > nodeInfo.ChildNodeIndex)
                {
                    parentNode.Children[nodeInfo.ChildNodeIndex].Shape = nodeInfo.Shape;
                    parentNode.Children[nodeInfo.ChildNodeIndex].SensorPoints = nodeInfo.SensorPoints;
                    parentNode.UpdateCombinedShape();
                }

                _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Publish((_lastConStatus == WEnumerations.ConnectionStatusEnum.Connected, AntiCollisionScreenMode.FieldSetting));
                ResetIsEnabled = _lastConStatus == WEnumerations.ConnectionStatusEnum.Connected;
            }
        }

        /// <summary>
        /// Builds the label-to-text pairs shown in the before/after confirmation. Unknown includes
        /// both device and output groups; entries depending on _prototypeVersion appear only for
        /// newer devices.
        /// </summary>
        private Dictionary<string, string> CreateDictionarySettings(GlobalAnticollisionValues screenValue, AntiCollisionScreenMode screenMode)
        {
            var dictionary = new Dictionary<string, string>();

            // Device Configuration
            if (screenMode is AntiCollisionScreenMode.DeviceSetting or AntiCollisionScreenMode.Unknown)
            {
                dictionary.Add(Resources.RAWDATA_CONFIG_DATA_DEVICE_NAME, screenValue.DeviceConfigurationScreenValues.SensorName);
                dictionary.Add(Resources.ANTICOLLISION_CONTAMINATION_ERROR, screenValue.DeviceConfigurationScreenValues.ContaminationThreshold.Error.ToString());
                dictionary.Add(Resources.ANTICOLLISION_CONTAMINATION_WARNING, screenValue.DeviceConfigurationScreenValues.ContaminationThreshold.Warning.ToString());
                // Angles are stored in hundredths of a degree, for example 13500 shows as "135 °".
                dictionary.Add(Resources.RAWDATA_CONFIG_BOUNDARY_1, $"{screenValue.DeviceConfigurationScreenValues.AngleRange.Start / 100d:0.##} °");
                dictionary.Add(Resources.RAWDATA_CONFIG_BOUNDARY_2, $"{screenValue.DeviceConfigurationScreenValues.AngleRange.Stop / 100d:0.##} °");
                // Detection mode exists from prototype 28 on and on/off delays from prototype 22
                // on; the same thresholds gate the writes in ApplySettingsToSensor.
                if (_prototypeVersion > 27)
                {
                    dictionary.Add(Resources.ANTICOLLISION_NEAR_DETECTION_MODE, screenValue.DeviceConfigurationScreenValues.ZoneMode == ZoneModeEnum.ObjectSize ? Resources.ANTICOLLISION_NAVIGATION_DETECTION_MODE_OBJECT_SIZE : Resources.ANTICOLLISION_NAVIGATION_DETECTION_MODE_NUMBER_SPOTS);

                }
                dictionary.Add(Resources.ANTICOLLISION_NEAR_OBJECT_SIZE, GetObjectSizePresentationString(screenValue.DeviceConfigurationScreenValues.ObjectSize.Near));
                dictionary.Add(Resources.ANTICOLLISION_NEAR_SPOTS_NUMBER, screenValue.DeviceConfigurationScreenValues.WarningSpot.Near.ToString());
                dictionary.Add(Resources.ANTICOLLISION_MIDDLE_SPOTS_NUMBER, screenValue.DeviceConfigurationScreenValues.WarningSpot.Middle.ToString());
                dictionary.Add(Resources.ANTICOLLISION_FAR_SPOTS_NUMBER, screenValue.DeviceConfigurationScreenValues.WarningSpot.Far.ToString());

                if (_prototypeVersion > 21)
                {
                    dictionary.Add(string.Format(Resources.ANTICOLLISION_ZONE_DELAY, 1, Resources.GENERAL_ON.ToUpper()), screenValue.DeviceConfigurationScreenValues.OnDelays.Near.ToString());
                    dictionary.Add(string.Format(Resources.ANTICOLLISION_ZONE_DELAY, 1, Resources.GENERAL_OFF.ToUpper()), screenValue.DeviceConfigurationScreenValues.OffDelays.Near.ToString());
                    dictionary.Add(string.Format(Resources.ANTICOLLISION_ZONE_DELAY, 2, Resources.GENERAL_ON.ToUpper()), screenValue.DeviceConfigurationScreenValues.OnDelays.Middle.ToString());
                    dictionary.Add(string.Format(Resources.ANTICOLLISION_ZONE_DELAY, 2, Resources.GENERAL_OFF.ToUpper()), screenValue.DeviceConfigurationScreenValues.OffDelays.Middle.ToString());
                    dictionary.Add(string.Format(Resources.ANTICOLLISION_ZONE_DELAY, 3, Resources.GENERAL_ON.ToUpper()), screenValue.DeviceConfigurationScreenValues.OnDelays.Far.ToString());
                    dictionary.Add(string.Format(Resources.ANTICOLLISION_ZONE_DELAY, 3, Resources.GENERAL_OFF.ToUpper()), screenValue.DeviceConfigurationScreenValues.OffDelays.Far.ToString());
                }
            }


            // Output Settings
            if (screenMode is AntiCollisionScreenMode.OutputSetting or AntiCollisionScreenMode.Unknown)
            {
                dictionary.Add(string.Format(Resources.ANTICOLLISION_OUTPUT_FUNCTION, 1), GetFunctionEnumPresentationString(screenValue.OutputSettingsScreenValues.OutputFunction.Output1));
                dictionary.Add(string.Format(Resources.ANTICOLLISION_OUTPUT_FUNCTION, 2), GetFunctionEnumPresentationString(screenValue.OutputSettingsScreenValues.OutputFunction.Output2));
                dictionary.Add(string.Format(Resources.ANTICOLLISION_OUTPUT_FUNCTION, 3), GetFunctionEnumPresentationString(screenValue.OutputSettingsScreenValues.OutputFunction.Output3));
                dictionary.Add(string.Format(Resources.ANTICOLLISION_OUTPUT_FUNCTION, 4), GetFunctionEnumPresentationString(screenValue.OutputSettingsScreenValues.OutputFunction.Output4));
                dictionary.Add(string.Format(Resources.ANTICOLLISION_OUTPUT_ACTIVE_LEVEL, 1), GetLevelEnumPresentationString(screenValue.OutputSettingsScreenValues.OutputActiveLevel.Level1));
                dictionary.Add(string.Format(Resources.ANTICOLLISION_OUTPUT_ACTIVE_LEVEL, 2), GetLevelEnumPresentationString(screenValue.OutputSettingsScreenValues.OutputActiveLevel.Level2));
                dictionary.Add(string.Format(Resources.ANTICOLLISION_OUTPUT_ACTIVE_LEVEL, 3), GetLevelEnumPresentationString(screenValue.OutputSettingsScreenValues.OutputActiveLevel.Level3));
                dictionary.Add(string.Format(Resources.ANTICOLLISION_OUTPUT_ACTIVE_LEVEL, 4), GetLevelEnumPresentationString(screenValue.OutputSettingsScreenValues.OutputActiveLevel.Level4));
                dictionary.Add(string.Format(Resources.ANTICOLLISION_OUTPUT_ACTIVE_LEVEL, 5), GetLevelEnumPresentationString(screenValue.OutputSettingsScreenValues.OutputActiveLevel.ErrorLevel));
                if (screenValue.OutputSettingsScreenValues.AgvSensorLeds.StatusLed) dictionary.Add($"{Resources.RAWDATA_CONFIG_LED} {Resources.RAWDATA_CONFIG_STATUS}", Resources.GENERAL_ON.ToUpper());
                else dictionary.Add($"{Resources.RAWDATA_CONFIG_LED} {Resources.RAWDATA_CONFIG_STATUS}", Resources.GENERAL_OFF.ToUpper());
                if (screenValue.OutputSettingsScreenValues.AgvSensorLeds.LogoLed) dictionary.Add($"{Resources.RAWDATA_CONFIG_LED} {Resources.RAWDATA_CONFIG_LOGO}", Resources.GENERAL_ON.ToUpper());
                else dictionary.Add($"{Resources.RAWDATA_CONFIG_LED} {Resources.RAWDATA_CONFIG_LOGO}", Resources.GENERAL_OFF.ToUpper());
                if (screenValue.OutputSettingsScreenValues.AgvSensorLeds.ContaminationLed) dictionary.Add(Resources.ANTICOLLISION_OUTPUTS_CONTAMINATION_LED, Resources.GENERAL_ON.ToUpper());
                else dictionary.Add(Resources.ANTICOLLISION_OUTPUTS_CONTAMINATION_LED, Resources.GENERAL_OFF.ToUpper());
                if (_prototypeVersion > 27)
                {
                    dictionary.Add(Resources.ANTICOLLISION_NAVIGATION_DETECTION_MODE, screenValue.DeviceConfigurationScreenValues.ZoneMode == ZoneModeEnum.ObjectSize ? Resources.ANTICOLLISION_NAVIGATION_DETECTION_MODE_OBJECT_SIZE : Resources.ANTICOLLISION_NAVIGATION_DETECTION_MODE_NUMBER_SPOTS);

                }

            }

            return dictionary;
        }

        private string GetLevelEnumPresentationString(WEnumerations.ActiveLevelEnum activeLevelEnum)
        {
            var level = "";
            switch (activeLevelEnum)
            {
                case ActiveLevelEnum.Low:
                    level = Format8;
                    break;
                case ActiveLevelEnum.High:
                    level = Format7;
                    break;
            }
            return level;
        }

        private string GetFunctionEnumPresentationString(WEnumerations.FunctionEnum functionEnum)
        {
            var function = string.Empty;

            switch (functionEnum)
            {
                case FunctionEnum.NearField:
                    function = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_NEAR_FIELD;
                    break;
                case FunctionEnum.MiddleField:
                    function = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_MIDDLE_FIELD;
                    break;
                case FunctionEnum.FarField:
                    function = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_FAR_FIELD;
                    break;
                case FunctionEnum.Unknown:
                    function = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_NOT_USED;
                    break;
                case FunctionEnum.WindowContamination:
                    function = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_WINDOW_CONTAMINATION_WARNING;
                    break;
            };

            return function;
        }

        /// <summary>
        /// Unmatched sizes return an empty string. Metric text is built from the enum name, for
        /// example Os300 shows as "30mm"; imperial text comes from the Format constants.
        /// </summary>
        private string GetObjectSizePresentationString(ObjSizeEnum objSizeEnum)
        {
            var size = Format10;
            switch (objSizeEnum)
            {
                case ObjSizeEnum.Os200:
                    size = (_usedUnit == MeasurmentUnit.Metric) ? "20mm" : Format11;
                    break;
                case ObjSizeEnum.Os300:
                    size = (_usedUnit == MeasurmentUnit.Metric) ? "30mm" : Format12;
                    break;
                case ObjSizeEnum.Os400:
                    size = (_usedUnit == MeasurmentUnit.Metric) ? "40mm" : Format13;
                    break;
                case ObjSizeEnum.Os500:
                    size = (_usedUnit == MeasurmentUnit.Metric) ? "50mm" : Format14;
                    break;
                case ObjSizeEnum.Os600:
                    size = (_usedUnit == MeasurmentUnit.Metric) ? "60mm" : Format15;
                    break;
                case ObjSizeEnum.Os700:
                    size = (_usedUnit == MeasurmentUnit.Metric) ? "70mm" : Format16;
                    break;
                case ObjSizeEnum.Os1500:
                    size = (_usedUnit == MeasurmentUnit.Metric) ? "150mm" : Format17;
                    break;
                case ObjSizeEnum.Os2000:
                    size = (_usedUnit == MeasurmentUnit.Metric) ? "200mm" : Format18;
                    break;
                case ObjSizeEnum.Os5000:
                    size = (_usedUnit == MeasurmentUnit.Metric) ? "500mm" : Format19;
                    break;
            }

            return size;
        }

        /// <summary>
        /// Does nothing while disconnected. Unknown writes both the device and output groups; angle
        /// range and contamination wait for the device result via .Result.
        /// </summary>
        private void ApplySettingsToSensor(AntiCollisionScreenMode screenMode)
        {
            if (_sensorWrapper?.Communication != null && _sensorWrapper.Communication.IsConnected())
            {
                // Device Settings
                if (screenMode == AntiCollisionScreenMode.DeviceSetting || screenMode == AntiCollisionScreenMode.Unknown)
                {
                    _sensorWrapper.SetDeviceName(ScreenDataModel.DeviceConfigurationScreenValues.SensorName);

                    WAngleRange angleRange = new WAngleRange()
                    {
                        Start = ScreenDataModel.DeviceConfigurationScreenValues.AngleRange.Start,
                        Stop = ScreenDataModel.DeviceConfigurationScreenValues.AngleRange.Stop
                    };
                    var test2 = _sensorWrapper.SetAngleRange(angleRange).Result;

                    WContaminationThreshold WContaminationThreshold = new WContaminationThreshold();

                    WContaminationThreshold.Error = ScreenDataModel.DeviceConfigurationScreenValues.ContaminationThreshold.Error;
                    WContaminationThreshold.Warning = ScreenDataModel.DeviceConfigurationScreenValues.ContaminationThreshold.Warning;
                    var test1 = _sensorWrapper.SetContaminationThreshold(WContaminationThreshold).Result;

                    _sensorWrapper.SetObjectSize(ScreenDataModel.DeviceConfigurationScreenValues.ObjectSize);
                    _sensorWrapper.SetWarningSpot(ScreenDataModel.DeviceConfigurationScreenValues.WarningSpot);
                    if (_prototypeVersion > 21)
                    {
                        _sensorWrapper.SetOnDelay(ScreenDataModel.DeviceConfigurationScreenValues.OnDelays);
                        _sensorWrapper.SetOffDelay(ScreenDataModel.DeviceConfigurationScreenValues.OffDelays);
                    }

                    if (_prototypeVersion > 27)
                    {
                        _sensorWrapper.SetZone1Mode(ScreenDataModel.DeviceConfigurationScreenValues.ZoneMode);
                    }
                }

                // Output Settings
                if (screenMode == AntiCollisionScreenMode.OutputSetting || screenMode == AntiCollisionScreenMode.Unknown)
                {
                    _sensorWrapper.SetOutputFunction(ScreenDataModel.OutputSettingsScreenValues.OutputFunction);
                    _sensorWrapper.SetOutputActiveLevel(ScreenDataModel.OutputSettingsScreenValues.OutputActiveLevel);
                    _sensorWrapper.SetSensorLeds(ScreenDataModel.OutputSettingsScreenValues.AgvSensorLeds);
                }

                //Update the initial values of the data being used
                InitialDataModel.CopyFrom(ScreenDataModel);
                // PreviousData tracks the last applied state so later edits compare against what
                // the device holds.
                PreviousData.CopyFrom(ScreenDataModel);

                checkConfigChangedData();
            }
        }

        private void ConnectedIPAddressPortData(ConnectionInformation item)
        {
            try
            {
                TaltaNia.TaltaNiaCommunication communication;

                if (item.ConnectionType == ProjectConnectionType.Ethernet)
                {
                    // An empty IP address reports Unknown status and stops before any
                    // communication object is created.
                    if (item.EthernetConnectionInfo.Ip.Equals(""))
                    {
                        item.Status = ConnectionStatus.Unknown;
                        _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(item);
                        return;
                    }

                    communication = new WCommunication.WEthernetCommunication(new WEthernetSettings(item.EthernetConnectionInfo.Ip, item.EthernetConnectionInfo.Port, item.EthernetConnectionInfo.Port));
                }
                else
                {
                    // The last two numbers passed to WUsbSettings are fixed values used for every
                    // USB connection.
                    communication = new WCommunication.WUsbCommunication(new WUsbSettings(item.UsbConnectionInfo.VendorId, item.UsbConnectionInfo.ProductId, 129, 1));
                }

                UpdateConnectionFooter(item);

                // Création de la communication
                _sensorWrapper.Communication = communication;

                // Reset to Unknown so the first status raised by the new communication always
                // counts as a change in Comm_CommunicationEvent, even if it matches the previous
                // connection's last status.
                _lastConStatus = WEnumerations.ConnectionStatusEnum.Unknown;

                /* We need to unsubscribe before subscribing to ensure no duplicates */
                communication.CommunicationEvent -= Comm_CommunicationEvent;
                communication.CommunicationEvent += Comm_CommunicationEvent;

                try
                {
                    // Envoi des données
                    _sensorWrapper.Initialize();
                    var version = _sensorWrapper.GetVersion();

                    _prototypeVersion = version.Prototype;

                    // These product models are not handled by this view; throwing sends the flow
                    // to the catch below, which disconnects and reports Error.
                    switch (_currentProjectModel)
                    {
                        case ProjectModel.Unknown:
                        case ProjectModel.RawDataMeasurement:
                        case ProjectModel.AntiCollision:
                        case ProjectModel.AntiCollisionAgvDriving:
                            throw new Exception();
                    }

                    // Devices with prototype 19 or later report their own defaults; older ones get
                    // defaults built from the local model's Default() values.
                    if (version.Prototype >= 19)
                    {
                        _sensorDefaultValues = _sensorWrapper.GetDefaultValues();
                    }
                    else
                    {
                        _sensorDefaultValues = new WDefaultValues();

                        var defaultOutputSettings = new OutputSettingsScreenValues();
                        defaultOutputSettings.Default();
                        _sensorDefaultValues.SensorLeds = defaultOutputSettings.AgvSensorLeds;
                        _sensorDefaultValues.OutputActiveLevel = defaultOutputSettings.OutputActiveLevel;
                        _sensorDefaultValues.OutputFunction = defaultOutputSettings.OutputFunction;

                        var defaultDeviceConfig = new DeviceConfigurationScreenValues();
                        defaultDeviceConfig.Default();
                        _sensorDefaultValues.AngleRange = defaultDeviceConfig.AngleRange;
                        _sensorDefaultValues.ContaminationThreshold = defaultDeviceConfig.ContaminationThreshold;
                        _sensorDefaultValues.ObjectSize = defaultDeviceConfig.ObjectSize;
                        _sensorDefaultValues.DeviceName = defaultDeviceConfig.SensorName;
                        _sensorDefaultValues.WarningSpot = defaultDeviceConfig.WarningSpot;
                        _sensorDefaultValues.OnDelays = defaultDeviceConfig.OnDelays;
                        // ZoneMode is not copied here, so for older prototypes
                        // ResetDeviceConfiguration takes ZoneMode from the WDefaultValues instance
                        // as constructed.
                        _sensorDefaultValues.OffDelays = defaultDeviceConfig.OffDelays;
                    }

                    //Initialiser la communication
                    _sensorWrapper.SendMdi();

                    // Subscribe to Communication_Event
                    _sensorWrapper.Communication.CommunicationEvent += Communication_Event;

                    _eventAggregator.GetEvent<MdiStatusChangedEvent>().Publish(MDIStatusEnum.Connected);
                    _eventAggregator.GetEvent<ToggleResetButtonEvent>().Publish(true);

                    // update UI
                    Dictionary<MenuActionsEnum, Object> menuEvent = new Dictionary<MenuActionsEnum, Object>();
                    menuEvent.Add(MenuActionsEnum.NewAntiColision, null);
                    LoadProject(menuEvent, null, item);

                    var connectionsHistoryHelper = new ConnectionsHistoryHelper<ConnectionHistoryWrapper>(_confingHelper.GetApplicationTempDir());
                    var deviceName = _sensorWrapper.GetDeviceName();
                    // Connection history is keyed by the version's CanNumber; the entry is added
                    // only the first time that identifier is seen, and existing entries are not
                    // updated.
                    _sensorIdentifier = _sensorWrapper.GetVersion().CanNumber;

                    var connectionItemToUpdate = connectionsHistoryHelper.HistoryList()
                        .Where(h => h.SensorIdentifier == _sensorIdentifier)
                        .FirstOrDefault();

                    if (connectionItemToUpdate == null) // first time connecting to this sensor.
                    {
                        connectionItemToUpdate = new ConnectionHistoryWrapper();
                        connectionItemToUpdate.SensorIdentifier = (int)_sensorIdentifier;
                        connectionItemToUpdate.SensorModel = _currentProjectModel;
                        connectionItemToUpdate.SensorName = deviceName;
                        connectionItemToUpdate.ConnectionInformation.ConnectionType = item.ConnectionType;
                        connectionItemToUpdate.ConnectionInformation.EthernetConnectionInfo = item.EthernetConnectionInfo;
                        connectionItemToUpdate.ConnectionInformation.UsbConnectionInfo = item.UsbConnectionInfo;
                        connectionsHistoryHelper.AddToHistory(connectionItemToUpdate);
                    }
                }
                catch (Exception)
                {
                    if (_sensorWrapper.Communication.IsConnected())
                    {
                        _sensorWrapper.Communication.Disconnect();
                        _eventAggregator.GetEvent<ToggleResetButtonEvent>().Publish(false);
                    }
                    item.Status = ConnectionStatus.Error;
                    _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(item);
                }
            }
            catch
            {
                if (_sensorWrapper.Communication.IsConnected())
                {
                    _sensorWrapper.Communication.Disconnect();
                    _eventAggregator.GetEvent<ToggleResetButtonEvent>().Publish(false);
                }
                item.Status = ConnectionStatus.Error;
                _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(item);
            }
        }

        /// <summary>
        /// Forwards a connection status only when it differs from the last one published, so
        /// alternating repeats of the same value are not re-published.
        /// </summary>
        private void Communication_Event(object sender, WCommunicationStatus status)
        {
            // Sometimes there is a bug and the status will switch between Connecting and Error ... This fix will eliminate this bug.
            if (_oldStatus != status.Status)
            {
                _oldStatus = status.Status;
                _eventAggregator.GetEvent<ConnectionStatusChangeEvent>().Publish(status.Status);
            }

            // _channelStateChanged holds ten entries, so a status carrying more than ten channels
            // would index past the list.
            for (int i = 0; i < status.Channels.Count; i++)
            {
                // Only channels of the globally selected channel type are tracked; a change is
                // published once per transition, not on every status.
                if (ImperialGlobalVar.ChannelType == status.Channels[i].Type && _channelStateChanged[i] != status.Channels[i].RawDataAvailability)
                {
                    _channelStateChanged[i] = status.Channels[i].RawDataAvailability;
                    _eventAggregator.GetEvent<ChannelAvailabilityChangeEvent>().Publish(_channelStateChanged[i]);
                }
            }
        }

        private void Comm_CommunicationEvent(object sender, WCommunicationStatus e)
        {
            if (e.Status != _lastConStatus)
            {
                _lastConStatus = e.Status;
                if (e.Status == WEnumerations.ConnectionStatusEnum.Connected)
                {
                    // Runs only on the transition into Connected, because _lastConStatus filters
                    // repeated statuses; the challenge exchange happens once per connection,
                    // before the reset-all button is enabled.
                    var challenge = _sensorWrapper.RequestChallenge();

                    // The challenge response is computed by the native Calculate into a fixed
                    // 256-byte buffer; unused bytes stay zero and are part of the UTF-8 string
                    // sent back with SendCypher.
                    byte[] resPtr = new byte[256];
                    Calculate(challenge, 2, resPtr, 36);
                    var key2 = Encoding.UTF8.GetString(resPtr);

                    var cy = _sensorWrapper.SendCypher(key2).Result;

                    ResetAllIsEnabled = true;
                }
                else
                {
                    ResetAllIsEnabled = false;
                }
            }
        }

        private void UpdateConnectionFooter(ConnectionInformation item)
        {
            if (item.ConnectionType == ProjectConnectionType.Ethernet)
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

        private void InitializeUI()
        {
            AnticollisionDeviceConfigVisibility = Visibility.Hidden;

            SetConnectivityColor(true);

            ConnectDeviceButtonVisibility = Visibility.Collapsed;
            DisconnectDeviceButtonVisibility = Visibility.Visible;

            FieldSetPanelVisibility = Visibility.Collapsed;

            Nodes = new();

            AnticollisionTypeName = Resources.GENERAL_TYPE_ANTI_COLLISION;

            HelpButtonVisibility = Visibility.Visible;
            ResetFooter();
        }

        /// <summary>
        /// Load the selected project into the AntiCollision view.
        /// </summary>
        /// <param name="action">The type of project loading action being performed</param>
        /// <param name="objectValue"></param>
        private void LoadProject(MenuActionsEnum action, object objectValue, ConnectionInformation item)
        {
            switch (action)
            {
                case MenuActionsEnum.New:
                    // Starting a new project while connected over MDI first disconnects the
                    // device.
                    if (_productConnectionType == ProductConnectionTypeEnum.Mdi && _sensorWrapper.Communication.IsConnected())
                    {
                        DisconnectDevice();
                    }

                    _newOrOpenedProject = true;
                    _isNewProjectSaved = false;

                    Project projectToUpdate = ProjectHelper.NewProject<GlobalAnticollisionValues>();
                    projectToUpdate.Model = AppState.Instance.SelectedDevice.ProductType;
                    _currentProjectModel = projectToUpdate.Model;

                    var values = new GlobalAnticollisionValues();

                    projectToUpdate.ScreenValues = values;
                    projectToUpdate.ScreenValues.Default();

                    ProjectSingleton.Instance.Project = projectToUpdate;
                    projectToUpdate.Name = Resources.UNTITLED_PROJECT;
                    ProjectNameValue = projectToUpdate.Name;

                    //Update all the other lists to prevent triggering the ApplyButton
                    InitialDataModel.Default();
                    ScreenDataModel.Default();

                    ClearAllFieldSetContent();
                    // A new project has its 16 empty field sets even before the field screen loads.
                    InitiateNodes();
                    //Sending default values to other screens
                    if (_productConnectionType == ProductConnectionTypeEnum.Mdi)
                    {
                        LoadProjectData();
                    }
                    else
                    {
                        LoadSettingsInScreen((GlobalAnticollisionValues)ProjectSingleton.Instance.Project.ScreenValues);
                    }

                    checkConfigChangedData();
                    Navigate("AnticollisionDataVisualizationView");
                    break;
                case MenuActionsEnum.Save:
                    ProjectSingleton.Instance.Project.Name = string.IsNullOrEmpty(ProjectNameValue) ? Resources.UNTITLED_PROJECT : ProjectNameValue;
                    FetchNodesInScreenModel();
                    ProjectSingleton.Instance.Project.Model = _currentProjectModel;
                    ProjectHelper.SaveProject(ProjectSingleton.Instance.Project);

                    _isNewProjectSaved = true;
                    break;
                case MenuActionsEnum.SaveAs:
                    if (!_isProjectNameValid)
                    {
                        MessageWindowViewModel.MsgShow(Resources.POPUP_INVALID_PROJECT_NAME, MessagePopupButtonTypes.Ok, MessagePopupTypes.Error);
                    }
                    else
                    {
                        SaveCurrentProject();
                    }

                    break;
                case MenuActionsEnum.NewAntiColision:
                    // A project that is already open or new is refreshed from the device and then
                    // overlaid with the project's stored values.
                    if (_newOrOpenedProject)
                    {
                        LoadDataFromDevice();
                        LoadProjectData();

                        item.Status = ConnectionStatus.Connected;
                        _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(item);

                        checkConfigChangedData();
                    }
                    else
                    {
                        _newOrOpenedProject = true;
                        // A Load-type connection keeps the project that was just opened and
                        // switches back to Mdi for later actions.
                        if (_productConnectionType != ProductConnectionTypeEnum.Load)
                        {
                            Project newProject = ProjectHelper.NewProject<GlobalAnticollisionValues>();
                            newProject.Model = _currentProjectModel;

                            var values1 = new GlobalAnticollisionValues();

                            newProject.ScreenValues = values1;
                            newProject.ScreenValues.Default();

                            ProjectSingleton.Instance.Project = newProject;
                            newProject.Name = Resources.UNTITLED_PROJECT;
                            ProjectNameValue = newProject.Name;
                        }
                        else
                        {
                            _productConnectionType = ProductConnectionTypeEnum.Mdi;
                        }

                        LoadDataFromDevice();
                        LoadSettingsInScreen(ScreenDataModel);

                        // Coming from the wizard, the device values are kept as they are;
                        // otherwise the saved project file, if any, is reopened and its values
                        // applied on top.
                        if (_openFromWizard) // if it comes from the wizard, don't reconnect to device
                        {
                            _newOrOpenedProject = false;
                        }
                        else
                        {
                            if (ProjectSingleton.Instance.Project.FilePath != null)
                            {
                                ProjectSingleton.Instance.Project = ProjectHelper.OpenProject<GlobalAnticollisionValues>(ProjectSingleton.Instance.Project.FilePath);
                                ProjectNameValue = ProjectSingleton.Instance.Project.Name;
                            }

                            LoadProjectData();

                            item.Status = ConnectionStatus.Connected;
                            _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(item);
                        }

                        checkConfigChangedData();
                    }
                    break;
                case MenuActionsEnum.Load:
                case MenuActionsEnum.LoadRecent:
                    _newOrOpenedProject = true;

                    // objectValue must be a file path here; a null value throws.
                    ProjectSingleton.Instance.Project = ProjectHelper.OpenProject<GlobalAnticollisionValues>(objectValue.ToString());
                    ProjectNameValue = ProjectSingleton.Instance.Project.Name;

                    if (_productConnectionType == ProductConnectionTypeEnum.Load)
                    {
                        LoadSettingsInScreen((GlobalAnticollisionValues)ProjectSingleton.Instance.Project.ScreenValues);
                    }
                    else
                    {
                        LoadProjectData();
                    }

                    LoadDrawingsFromProject((GlobalAnticollisionValues)ProjectSingleton.Instance.Project.ScreenValues);

                    checkConfigChangedData();
                    break;
            }


            // Every load path ends by recording the resulting screen state as the base undo entry.
            var globalData = new GlobalAnticollisionValues();
            globalData.CopyFrom(ScreenDataModel);
            ScreenValuesHistory.AddToHistory(globalData);
        }


        /// <summary>
        /// Save the current project under a file path chosen by the user.
        /// </summary>
        /// <returns>True if the project was successfully saved, false otherwise.</returns>
        private bool SaveCurrentProject()
        {
            DateTime now = DateTime.Now;
            // The suggested file name is the current date followed by the project name, for
            // example "2024-01-31_Line A".
            string nextProjectName = now.ToString("yyyy-MM-dd") + "_" + ProjectNameValue;
            string filePath = FileHelper.GetCompleteFilePath(MenuActionsEnum.SaveAs, nextProjectName, new List<FileFormatsEnum> { FileFormatsEnum.Antico }, Resources.MENU_SAVE_AS);

            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }

            ProjectSingleton.Instance.Project.FilePath = filePath;
            ProjectSingleton.Instance.Project.Name = string.IsNullOrEmpty(ProjectNameValue) ? Resources.UNTITLED_PROJECT : ProjectNameValue;

            FetchNodesInScreenModel();

            // Save name and model
            ProjectSingleton.Instance.Project.Model = _currentProjectModel;
            ProjectHelper.SaveProject(ProjectSingleton.Instance.Project);

            _isNewProjectSaved = true;
            return true;
        }

        /// <summary>
        /// The project's field sets are rebuilt from the tree. Lists with no positive point, or none
        /// yet (a set that was never drawn), are saved empty, and LoadDrawingsFromProject recreates them as zero-filled lists.
        /// </summary>
        private void FetchNodesInScreenModel()
        {
            //Clearing FieldSets before saving
            ((GlobalAnticollisionValues)ProjectSingleton.Instance.Project.ScreenValues).FieldSets.Clear();

            //Fetching nodes into screenmodel
            foreach (var parentNode in Nodes)
            {
                ACFieldSet fieldSet = new ACFieldSet();
                fieldSet.FieldNumber = parentNode.Index;
                fieldSet.FieldName = parentNode.Name;

                foreach (ChildNode Child in parentNode.Children)
                {
                    switch (Child.FieldType)
                    {
                        case (int)FieldTypeEnum.NEAR_FIELD:
                            fieldSet.NearField.SensorPoints = Child.SensorPoints?.Any(x => x > 0) == true ? Child.SensorPoints : new List<int>();
                            fieldSet.NearField.Shape = Child.Shape;
                            break;
                        case (int)FieldTypeEnum.MIDDLE_FIELD:
                            fieldSet.MiddleField.SensorPoints = Child.SensorPoints?.Any(x => x > 0) == true ? Child.SensorPoints : new List<int>();
                            fieldSet.MiddleField.Shape = Child.Shape;
                            break;
                        case (int)FieldTypeEnum.FAR_FIELD:
                            fieldSet.FarField.SensorPoints = Child.SensorPoints?.Any(x => x > 0) == true ? Child.SensorPoints : new List<int>();
                            fieldSet.FarField.Shape = Child.Shape;
                            break;
                    }
                }
                ((GlobalAnticollisionValues)ProjectSingleton.Instance.Project.ScreenValues).FieldSets.Add(fieldSet);
            }
        }

        /// <summary>
        /// Load the drawings from the project object into the AntiCollision view.
        /// </summary>
        /// <param name="values">The antiCollision data model containing the drawings</param>
        private void LoadDrawingsFromProject(GlobalAnticollisionValues values)
        {
            Nodes.Clear();
            _eventAggregator.GetEvent<ClearCanvasEvent>().Publish();

            _eventAggregator.GetEvent<LoadingTreeViewEvent>().Publish(true);

            foreach (ACFieldSet fieldSet in values.FieldSets)
            {
                ParentNode parentNode = new()
                {
                    IsExpanded = true,
                    Name = fieldSet.FieldName
                };
                var NearAreaChild = new ChildNode();
                var MiddleAreaChild = new ChildNode();
                var FarAreaChild = new ChildNode();

                NearAreaChild.FieldType = (int)FieldTypeEnum.NEAR_FIELD;
                NearAreaChild.Name = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_NEAR_FIELD;
                // An empty near field becomes 689 zero points, middle and far 1377, giving each
                // child a list of the length for its zone.
                NearAreaChild.SensorPoints = fieldSet.NearField.SensorPoints.Count == 0 ? new List<int>(new int[689]) : fieldSet.NearField.SensorPoints;
                NearAreaChild.Shape = fieldSet.NearField.Shape;

                MiddleAreaChild.FieldType = (int)FieldTypeEnum.MIDDLE_FIELD;
                MiddleAreaChild.Name = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_MIDDLE_FIELD;
                MiddleAreaChild.SensorPoints = fieldSet.MiddleField.SensorPoints.Count == 0 ? new List<int>(new int[1377]) : fieldSet.MiddleField.SensorPoints;
                MiddleAreaChild.Shape = fieldSet.MiddleField.Shape;

                FarAreaChild.FieldType = (int)FieldTypeEnum.FAR_FIELD;
                FarAreaChild.Name = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_FAR_FIELD;
                FarAreaChild.SensorPoints = fieldSet.FarField.SensorPoints.Count == 0 ? new List<int>(new int[1377]) : fieldSet.FarField.SensorPoints;
                FarAreaChild.Shape = fieldSet.FarField.Shape;

                parentNode.Children.Add(NearAreaChild);
                parentNode.Children.Add(MiddleAreaChild);
                parentNode.Children.Add(FarAreaChild);

                Nodes.Add(parentNode);
            }

            // Every project is saved with its field sets; a new one has 16 empty sets.
            Nodes[0].Children[0].IsSelected = true;
            _eventAggregator.GetEvent<LoadingTreeViewEvent>().Publish(false);
            _eventAggregator.GetEvent<TreeViewDataLoadedEvent>().Publish(Nodes);
        }

        /// <summary>
        /// Runs the menu actions on the UI thread with LoadingData set so the steps create no undo
        /// entries.
        /// </summary>
        private void LoadProject(Dictionary<MenuActionsEnum, Object> pMenuEvent, Object objectValue, ConnectionInformation item)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                LoadingData = true;
                foreach (MenuActionsEnum item1 in pMenuEvent.Keys)
                {
                    LoadProject(item1, pMenuEvent[item1], item);
                }
                LoadingData = false;
            });
        }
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

                _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Publish((false, AntiCollisionScreenMode.FieldSetting));
            }
        }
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

        private void AntiCollisionPopUp()
        {
            if (!_isNewProjectSaved)
            {
                var result = MessageWindowViewModel.MsgShow(Resources.POPUP_CURRENT_CONFIG_OVERWRITTEN, MessagePopupButtonTypes.OkCancelCustom, MessagePopupTypes.Warning, Resources.GENERAL_CONNECT_ANYWAY, null, Resources.GENERAL_SAVE_APPLY_LATER);
                switch (result)
                {
                    case MessagePopupResultTypes.Cancel:
                    case MessagePopupResultTypes.BackToNeedAction:
                        return;
                    case MessagePopupResultTypes.Save:
                        if (!SaveCurrentProject())
                        {
                            return;
                        }
                        break;
                }

                _eventAggregator.GetEvent<MenuActionsEvent>().Publish(new MenuAction { Action = MenuActionsEnum.Close });
            }

            _openFromWizard = !_newOrOpenedProject;

            if (_sensorWrapper?.Communication != null && _sensorWrapper.Communication.IsConnected())
            {
                _sensorWrapper.Communication.Disconnect();
                _eventAggregator.GetEvent<ToggleResetButtonEvent>().Publish(false);
            }

            checkConfigChangedData();

            DialogService.OpenDialog(new AntiCollisionViewModel(_eventAggregator, _regionManager, _currentProjectModel, "CONNECT", true));

            if (_sensorWrapper?.Communication != null && _sensorWrapper.Communication.IsConnected())
            {
                ResetProjectButtons();
            }
        }

        private void DisconnectDevice()
        {
            if (_sensorWrapper?.Communication != null && _sensorWrapper.Communication.IsConnected())
            {
                _sensorWrapper.Communication.Disconnect();
                _eventAggregator.GetEvent<ToggleResetButtonEvent>().Publish(false);
            }

            _eventAggregator.GetEvent<MdiStatusChangedEvent>().Publish(MDIStatusEnum.Disconnected);
            ResetProjectButtons();
            var status = new ConnectionInformation();
            status.Status = ConnectionStatus.Disconnected;
            status.ProductType = _currentProjectModel;
            _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(status);

            _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Publish((false, AntiCollisionScreenMode.Unknown));
            _connectionStatus = ConnectionStatus.Disconnected;
            _lastConStatus = WEnumerations.ConnectionStatusEnum.Error;
        }

        private void LoadProjectData()
        {
            ProjectNameValue = ProjectSingleton.Instance.Project.Name;
            LoadSettingsInScreen((GlobalAnticollisionValues)ProjectSingleton.Instance.Project.ScreenValues);
            ScreenDataModel.CopyFrom((GlobalAnticollisionValues)ProjectSingleton.Instance.Project.ScreenValues);
            PreviousData.CopyFrom((GlobalAnticollisionValues)ProjectSingleton.Instance.Project.ScreenValues);
        }

        /// <summary>
        /// Loads the previous (Undo) or next (Redo) state of the undo history into the screens and
        /// ScreenDataModel, as LoadProjectData does for a project; the screens get a copy, so later
        /// edits leave the history entry as it was. LoadingData is set by the caller.
        /// </summary>
        private void LoadHistoryState(bool previous)
        {
            if (previous ? !ScreenValuesHistory.IsAnyPrevious() : !ScreenValuesHistory.IsAnyNext())
            {
                return;
            }

            var state = previous ? ScreenValuesHistory.GetPrevious() : ScreenValuesHistory.GetNext();
            LoadSettingsInScreen(state.Clone());
            ScreenDataModel.CopyFrom(state);
            DeviceName = ScreenDataModel.DeviceConfigurationScreenValues.SensorName;
            checkConfigChangedData();
            _eventAggregator.GetEvent<SettingsEvent>().Publish(new SettingsMenuFeedback { CanDisplayUndo = ScreenValuesHistory.IsAnyPrevious(), CanDisplayRedo = ScreenValuesHistory.IsAnyNext() });
        }

        private void LoadSettingsInScreen(GlobalAnticollisionValues toSetup)
        {
            _eventAggregator.GetEvent<DeviceSettingsCollectedEvent>().Publish(toSetup);
            _eventAggregator.GetEvent<OutputSettingsModifiedEvent>().Publish(toSetup);
            _eventAggregator.GetEvent<DeviceSettingsModifiedEvent>().Publish(toSetup);
        }

        private void checkConfigChangedData()
        {
            checkConfigChangedData(true);
        }

        /// <summary>
        /// Outside loading, each call pushes the current state onto the undo history. Apply is
        /// enabled only when connected, with no name errors, data differing from the initial model,
        /// and enableButton set.
        /// </summary>
        private void checkConfigChangedData(bool enableButton)
        {
            //Don't listen the event if its modify the data
            if (!LoadingData)
            {
                GlobalAnticollisionValues lastState = new GlobalAnticollisionValues();
                lastState.CopyFrom(ScreenDataModel);
                ScreenValuesHistory.AddToHistory(lastState);
                _eventAggregator.GetEvent<SettingsEvent>().Publish(new SettingsMenuFeedback() { CanDisplayUndo = true, CanDisplayRedo = false });
            }

            if (_sensorWrapper?.Communication != null && _sensorWrapper.Communication.IsConnected()
                && _errorDictionary.Count() == 0 && ScreenDataModel != InitialDataModel
                && enableButton && !isRecording)
            {
                _eventAggregator.GetEvent<ProjectEvent>().Publish(ProjectChange.Changed);

                ApplyIsEnabled = true;
            }
            else
            {
                _eventAggregator.GetEvent<ProjectEvent>().Publish(ProjectChange.Unchanged);
                ApplyIsEnabled = false;
            }
        }

        /// <param name="fieldNumber">Numéro du champ à rafraichir</param>
        private void RefreshField(int fieldNumber, ZoneTypeEnum fieldType)
        {
            //Besoin d'un temps de pause pour attendre que la communication soit stable afin de ne pas obtenir d'erreur CRC
            Thread.Sleep(500);

            _eventAggregator.GetEvent<LoadingTreeViewEvent>().Publish(true);
            var wfield = _sensorWrapper.GetField((int)fieldNumber, fieldType);
            var childNode = Nodes.SelectMany(p => p.Children).FirstOrDefault(c => c.IsSelected);
            _selectedNodeIndex.SensorPoints = wfield.Data;
            // With no selected child, childNode is null and this assignment throws.
            childNode.SensorPoints = wfield.Data;
            _eventAggregator.GetEvent<LoadingTreeViewEvent>().Publish(false);
            _eventAggregator.GetEvent<TreeViewDataLoadedEvent>().Publish(Nodes);
            _eventAggregator.GetEvent<SendReceiveNodes>().Publish(Nodes);
            _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Publish((true, AntiCollisionScreenMode.TeachIn));
            _eventAggregator.GetEvent<SelectedFieldSetInfo>().Publish(_selectedNodeIndex);
        }

        /// <summary>
        /// Reads all settings and the 16 field sets from the device and rebuilds the tree.
        /// LoadingData stays true until the end so the property setters add no undo entries. Only
        /// WCommunicationException is handled.
        /// </summary>
        private void LoadDataFromDevice()
        {
            try
            {
                LoadingData = true;

                DeviceName = _sensorWrapper.GetDeviceName();
                ScreenDataModel.DeviceConfigurationScreenValues.SensorName = DeviceName;

                // update DataModel and send mdi values to the view
                WAngleRange angleBoundaries = _sensorWrapper.GetAngleRange();
                ScreenDataModel.DeviceConfigurationScreenValues.AngleRange.Start = angleBoundaries.Start;
                ScreenDataModel.DeviceConfigurationScreenValues.AngleRange.Stop = angleBoundaries.Stop;

                WObjectSize objectSizes = _sensorWrapper.GetObjectSize();
                ScreenDataModel.DeviceConfigurationScreenValues.ObjectSize = objectSizes;

                WOutputFunction outputFunctions = _sensorWrapper.GetOutputFunction();
                ScreenDataModel.OutputSettingsScreenValues.OutputFunction = outputFunctions;

                WActiveLevel activeLevels = _sensorWrapper.GetOutputActiveLevel();
                ScreenDataModel.OutputSettingsScreenValues.OutputActiveLevel = activeLevels;

                WAgvSensorLeds agvLeds = _sensorWrapper.GetSensorLeds();
                ScreenDataModel.OutputSettingsScreenValues.AgvSensorLeds = agvLeds;

                WWarningSpot warningValues = _sensorWrapper.GetWarningSpot();
                ScreenDataModel.DeviceConfigurationScreenValues.WarningSpot = warningValues;

                WOnOffDelay offValues = _sensorWrapper.GetOffDelay();
                ScreenDataModel.DeviceConfigurationScreenValues.OffDelays = offValues;

                WOnOffDelay onValues = _sensorWrapper.GetOnDelay();
                ScreenDataModel.DeviceConfigurationScreenValues.OnDelays = onValues;

                if (_sensorWrapper.GetInputControlModeStatus() == InputControleModeStatus.Field)
                {
                    ScreenDataModel.MonitoringScreenValues.InputSettingsSwitch = false;
                    _eventAggregator.GetEvent<InputSwitchChangedEvent>().Publish((ScreenDataModel.MonitoringScreenValues.InputSettingsSwitch, true));
                }
                else
                {
                    ScreenDataModel.MonitoringScreenValues.InputSettingsSwitch = true;
                    _eventAggregator.GetEvent<InputSwitchChangedEvent>().Publish((ScreenDataModel.MonitoringScreenValues.InputSettingsSwitch, true));
                }

                if (_prototypeVersion >= 28)
                {
                    ScreenDataModel.DeviceConfigurationScreenValues.ZoneMode = _sensorWrapper.GetZone1Mode();
                }

                _eventAggregator.GetEvent<LoadingTreeViewEvent>().Publish(true);
                Nodes.Clear();

                var lstReverse = new List<bool>();
                var isMirror = false;

                // construct shapes from mdi data received
                for (int x = 0; x <= 15; x++)
                {
                    try
                    {
                        var wField1 = _sensorWrapper.GetField(x, ZoneTypeEnum.Near);
                        lstReverse.Add(wField1.Parameter1 == 1);

                        var wField2 = _sensorWrapper.GetField(x, ZoneTypeEnum.Middle);
                        lstReverse.Add(wField2.Parameter1 == 1);

                        var wField3 = _sensorWrapper.GetField(x, ZoneTypeEnum.Far);
                        lstReverse.Add(wField3.Parameter1 == 1);
                        var wFieldName = _sensorWrapper.GetFieldName(x);

                        var fieldset = new ACFieldSet();
                        fieldset.FieldName = wFieldName.MainName;
                        fieldset.NearField = new FieldSetDto(wField1);
                        fieldset.MiddleField = new FieldSetDto(wField2);
                        fieldset.FarField = new FieldSetDto(wField3);

                        var nearSelected = wField1.Data != null && !wField1.Data.All(point => point == 0);
                        var middleSelected = wField2.Data != null && !wField2.Data.All(point => point == 0);
                        var farSelected = wField3.Data != null && !wField3.Data.All(point => point == 0);
                        // The mirror flag accumulates across sets: once any earlier field carries
                        // Parameter1 == 1, every following set is reversed too.
                        isMirror = lstReverse.Where(x => x).Count() > 0;

                        // near
                        ParentNode parentNode = new()
                        {
                            Name = !string.IsNullOrEmpty(wFieldName.MainName) ? wFieldName.MainName : $"Field Set {x + 1}",
                            Index = (x + 1),
                            IsEditing = false
                        };
                        // A rename while connected queues the set index so ConfirmToSensor sends
                        // the new name on the next apply.
                        parentNode.PropertyChanged += (s, args) =>
                        {
                            if (args.PropertyName == nameof(ParentNode.DisplayName))
                            {
                                if (_lastConStatus == WEnumerations.ConnectionStatusEnum.Connected)
                                {
                                    _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Publish((true, AntiCollisionScreenMode.FieldSetting));

                                    if (s is ParentNode parentNode && !IndexFieldSetNameToUpdate.Contains(parentNode.Index)) // for a later update
                                        IndexFieldSetNameToUpdate.Add(parentNode.Index);
                                }
                            }
                        };

                        var points1 = nearSelected ? (wField1.Data?.ToList() ?? new List<int>()) : new List<int>();
                        var points1Reversed = new List<int>(points1);

                        if (isMirror)
                            points1Reversed.Reverse();

                        parentNode.Children.Add(new ChildNode
                        {
                            Name = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_NEAR_FIELD,
                            FieldType = (int)FieldTypeEnum.NEAR_FIELD,
                            SensorPoints = points1Reversed,
                            FromSensor = true
                        });

                        // middle (même manipulations)
                        var points2 = middleSelected ? (wField2.Data?.ToList() ?? new List<int>()) : new List<int>();
                        var points2Reversed = new List<int>(points2);

                        if (isMirror)
                            points2Reversed.Reverse();

                        parentNode.Children.Add(new ChildNode
                        {
                            Name = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_MIDDLE_FIELD,
                            FieldType = (int)FieldTypeEnum.MIDDLE_FIELD,
                            SensorPoints = points2Reversed,
                            FromSensor = true
                        });

                        // far (meme manipulations)
                        var points3 = farSelected ? (wField3.Data?.ToList() ?? new List<int>()) : new List<int>();
                        var points3Reversed = new List<int>(points3);

                        if (isMirror)
                            points3Reversed.Reverse();

                        parentNode.Children.Add(new ChildNode
                        {
                            Name = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_FAR_FIELD,
                            FieldType = (int)FieldTypeEnum.FAR_FIELD,
                            SensorPoints = points3Reversed,
                            FromSensor = true
                        });

                        Nodes.Add(parentNode);
                        parentNode.IsExpanded = true;
                    }
                    catch (Exception)
                    {
                        // An unreadable set keeps its place so later sets keep their device index.
                        if (Nodes.Count == x)
                        {
                            ParentNode emptyNode = new()
                            {
                                Name = $"Field Set {x + 1}",
                                Index = (x + 1),
                                IsEditing = false
                            };
                            emptyNode.Children.Add(new ChildNode
                            {
                                Name = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_NEAR_FIELD,
                                FieldType = (int)FieldTypeEnum.NEAR_FIELD,
                                SensorPoints = new List<int>()
                            });
                            emptyNode.Children.Add(new ChildNode
                            {
                                Name = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_MIDDLE_FIELD,
                                FieldType = (int)FieldTypeEnum.MIDDLE_FIELD,
                                SensorPoints = new List<int>()
                            });
                            emptyNode.Children.Add(new ChildNode
                            {
                                Name = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_FAR_FIELD,
                                FieldType = (int)FieldTypeEnum.FAR_FIELD,
                                SensorPoints = new List<int>()
                            });
                            Nodes.Add(emptyNode);
                        }
                    }
                }

                // MirrorEvent toggles IsMirrored, so it is published only when the device state
                // and the view disagree.
                if ((isMirror && !IsMirrored) || (!isMirror && IsMirrored))
                {
                    _eventAggregator.GetEvent<MirrorEvent>().Publish();
                }
                _eventAggregator.GetEvent<MonitoringMirrorStateEvent>().Publish(isMirror);

                // Unreadable sets get empty placeholders, so Nodes holds every set here.
                Nodes[0].IsSelected = true;
                UpdateNodeIndexes();
                _eventAggregator.GetEvent<LoadingTreeViewEvent>().Publish(false);
                _eventAggregator.GetEvent<TreeViewDataLoadedEvent>().Publish(Nodes);

                // Ensure to have the last device settings only when we retreived all the data we needed
                var contaminationThreshold = _sensorWrapper.GetContaminationThreshold();
                ScreenDataModel.DeviceConfigurationScreenValues.ContaminationThreshold.Warning = contaminationThreshold.Warning;
                ScreenDataModel.DeviceConfigurationScreenValues.ContaminationThreshold.Error = contaminationThreshold.Error;

                // Clone gives the initial model its own copy, so later screen edits are compared
                // against the device state.
                InitialDataModel = ScreenDataModel.Clone();
                PreviousData.CopyFrom(ScreenDataModel);

                LoadingData = false;

                checkConfigChangedData();

                var item = new ConnectionInformation();
                item.ProductType = ProjectModel.AntiCollisionFlexi;
                item.Status = ConnectionStatus.Connected;
                _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(item);

                EnsureFieldSettingViewIsLoaded();

                _eventAggregator.GetEvent<SendReceiveNodes>().Publish(Nodes);
                // The final true keeps a strong reference; OnShapeProcessingCompleted unsubscribes
                // itself after the first call.
                _eventAggregator.GetEvent<ShapeProcessingCompletedEvent>()
                    .Subscribe(OnShapeProcessingCompleted, ThreadOption.UIThread, true);
            }
            catch (WCommunicationException)
            {
                LoadingData = false;
                if (_sensorWrapper.Communication.IsConnected())
                {
                    _sensorWrapper.Communication.Disconnect();
                    _eventAggregator.GetEvent<ToggleResetButtonEvent>().Publish(false);
                }

                var status = new ConnectionInformation();
                status.ProductType = ProjectModel.AntiCollisionFlexi;
                status.Status = ConnectionStatus.Error;
                _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Publish(status);
            }
        }
        /// <summary>
        /// Briefly navigates to the field view so its canvas exists, then returns to CurrentView
        /// after 100 ms; skipped if that view was never created in the region.
        /// </summary>
        private void EnsureFieldSettingViewIsLoaded()
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                // Invisible switch to make sure the Drawing Canvas is loaded before immediately calling functions on it non asynchronously after calling the opening of this View.
                var fieldSetView = _regionManager.Regions["ContentMainViewRegion"].Views.FirstOrDefault(v => v.GetType().Name.Contains("AnticollisionFieldsettingView"));
                if (fieldSetView != null)
                {
                    _regionManager.RequestNavigate("ContentMainViewRegion", "AnticollisionFieldsettingView");
                    Task.Delay(100).ContinueWith(_ =>
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            if (CurrentView != "AnticollisionFieldsettingView") _regionManager.RequestNavigate("ContentMainViewRegion", CurrentView);
                        });
                    });
                }
            }));
        }
        private void OnShapeProcessingCompleted()
        {
            _eventAggregator.GetEvent<ShapeProcessingCompletedEvent>()
                .Unsubscribe(OnShapeProcessingCompleted);

            // ChildNodeIndex is compared with null, so any existing _selectedNodeIndex is
            // republished, and the first child is selected only when none was stored.
            if (_selectedNodeIndex?.ChildNodeIndex != null)
            {
                _eventAggregator.GetEvent<SelectedFieldSetInfo>().Publish(_selectedNodeIndex);
            }
            else
            {
                SelectFirstChildNode();
            }
        }

        private bool CheckProjectNameValidity(string value)
        {
            // Project names may contain letters, digits, underscore, dot, hyphen, space and CJK
            // ideographs, 1 to 200 characters; device names follow the same set without spaces and
            // up to 20.
            Regex regex = new Regex(@"^[0-9a-zA-Z_\.\-\ \p{IsCJKUnifiedIdeographs}]{1,200}$");

            return regex.IsMatch(value);
        }

        private bool CheckDeviceNameValidity(string name)
        {
            var regex = new Regex(@"^[0-9a-zA-Z_\.\-\p{IsCJKUnifiedIdeographs}]{1,20}$");

            return regex.IsMatch(name);
        }

        private void AddErrorInErrorDictionary(string key)
        {
            if (!_errorDictionary.ContainsKey(key))
            {
                _errorDictionary.Add(key, true);
            }
        }

        private void SelectFirstChildNode()
        {
            if (Nodes != null && Nodes.Count > 0)
            {
                var firstParentNode = Nodes[0];
                if (firstParentNode.Children.Count > 0)
                {
                    var firstChildNode = firstParentNode.Children[0];
                    if (firstChildNode != null)
                    {
                        var nodeInfo = new NodeIndex(0, 0, firstChildNode.FieldType, firstChildNode.Shape)
                        {
                            SensorPoints = firstChildNode.SensorPoints
                        };
                        _eventAggregator.GetEvent<SelectedFieldSetInfo>().Publish(nodeInfo);
                    }
                }
            }
        }

        /// <summary>
        /// The brushes are written through ref to the backing fields, bypassing their setters, so
        /// RaisePropertyChanged(null) refreshes every binding.
        /// </summary>
        private void SetErrorBrush(ref Brush foregroundBrush, ref Brush borderBrush)
        {
            foregroundBrush = Brushes.Red;
            borderBrush = Brushes.Red;
            RaisePropertyChanged(null);
        }
        private void ResetErrorBush(ref Brush foregroundBrush, ref Brush borderBrush)
        {
            foregroundBrush = (SolidColorBrush)Application.Current.Resources["PrimaryTextColor"];
            borderBrush = Brushes.Transparent;
            RaisePropertyChanged(null);
        }

        [DllImport("Toolbox.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Calculate(string input, int coeficient, byte[] pointer, int bracket);

        public ParentNode SelectedParentNode
        {
            get => _selectedParentNode;
            set
            {
                SetProperty(ref _selectedParentNode, value);
                CloneFieldSetCommand.RaiseCanExecuteChanged();
            }
        }

        private bool CanCloneFieldSet()
        {
            return SelectedParentNode != null;
        }

        /// <summary>
        /// The copy shares shapes and point lists with the source, and Index is then renumbered by
        /// position, so the copy is always placed last.
        /// </summary>
        private void ExecuteCloneFieldSet()
        {
            if (SelectedParentNode == null) return;

            if (Nodes.Count >= 16)
            {
                MessageWindowViewModel.MsgShow(string.Format(Resources.ANTICOLLISION_LIMIT_FIELD_SET_REACHED_MESSAGE, 16), MessagePopupButtonTypes.Ok, MessagePopupTypes.Warning);
                return;
            }

            ParentNode newNode = new ParentNode
            {
                Name = SelectedParentNode.Name + " (Copy)",
                Index = SelectedParentNode.Index + 1,
                CombinedShape = SelectedParentNode.CombinedShape,
                Children = new ObservableCollection<ChildNode>()
            };

            foreach (var child in SelectedParentNode.Children)
            {
                newNode.Children.Add(new ChildNode
                {
                    Name = child.Name,
                    Shape = child.Shape,
                    FieldType = child.FieldType,
                    SensorPoints = child.SensorPoints
                });
            }

            Nodes.Add(newNode);
            UpdateNodeIndexes();
            newNode.UpdateCombinedShape();
        }

        /// <summary>
        /// Setting -1 and back forces two change notifications; the deferred assignment restores
        /// the value again once the view has loaded.
        /// </summary>
        public void EnsureFieldTypesSelected()
        {
            if (Nodes == null) return;

            foreach (var parentNode in Nodes)
            {
                foreach (var childNode in parentNode.Children)
                {
                    // Temporarily reset the property to trigger a change notification
                    int currentType = childNode.FieldType;
                    childNode.FieldType = -1; // Force a change from the initial value
                    childNode.FieldType = currentType; // Restore the original value

                    Application.Current.Dispatcher.BeginInvoke(
                        DispatcherPriority.Loaded,
                        new Action(() =>
                        {
                            childNode.FieldType = currentType;
                        })
                    );
                }
            }
        }
        /// <summary>
        /// Runs on a pool thread; UI changes are marshalled through the dispatcher. Unknown
        /// (factory reset) clears fields, resets the device, reloads from it and republishes
        /// settings, and the last matching branch sets the message.
        /// </summary>
        private void ResetSensor(AntiCollisionScreenMode antiCollisionScreenMode)
        {
            LoadingSpinnerViewModel.OpenSpinnerView();

            Task.Run(() =>
            {
                try
                {
                    string resetMessage = string.Empty;

                    if (antiCollisionScreenMode == AntiCollisionScreenMode.DeviceSetting)
                    {
                        ResetDeviceConfiguration();
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            LoadSettingsInScreen(ScreenDataModel);
                        });
                        resetMessage = Resources.ANTICOLLISION_RESET_DEVICE_CONFIG_SUCCESS;
                    }

                    if (antiCollisionScreenMode == AntiCollisionScreenMode.OutputSetting)
                    {
                        ResetOutputSettings();
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            LoadSettingsInScreen(ScreenDataModel);
                        });
                        resetMessage = Resources.ANTICOLLISION_RESET_OUTPUTS_SUCCESS;
                    }

                    if (antiCollisionScreenMode == AntiCollisionScreenMode.FieldSetting || antiCollisionScreenMode == AntiCollisionScreenMode.Unknown)
                    {
                        // Field reset also restores 16 empty sets in the tree.
                        _sensorWrapper.ResetAllFields();

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            Nodes.Clear();
                            AddFieldSet(16);
                            _eventAggregator.GetEvent<ClearCanvasEvent>().Publish();
                        });
                        _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Publish((false, AntiCollisionScreenMode.FieldSetting));
                        resetMessage = Resources.ANTICOLLISION_RESET_FIELDS_DRAWING_SUCCESS;
                    }

                    if (antiCollisionScreenMode == AntiCollisionScreenMode.Monitoring || antiCollisionScreenMode == AntiCollisionScreenMode.Unknown)
                    {
                        _sensorWrapper.ResetAllFields();
                        // After a device reset, LoadDataFromDevice reloads the state and MDI is
                        // resent.
                        _sensorWrapper.ResetDevice();
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            LoadDataFromDevice();
                            _eventAggregator.GetEvent<ClearCanvasEvent>().Publish();
                        });

                        _sensorWrapper.SendMdi();
                        resetMessage = Resources.ANTICOLLISION_RESET_PREVIEW_MONITORING_SUCCESS;
                    }

                    if (antiCollisionScreenMode == AntiCollisionScreenMode.Unknown)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            LoadSettingsInScreen(ScreenDataModel);
                        });
                        resetMessage = Resources.POPUP_FACTORY_RESET_SUCCESS_MESSAGE;
                    }

                    LoadingSpinnerViewModel.CloseSpinnerView();

                    MessageWindowViewModel.MsgShow(
                        resetMessage,
                        MessagePopupButtonTypes.Ok,
                        MessagePopupTypes.NoIcon);

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        _eventAggregator.GetEvent<ResetViewEvent>().Publish();
                    });
                }
                catch (Exception)
                {
                    LoadingSpinnerViewModel.CloseSpinnerView();
                    MessageWindowViewModel.MsgShow(
                        Resources.ANTICOLLISION_ERROR_RESET_FIELD_SET_MESSAGE,
                        MessagePopupButtonTypes.Ok,
                        MessagePopupTypes.Error);
                }
            });
        }

        private void ResetOutputSettings()
        {
            ScreenDataModel.OutputSettingsScreenValues.AgvSensorLeds = _sensorDefaultValues.SensorLeds;
            ScreenDataModel.OutputSettingsScreenValues.OutputActiveLevel = _sensorDefaultValues.OutputActiveLevel;
            ScreenDataModel.OutputSettingsScreenValues.OutputFunction = _sensorDefaultValues.OutputFunction;

            ApplySettingsToSensor(AntiCollisionScreenMode.OutputSetting);

            // The initial model takes the reset values so Apply is not offered for them.
            InitialDataModel.OutputSettingsScreenValues = ScreenDataModel.OutputSettingsScreenValues.Clone();
        }

        private void ResetDeviceConfiguration()
        {
            ScreenDataModel.DeviceConfigurationScreenValues.AngleRange = _sensorDefaultValues.AngleRange;
            ScreenDataModel.DeviceConfigurationScreenValues.ContaminationThreshold = _sensorDefaultValues.ContaminationThreshold;
            ScreenDataModel.DeviceConfigurationScreenValues.ObjectSize = _sensorDefaultValues.ObjectSize;
            ScreenDataModel.DeviceConfigurationScreenValues.SensorName = _sensorDefaultValues.DeviceName;
            ScreenDataModel.DeviceConfigurationScreenValues.WarningSpot = _sensorDefaultValues.WarningSpot;
            ScreenDataModel.DeviceConfigurationScreenValues.OnDelays = _sensorDefaultValues.OnDelays;
            ScreenDataModel.DeviceConfigurationScreenValues.OffDelays = _sensorDefaultValues.OffDelays;
            ScreenDataModel.DeviceConfigurationScreenValues.ZoneMode = _sensorDefaultValues.ZoneMode;

            ApplySettingsToSensor(AntiCollisionScreenMode.DeviceSetting);

            InitialDataModel.DeviceConfigurationScreenValues = ScreenDataModel.DeviceConfigurationScreenValues.Clone();
        }

        /// <summary>
        /// Receives output, device or global values to apply. When the registry confirm option is
        /// on, shows a before/after popup; Cancel aborts. The writes and flash store run off the UI
        /// thread.
        /// </summary>
        private void HandleAppliedDataInOtherScreens(object receivedData)
        {
            var isSettingConfirmChecked = StarfleetRegistry.GetSettingsConfirm();

            var hasDataChanged = true;
            var screenMode = AntiCollisionScreenMode.DeviceSetting;
            var tempDataModel = ScreenDataModel.Clone();

            if (receivedData is OutputSettingsScreenValues)
            {
                screenMode = AntiCollisionScreenMode.OutputSetting;
                tempDataModel.OutputSettingsScreenValues = ((OutputSettingsScreenValues)receivedData).Clone();
            }
            else if (receivedData is DeviceConfigurationScreenValues)
            {
                screenMode = AntiCollisionScreenMode.DeviceSetting;
                tempDataModel.DeviceConfigurationScreenValues = ((DeviceConfigurationScreenValues)receivedData).Clone();
            }
            else
            {
                // Unknown screen mode
                screenMode = AntiCollisionScreenMode.Unknown;
                tempDataModel.OutputSettingsScreenValues = ((GlobalAnticollisionValues)receivedData).OutputSettingsScreenValues.Clone();
                tempDataModel.DeviceConfigurationScreenValues = ((GlobalAnticollisionValues)receivedData).DeviceConfigurationScreenValues.Clone();
                // Only the global case checks for a real change; single-screen values are always
                // treated as changed.
                hasDataChanged = tempDataModel.OutputSettingsScreenValues != ScreenDataModel.OutputSettingsScreenValues || tempDataModel.DeviceConfigurationScreenValues != ScreenDataModel.DeviceConfigurationScreenValues;
            }

            Dictionary<string, string> dictionaryValues = null;
            Dictionary<string, string> dictionaryInitialValues = null;

            // The popup is skipped when a navigation is waiting, since that navigation was already
            // confirmed.
            if (isSettingConfirmChecked && hasDataChanged && string.IsNullOrEmpty(_destinationAfterApply))
            {
                dictionaryValues = CreateDictionarySettings(tempDataModel, screenMode);
                dictionaryInitialValues = CreateDictionarySettings(InitialDataModel, screenMode);

                // Only one of object size and spot count applies, depending on zone mode; the
                // other row is dropped from both sides.
                if (tempDataModel.DeviceConfigurationScreenValues.ZoneMode == ZoneModeEnum.ObjectSize)
                {
                    dictionaryValues.Remove(Resources.ANTICOLLISION_NEAR_SPOTS_NUMBER);
                    dictionaryInitialValues.Remove(Resources.ANTICOLLISION_NEAR_SPOTS_NUMBER);
                }
                else
                {
                    dictionaryValues.Remove(Resources.ANTICOLLISION_NEAR_OBJECT_SIZE);
                    dictionaryInitialValues.Remove(Resources.ANTICOLLISION_NEAR_OBJECT_SIZE);
                }

                var resultOfPopUp = ChangeSettingsValidationPopupViewModel.ShowMsg(dictionaryInitialValues, dictionaryValues, _eventAggregator);

                if (resultOfPopUp == "Cancel")
                {
                    return;
                }
            }

            LoadingSpinnerViewModel.OpenSpinnerView();

            Task.Run(() =>
            {
                try
                {
                    //Setting the current state in the apply history
                    ApplyValuesHistory.AddToHistory(ScreenDataModel.Clone());

                    var successMessage = Resources.ANTICOLLISION_FIELD_AND_CONFIGURATION_SAVED_MESSAGE;

                    if (screenMode == AntiCollisionScreenMode.OutputSetting)
                    {
                        ScreenDataModel.OutputSettingsScreenValues = tempDataModel.OutputSettingsScreenValues;
                        successMessage = Resources.ANTICOLLISION_OUTPUT_SETTINGS_SAVED_MESSAGE;
                    }
                    else if (screenMode == AntiCollisionScreenMode.DeviceSetting)
                    {
                        ScreenDataModel.DeviceConfigurationScreenValues = tempDataModel.DeviceConfigurationScreenValues;
                        successMessage = Resources.ANTICOLLISION_CONFIGURATION_SAVED_MESSAGE;
                    }
                    else if (screenMode == AntiCollisionScreenMode.Unknown)
                    {
                        ScreenDataModel.OutputSettingsScreenValues = tempDataModel.OutputSettingsScreenValues;
                        ScreenDataModel.DeviceConfigurationScreenValues = tempDataModel.DeviceConfigurationScreenValues;
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            ConfirmToSensor(false, false);
                        });
                    }

                    ApplySettingsToSensor(screenMode);


                    _sensorWrapper.StoreInFlash();

                    //Update the initial values
                    InitialDataModel = ScreenDataModel.Clone();

                    _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Publish((false, screenMode));

                    LoadingSpinnerViewModel.CloseSpinnerView();

                    MessageWindowViewModel.MsgShow(
                       successMessage,
                       MessagePopupButtonTypes.Ok,
                       MessagePopupTypes.NoIcon);

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        if (!string.IsNullOrEmpty(_destinationAfterApply))
                        {
                            NavigateTo(_destinationAfterApply);
                            _destinationAfterApply = null;
                        }
                    });
                }
                catch (Exception ex)
                {
                    LoadingSpinnerViewModel.CloseSpinnerView();

                    MessageWindowViewModel.MsgShow(
                       ex.Message,
                       MessagePopupButtonTypes.Ok,
                       MessagePopupTypes.Error);
                }
            });
        }

        /// <summary>
        /// Polls input and output status every 250 ms until _exitMDILoop is set on disconnect or the
        /// token is cancelled by a newer connection. Errors are swallowed so
        /// polling continues.
        /// </summary>
        private async Task GetInputOutpoutData(CancellationToken cancellationToken)
        {
            await Task.Run(() =>
            {
                WActiveLevel inputActiveLevel = null;

                while (!_exitMDILoop && !cancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        // Inputs are read only in field control mode; in remote mode the last
                        // value read, or null, is reported.
                        if (_sensorWrapper.GetInputControlModeStatus() == InputControleModeStatus.Field)
                        {
                            inputActiveLevel = _sensorWrapper.GetInputStatus();
                        }
                        var outputActiveLevel = _sensorWrapper.GetOutputStatus();

                        var toPublish = new InputOutputDataModel(inputActiveLevel, outputActiveLevel);

                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                        {
                            _eventAggregator.GetEvent<InputsOutputsChangedEvent>().Publish((toPublish, false));
                        }));
                    }
                    catch (Exception)
                    {
                    }

                    Thread.Sleep(250);
                }
            }, cancellationToken);
        }

        private void HandleInputsOutputsEvent((InputOutputDataModel, bool) eventData)
        {
            try
            {
                //Envoyer les inputs au capteur
                if (eventData.Item2)
                {
                    if (ScreenDataModel.MonitoringScreenValues.InputSettingsSwitch)
                    {
                        _sensorWrapper.SetInputsValue(eventData.Item1.Input1, eventData.Item1.Input2, eventData.Item1.Input3, eventData.Item1.Input4);
                    }
                    Thread.Sleep(100);
                }

                if (_sensorWrapper?.Communication != null && _connectionStatus == ConnectionStatus.Connected)
                {
                    var selectedField = _sensorWrapper.GetSelectedField();
                    _eventAggregator.GetEvent<SensorSelectedFieldEvent>().Publish((int)selectedField);
                }
            }
            catch (Exception)
            {

            }
        }

        private void HandleInputSwitchEvent((bool, bool) eventData)
        {
            // Item2 true marks a change that came from the device during loading; only user
            // changes are written back to the sensor.
            if (!eventData.Item2)
            {
                if (eventData.Item1)
                {
                    _sensorWrapper.SetInputControlModeStatus(InputControleModeStatus.Remote);
                    ScreenDataModel.MonitoringScreenValues.InputSettingsSwitch = true;
                }
                else
                {
                    _sensorWrapper.SetInputControlModeStatus(InputControleModeStatus.Field);
                    ScreenDataModel.MonitoringScreenValues.InputSettingsSwitch = false;
                }
            }
        }
    }
}
