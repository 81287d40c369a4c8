using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using AnticollisionDataModel;
using AnticollisionDataModel.InputOutputModel;
using AnticollisionDataModel.Models;
using AnticollisionsystemEvents.Monitoring;
using AntiCollision.Enum;
using GallaVik.Configuration;
using GallaVik.Connection;
using GallaVik.Enum;
using GallaVik.Singletons;
using Com.AgvSensorWrapper.Sensor;
using CustomInteractiveMessageBoxPopup.ViewModels;
using LanguageSupport.Properties;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using TaltaNia;
using WEnumerations;
using WSensorData;
using WUtils;
using AnticollisionsystemEvents;
using PelroVo;
using AnticollisionSingleton = GallaVik.Singletons.AnticollisionSingleton;
using Microsoft.Practices.Unity;

namespace AnticollisionDataVisualization.ViewModels
{
    /// <summary>
    /// ViewModel for the Anticollision field monitoring display.
    /// Handles logic for visualizing contamination zones, input/output states, and node switching based on system inputs.
    /// </summary>
    public class AnticollisionFieldmonitoringViewModel : BindableBase
    {
        #region === Fields ===

        /// <summary>
        /// Configuration helper.
        /// </summary>
        private ConfigurationHelper _configHelper;

        /// <summary>
        /// Global event aggregator within Prism library.
        /// Used to subscribe to and publish application-wide events.
        /// </summary>
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// Prism navigation helper for managing views and MDI child windows.
        /// </summary>
        private IRegionManager _regionManager;

        private bool _loadingData;
        private volatile bool _processing;
        private TaltaNiaSensor _sensorWrapper;

        /// <summary>
        /// Raw index values - retrieved clean data.
        /// </summary>
        public List<int> index;

        /// <summary>
        /// Raw distance in mm - retrieved clean data.
        /// </summary>
        public List<double> distance;

        /// <summary>
        /// Raw angle values - retrieved clean data.
        /// </summary>
        public List<double> angle;

        /// <summary>
        /// Raw intensity values between 0-8191 - retrieved clean data.
        /// </summary>
        public List<double> intensity;

        /// <summary>
        /// Timestamp values - retrieved clean data.
        /// </summary>
        public List<double> timestamp;

        private static bool _exitMDILoop; 
        private const int REFLECTOR_MIN_VALUE = 3700;
        private CancellationTokenSource _mdiLoopCancellationTokenSource;

        #endregion

        #region === Command Properties ===

        /// <summary>
        /// Gets or sets the command triggered when the "Apply" button is clicked.
        /// </summary>
        public DelegateCommand ApplyCommand { get; set; }

        /// <summary>
        /// Gets or sets the command triggered when the "Reset" button is clicked.
        /// </summary>
        public DelegateCommand ResetCommand { get; set; }

        /// <summary>
        /// Gets or sets the command triggered when the exit full screen command is executed.
        /// </summary>
        public DelegateCommand ExitFullScreenCommand { get; set; }

        #endregion

        #region === Backing Fields ===

        /// <summary>
        /// Backing field for ResetIsEnabled.
        /// </summary>
        private bool _resetIsEnabled;

        /// <summary>
        /// Backing field for ApplyIsEnabled.
        /// </summary>
        private bool _applyIsEnabled;

        /// <summary>
        /// Backing field for IsInputSwitchingActivated.
        /// </summary>
        private bool _isInputSwitchingActivated;

        /// <summary>
        /// Backing field for EnableInputSwitching.
        /// </summary>
        private bool _enableInputSwitching;

        /// <summary>
        /// Backing field for ToggleInput1.
        /// </summary>
        private bool _toggleInput1;

        /// <summary>
        /// Backing field for ToggleInput2.
        /// </summary>
        private bool _toggleInput2;

        /// <summary>
        /// Backing field for ToggleInput3.
        /// </summary>
        private bool _toggleInput3;

        /// <summary>
        /// Backing field for ToggleInput4.
        /// </summary>
        private bool _toggleInput4;

        /// <summary>
        /// Backing field for ToggleOutput1.
        /// </summary>
        private bool _toggleTextOutput1;

        /// <summary>
        /// Backing field for ToggleOutput2.
        /// </summary>
        private bool _toggleTextOutput2;

        /// <summary>
        /// Backing field for ToggleOutput3.
        /// </summary>
        private bool _toggleTextOutput3;

        /// <summary>
        /// Backing field for ToggleOutputWarning.
        /// </summary>
        private bool _toggleTextOutputWarning;

        /// <summary>
        /// Backing field for ToggleOutputError.
        /// </summary>
        private bool _toggleTextOutputError;

        /// <summary>
        /// Backing field for Output1Text.
        /// </summary>
        private string _output1Text;

        /// <summary>
        /// Backing field for Output2Text.
        /// </summary>
        private string _output2Text;

        /// <summary>
        /// Backing field for Output3Text.
        /// </summary>
        private string _output3Text;

        /// <summary>
        /// Backing field for OutputWarningOutputText.
        /// </summary>
        private string _outputWarningOutputText;

        /// <summary>
        /// Backing field for ErrorOutputText.
        /// </summary>
        private string _errorOutputText;

        /// <summary>
        /// Backing field for ExitFullScreenVisibility.
        /// </summary>
        private Visibility _exitFullScreenVisibility;

        /// <summary>
        /// Function assigned to Output 1.
        /// </summary>
        private FunctionEnum _output1Function;

        /// <summary>
        /// Function assigned to Output 2.
        /// </summary>
        private FunctionEnum _output2Function;

        /// <summary>
        /// Function assigned to Output 3.
        /// </summary>
        private FunctionEnum _output3Function;

        /// <summary>
        /// Function assigned to the warning output.
        /// </summary>
        private FunctionEnum _warningOutputFunction;

        /// <summary>
        /// Collects the latest device and output settings from the settings events, so Apply can
        /// publish them together as one object.
        /// </summary>
        private GlobalAnticollisionValues _globalAnticollisionValues = new GlobalAnticollisionValues();
        /// <summary>
        /// Starts as Unknown, so the data loop in GetMDIData does not read from the sensor until a
        /// communication event has reported Connected.
        /// </summary>
        private ConnectionStatusEnum _lastCommStatus = ConnectionStatusEnum.Unknown;

        /// <summary>
        /// Backing field for Distances.
        /// </summary>
        private List<double> _distances;

        /// <summary>
        /// Backing field for Angles.
        /// </summary>
        private List<double> _angles;

        /// <summary>
        /// Backing field for the available nodes collection.
        /// </summary>
        private ObservableCollection<ParentNode> _availableNodes;

        /// <summary>
        /// Backing field for the currently selected node.
        /// </summary>
        private ParentNode _selectedNode;

        /// <summary>
        /// Flag to prevent infinite recursion when updating SelectedNode from toggle changes
        /// </summary>
        private bool _updatingFromNodeSelection = false;
        /// <summary>
        /// Starts at -1, which no computed index (1 to 16) can equal, so the first field event
        /// always selects a node.
        /// </summary>
        private int _lastConfigIndex = -1;

        /// <summary>
        /// Backing field for Output1StatusColor.
        /// </summary>
        private Brush _output1StatusColor = Brushes.DarkGray;
        /// <summary>
        /// Backing field for Output2StatusColor.
        /// </summary>
        private Brush _output2StatusColor = Brushes.DarkGray;
        /// <summary>
        /// Backing field for Output3StatusColor.
        /// </summary>
        private Brush _output3StatusColor = Brushes.DarkGray;
        /// <summary>
        /// Backing field for WarningStatusColor.
        /// </summary>
        private Brush _warningStatusColor = Brushes.DarkGray;
        /// <summary>
        /// Backing field for ErrorStatusColor.
        /// </summary>
        private Brush _errorStatusColor = Brushes.DarkGray;
        /// <summary>
        /// Backing field for Output1IconColor.
        /// </summary>
        private Brush _output1IconColor = Brushes.DarkGray;
        /// <summary>
        /// Backing field for Output2IconColor.
        /// </summary>
        private Brush _output2IconColor = Brushes.DarkGray;
        /// <summary>
        /// Backing field for Output3IconColor.
        /// </summary>
        private Brush _output3IconColor = Brushes.DarkGray;
        /// <summary>
        /// Backing field for WarningIconColor.
        /// </summary>
        private Brush _warningIconColor = Brushes.DarkGray;
        #endregion

        #region === Constructors ===

        /// <summary>
        /// Parameterless constructor: it subscribes to no events and leaves the aggregator, region
        /// manager and configuration helper unset.
        /// </summary>
        public AnticollisionFieldmonitoringViewModel()
        { 
        }

        /// <summary>Initializes a new instance of the AnticollisionFieldmonitoringViewModel context.</summary>
        /// <param name="eventAggregator">Global event aggregator from Prism.</param>
        /// <param name="regionManager">Prism regionmananger for navigation.</param>
        /// <param name="pConfigHelper">Configuration helper.</param>
        public AnticollisionFieldmonitoringViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, ConfigurationHelper pConfigHelper)
        {
            #region Backup
            _configHelper = pConfigHelper;
            _eventAggregator = eventAggregator;
            _regionManager = regionManager;

            ExitFullScreenVisibility = Visibility.Collapsed;

            AvailableNodes = new ObservableCollection<ParentNode>();
            Distances = new List<double>();
            Angles = new List<double>();
            EnableInputSwitching = false;
            ActualAgvData = new DeviceConfigurationScreenValues();
            AppliedAgvData = new DeviceConfigurationScreenValues();

            // Picks up the sensor from the singleton whenever the MDI status changes and no sensor
            // is held, including after a disconnect has cleared it.
            _eventAggregator.GetEvent<MdiStatusChangedEvent>().Subscribe(status =>
            {
                if (_sensorWrapper == null)
                {
                    _sensorWrapper = AnticollisionSingleton.Instance.Sensor;
                }
            });

            //Listen to when the connection status changes 
            _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Subscribe(
                (ConnectionInformation status) => 
                {
                    // Only status events for the anticollision product are handled here.
                    if (status.ProductType is ProjectModel.Antikollision or ProjectModel.AntiCollisionG2 or ProjectModel.AntiCollisionS3000G2)
                    {
                        switch (status.Status)
                        {
                            case ConnectionStatus.Connected:
                                // _sensorWrapper must already be set, normally by the MDI status
                                // event; the Communication null check does not cover a null
                                // wrapper.
                                if (_sensorWrapper.Communication != null)
                                {
                                    // This subscription is the only source of _lastCommStatus,
                                    // which gates every sensor read in the data loop.
                                    _sensorWrapper.Communication.CommunicationEvent += Communication_CommunicationEvent;
                                }
                                EnableInputSwitching = true;
                                // Clear the exit flag before starting the loop, or the new loop
                                // would end at once after an earlier disconnect.
                                _exitMDILoop = false;
                                // Creates a new token source, starts the continuous data retrieval task and passes the token
                                _mdiLoopCancellationTokenSource?.Cancel();
                                _mdiLoopCancellationTokenSource = new CancellationTokenSource();
                                // The returned task is not awaited, so the loop runs in the
                                // background until the exit flag or the token stops it.
                                GetMDIData(_mdiLoopCancellationTokenSource.Token);
                                break;
                            case ConnectionStatus.Disconnected:
                                if (_sensorWrapper.Communication != null)
                                {
                                    // Unsubscribe while _sensorWrapper is still set, because it is
                                    // cleared two lines below.
                                    _sensorWrapper.Communication.CommunicationEvent -= Communication_CommunicationEvent;
                                }
                                EnableInputSwitching = false;
                                // Both the flag and the token stop the loop; either one alone ends
                                // it within one sleep slice.
                                _exitMDILoop = true;
                                _sensorWrapper = null;
                                // cancelling the potential running MDI task 
                                _mdiLoopCancellationTokenSource?.Cancel();
                                break;
                        }
                    }
                });

            //Listen to when the contamination nodes are updated 
            _eventAggregator.GetEvent<NodesUpdatedEvent<ParentNode>>().Subscribe((List<ParentNode> nodes) =>
            {
                // Invoke runs synchronously on the UI thread, because AvailableNodes is bound to
                // the view and may only change there.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    AvailableNodes.Clear();
                    foreach (var node in nodes)
                    {
                        AvailableNodes.Add(node);
                    }
                    
                    // Assigning through SelectedNode also updates the input toggles and publishes
                    // SelectedNodeChangedEvent.
                    if (AvailableNodes.Count > 0)
                    {
                        // Always select node with index 0 in AvailableNodes
                        SelectedNode = AvailableNodes[0];
                    }
                    else
                    {
                        // A null selection leaves the toggles as they are and publishes nothing.
                        SelectedNode = null;
                    }
                });
            });

            // This view model publishes InputSwitchChangedEvent and also receives it;
            // HandleInputSwitchEvent sets _loadingData so the echo does not publish again.
            _eventAggregator.GetEvent<InputSwitchChangedEvent>().Subscribe(HandleInputSwitchEvent);
            _eventAggregator.GetEvent<SensorSelectedFieldEvent>().Subscribe(SelectNodeBasedOnEvent);
            _eventAggregator.GetEvent<DeviceSettingsModifiedEvent>().Subscribe(data =>
            {
                // Stored only; it is sent on to other parts of the application when Apply is
                // pressed.
                _globalAnticollisionValues.DeviceConfigurationScreenValues = data.DeviceConfigurationScreenValues;
            });

            _eventAggregator.GetEvent<OutputSettingsModifiedEvent>().Subscribe(data =>
            {
                _globalAnticollisionValues.OutputSettingsScreenValues = data.OutputSettingsScreenValues;
                // Must run before initZoneIconColor, which reads the output function fields that
                // InitOutputsText sets.
                InitOutputsText(data.OutputSettingsScreenValues);
                initZoneIconColor();
            });

            // CheckInputCombination publishes this same event, so manual toggle changes come back
            // into HandleInputsOutputsEvent.
            _eventAggregator.GetEvent<InputsOutputsChangedEvent>().Subscribe(HandleInputsOutputsEvent);
            _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Subscribe(ToggleApplyButton);
            // Icon brushes come from application resources, so they are looked up again when the
            // theme changes.
            _eventAggregator.GetEvent<ThemeChangedEvent>().Subscribe(() => initZoneIconColor());
            _eventAggregator.GetEvent<FullScreenEvent>().Subscribe((isFullScreen) =>
            {
                if (isFullScreen)
                {
                    ExitFullScreenVisibility = Visibility.Visible;
                }
                else
                {
                    ExitFullScreenVisibility = Visibility.Collapsed;
                }
            });

            //Subscribed to the apply command.
            ApplyCommand = new DelegateCommand(ApplySettings);
            //Subscribed to the reset command.
            ResetCommand = new DelegateCommand(ResetSettings);
            //Subscribed to the exit fullscreen command.
            ExitFullScreenCommand = new DelegateCommand(ExitFullScreen);

            #endregion
        }

        /// <summary>
        /// Stores only the last status; GetMDIData reads this field from its background thread.
        /// </summary>
        private void Communication_CommunicationEvent(object sender, WCommunicationStatus e)
        {
            if (_lastCommStatus != e.Status)
            {
                _lastCommStatus = e.Status;
            }
        }
        #endregion

        #region === UI-bound Text Properties ===

        #region generic  Properties

        /// <summary>
        /// Gets the localized text for "On" state.
        /// </summary>
        public string GeneralOnText => Resources.GENERAL_ON;

        /// <summary>
        /// Gets the localized text for "Off" state.
        /// </summary>
        public string GeneralOffText => Resources.GENERAL_OFF;

        #endregion
        #region Device Status 

        /// <summary>
        /// Gets or sets a value indicating whether the reset button is enabled.
        /// </summary>
        public bool ResetIsEnabled
        {
            get => _resetIsEnabled;
            set => SetProperty(ref _resetIsEnabled, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the apply button is enabled.
        /// </summary>
        public bool ApplyIsEnabled
        {
            get => _applyIsEnabled;
            set => SetProperty(ref _applyIsEnabled, value);
        }

        /// <summary>
        /// Indicates whether input switching is currently activated by the user.
        /// </summary>
        public bool IsInputSwitchingActivated
        {
            get => _isInputSwitchingActivated;
            set
            {
                SetProperty(ref _isInputSwitchingActivated, value);
                // _loadingData is true while the value comes from HandleInputSwitchEvent, which
                // prevents re-publishing an event that was just received.
                if (!_loadingData)
                {
                    // Item2 is always false when published from this setter.
                    ValueTuple<bool, bool> tupleParameter = new ValueTuple<bool, bool>(value, false);
                    _eventAggregator.GetEvent<InputSwitchChangedEvent>().Publish(tupleParameter);
                }
            }
        }

        /// <summary>
        /// Indicates whether input switching should be enabled (based on sensor connection).
        /// </summary>
        public bool EnableInputSwitching
        {
            get => _enableInputSwitching;
            set => SetProperty(ref _enableInputSwitching, value);
        }

        /// <summary>
        /// Toggle state for Input 1 to monitor and the corresponding node configuration.
        /// </summary>
        public bool ToggleInput1
        {
            get => _toggleInput1;
            set
            {
                // Always set the property first
                if (SetProperty(ref _toggleInput1, value))
                {
                    // Only call CheckInputCombination if not updating from node selection
                    if (!_updatingFromNodeSelection && !_loadingData)
                    {
                        CheckInputCombination();
                    }
                }
                // Always call CheckInputCombination when updating from node selection
                if (_updatingFromNodeSelection)
                {
                    CheckInputCombination();
                }
            }
        }

        /// <summary>
        /// Toggle state for Input 2 to monitor and the corresponding node configuration.
        /// </summary>
        public bool ToggleInput2
        {
            get => _toggleInput2;
            set
            {
                // Same rules as ToggleInput1.
                if (SetProperty(ref _toggleInput2, value))
                {
                    if (!_updatingFromNodeSelection && !_loadingData)
                    {
                        CheckInputCombination();
                    }
                }
                if (_updatingFromNodeSelection)
                {
                    CheckInputCombination();
                }
            }
        }

        /// <summary>
        /// Toggle state for Input 3 to monitor and the corresponding node configuration.
        /// </summary>
        public bool ToggleInput3
        {
            get => _toggleInput3;
            set
            {
                // Same rules as ToggleInput1.
                if (SetProperty(ref _toggleInput3, value))
                {
                    if (!_updatingFromNodeSelection && !_loadingData)
                    {
                        CheckInputCombination();
                    }
                }
                if (_updatingFromNodeSelection)
                {
                    CheckInputCombination();
                }
            }
        }

        /// <summary>
        /// Toggle state for Input 4 to monitor and the corresponding node configuration.
        /// </summary>
        public bool ToggleInput4
        {
            get => _toggleInput4;
            set
            {
                // Same rules as ToggleInput1.
                if (SetProperty(ref _toggleInput4, value))
                {
                    if (!_updatingFromNodeSelection && !_loadingData)
                    {
                        CheckInputCombination();
                    }
                }
                if (_updatingFromNodeSelection)
                {
                    CheckInputCombination();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether Output1 is currently enabled.
        /// </summary>
        public bool ToggleOutput1
        {
            get => _toggleTextOutput1;
            set => SetProperty(ref _toggleTextOutput1, value);
        }

        /// <summary>
        /// Gets or sets whether Output2 is currently enabled.
        /// </summary>
        public bool ToggleOutput2
        {
            get => _toggleTextOutput2;
            set => SetProperty(ref _toggleTextOutput2, value);
        }

        /// <summary>
        /// Gets or sets whether Output3 is currently enabled.
        /// </summary>
        public bool ToggleOutput3
        {
            get => _toggleTextOutput3;
            set => SetProperty(ref _toggleTextOutput3, value);
        }

        /// <summary>
        /// Gets or sets whether the warning output is enabled.
        /// </summary>
        public bool ToggleOutputWarning
        {
            get => _toggleTextOutputWarning;
            set => SetProperty(ref _toggleTextOutputWarning, value);
        }

        /// <summary>
        /// Gets or sets whether the error output is enabled.
        /// </summary>
        public bool ToggleOutputError
        {
            get => _toggleTextOutputError;
            set => SetProperty(ref _toggleTextOutputError, value);
        }

        /// <summary>
        /// Text that shows the current function and level of Output 1.
        /// </summary>
        public string Output1Text
        {
            get => _output1Text;
            set => SetProperty(ref _output1Text, value);
        }

        /// <summary>
        /// Text that shows the current function and level of Output 2.
        /// </summary>
        public string Output2Text
        {
            get => _output2Text;
            set => SetProperty(ref _output2Text, value);
        }

        /// <summary>
        /// Text that shows the current function and level of Output 3.
        /// </summary>
        public string Output3Text
        {
            get => _output3Text;
            set => SetProperty(ref _output3Text, value);
        }

        /// <summary>
        /// Text that shows the current function and level of the warning output.
        /// </summary>
        public string OutputWarningOutputText
        {
            get => _outputWarningOutputText;
            set => SetProperty(ref _outputWarningOutputText, value);
        }

        /// <summary>
        /// Text that shows the current level of the error output.
        /// </summary>
        public string ErrorOutputText
        {
            get => _errorOutputText;
            set => SetProperty(ref _errorOutputText, value);
        }

        /// <summary>
        /// Gets or sets the visibility of the "Exit Full Screen" button.
        /// </summary>
        public Visibility ExitFullScreenVisibility
        {
            get => _exitFullScreenVisibility;
            set => SetProperty(ref _exitFullScreenVisibility, value);
        }

        /// <summary>
        /// Publishes an update if manual input switching is used.
        /// </summary>
        private void CheckInputCombination()
        {
            // Item2 is true, marking the data as a manual input combination.
            // HandleInputsOutputsEvent does not read Item2.
            ValueTuple<InputOutputDataModel, bool> toPublish = new ValueTuple<InputOutputDataModel, bool>(new InputOutputDataModel
            {
                Input1 = ToggleInput1 ? ActiveLevelEnum.High : ActiveLevelEnum.Low,
                Input2 = ToggleInput2 ? ActiveLevelEnum.High : ActiveLevelEnum.Low,
                Input3 = ToggleInput3 ? ActiveLevelEnum.High : ActiveLevelEnum.Low,
                Input4 = ToggleInput4 ? ActiveLevelEnum.High : ActiveLevelEnum.Low,
                Output1 = ToggleOutput1 ? ActiveLevelEnum.High : ActiveLevelEnum.Low,
                Output2 = ToggleOutput2 ? ActiveLevelEnum.High : ActiveLevelEnum.Low,
                Output3 = ToggleOutput3 ? ActiveLevelEnum.High : ActiveLevelEnum.Low,
                WarningOutput = ToggleOutputWarning ? ActiveLevelEnum.High : ActiveLevelEnum.Low,
                ErrorOutput = ToggleOutputError ? ActiveLevelEnum.High : ActiveLevelEnum.Low
            }, true);

            // Use Dispatcher to prevent threading issues
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                _eventAggregator.GetEvent<InputsOutputsChangedEvent>().Publish(toPublish);
            }));
        }

        /// <summary>
        /// Selects node (row) based on event and only in preview mode
        /// </summary>
        private void SelectNodeBasedOnEvent(int fieldSet)
        {
            // A non-atomic re-entry guard; a second event arriving while the flag is set is
            // dropped, not queued.
            if (!_processing)
            {
                _processing = true;

                // Check if we have nodes available
                if (AvailableNodes == null || AvailableNodes.Count == 0)
                {
                    _processing = false;
                    return;
                }

                // The fieldSet argument is not used; the index comes from the current toggle
                // states.
                int configIndex = CalculateConfigIndex();

                // Check if the calculated configurationIndex is the same as the last one
                if (configIndex == _lastConfigIndex)
                {
                    // No change in configuration, skip processing
                    _processing = false;
                    return;
                }

                try
                {
                    // _processing is cleared in finally before this queued action runs, so the
                    // guard covers only the scheduling, not the selection itself.
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                    {
                        // When no node has this index, the current selection stays and
                        // _lastConfigIndex is not changed.
                        ParentNode chosenNode = AvailableNodes.FirstOrDefault(node => node.Index == configIndex);
                        if (chosenNode != null)
                        {
                            _lastConfigIndex = configIndex;
                            // Sets the backing field directly and skips the SelectedNode setter,
                            // so the toggles are not rewritten and the event is published only
                            // once, below.
                            SetProperty(ref _selectedNode, chosenNode, nameof(SelectedNode));
                            _eventAggregator.GetEvent<SelectedNodeChangedEvent>().Publish(_selectedNode);
                        }
                    }));
                }
                catch (Exception)
                {
                }
                finally
                {
                    _processing = false;
                }
            }
        }

        /// <summary>
        /// Reads the four inputs as a 4-bit number, with Input1 as bit 0 and Input4 as bit 3, then
        /// adds 1. The range is 1 to 16. Example: Input1 and Input3 on gives 0b0101 = 5, so the
        /// result is 6.
        /// </summary>
        private int CalculateConfigIndex()
        {
            int num = (ToggleInput1) ? 1 : 0;
            int num2 = (ToggleInput2) ? 1 : 0;
            int num3 = (ToggleInput3) ? 1 : 0;
            int num4 = (ToggleInput4) ? 1 : 0;
            int num5 = (num4 << 3) | (num3 << 2) | (num2 << 1) | num;

            return num5 + 1;
        }

        /// <summary>
        ///Holds the actual (read) applied values of the connected device device .
        /// </summary>
        public DeviceConfigurationScreenValues ActualAgvData { get; set; }

        /// <summary>
        /// Holds the latest applied values of the anticollision device to use in calculations or states.
        /// </summary>
        public DeviceConfigurationScreenValues AppliedAgvData { get; set; }

        #endregion

        /// <summary>
        /// Color that shows whether Output1 is active or inactive.
        /// </summary>
        public Brush Output1StatusColor
        {
            get => _output1StatusColor;
            set => SetProperty(ref _output1StatusColor, value);
        }

        /// <summary>
        /// Color that shows whether Output2 is active or inactive.
        /// </summary>
        public Brush Output2StatusColor
        {
            get => _output2StatusColor;
            set => SetProperty(ref _output2StatusColor, value);
        }

        /// <summary>
        /// Color that shows whether Output3 is active or inactive.
        /// </summary>
        public Brush Output3StatusColor
        {
            get => _output3StatusColor;
            set => SetProperty(ref _output3StatusColor, value);
        }

        /// <summary>
        /// Color that shows whether the warning output is active or inactive.
        /// </summary>
        public Brush WarningStatusColor
        {
            get => _warningStatusColor;
            set => SetProperty(ref _warningStatusColor, value);
        }

        /// <summary>
        /// Color that shows whether the error output is active or inactive.
        /// </summary>
        public Brush ErrorStatusColor
        {
            get => _errorStatusColor;
            set => SetProperty(ref _errorStatusColor, value);
        }

        /// <summary>
        /// Color of the zone icon for Output1.
        /// </summary>
        public Brush Output1IconColor
        {
            get => _output1IconColor;
            set => SetProperty(ref _output1IconColor, value);
        }

        /// <summary>
        /// Color of the zone icon for Output2.
        /// </summary>
        public Brush Output2IconColor
        {
            get => _output2IconColor;
            set => SetProperty(ref _output2IconColor, value);
        }

        /// <summary>
        /// Color of the zone icon for Output3.
        /// </summary>
        public Brush Output3IconColor
        {
            get => _output3IconColor;
            set => SetProperty(ref _output3IconColor, value);
        }

        /// <summary>
        /// Color of the zone icon for the warning output.
        /// </summary>
        public Brush WarningIconColor
        {
            get => _warningIconColor;
            set => SetProperty(ref _warningIconColor, value);
        }


        /// <summary>
        /// Sets the stored output functions and the display texts. The function fields are read
        /// later by the zone and status colour logic.
        /// </summary>
        private void InitOutputsText(OutputSettingsScreenValues outputSettingsScreenValues)
        {
            _output1Function = outputSettingsScreenValues.OutputFunction.Output1;
            // Outputs marked NotUsed show only that text, without a level.
            Output1Text = _output1Function == FunctionEnum.NotUsed ?
                Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_NOT_USED :
                GetOutputFunctionText(_output1Function) + " - " +
                GetLevelEnumText(outputSettingsScreenValues.OutputActiveLevel.Level1);

            _output2Function = outputSettingsScreenValues.OutputFunction.Output2;
            Output2Text = _output2Function == FunctionEnum.NotUsed ?
                Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_NOT_USED :
                GetOutputFunctionText(_output2Function) + " - " +
                GetLevelEnumText(outputSettingsScreenValues.OutputActiveLevel.Level2);

            _output3Function = outputSettingsScreenValues.OutputFunction.Output3;
            Output3Text = _output3Function == FunctionEnum.NotUsed ?
                Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_NOT_USED :
                GetOutputFunctionText(_output3Function) + " - " +
                GetLevelEnumText(outputSettingsScreenValues.OutputActiveLevel.Level3);

            // The warning output is Output4 in the settings model.
            _warningOutputFunction = outputSettingsScreenValues.OutputFunction.Output4;
            OutputWarningOutputText = _warningOutputFunction == FunctionEnum.NotUsed ?
                Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_NOT_USED :
                GetOutputFunctionText(_warningOutputFunction) + " - " +
                GetLevelEnumText(outputSettingsScreenValues.OutputActiveLevel.Level4);
            // The error output has no function, so its text is always just the level.
            ErrorOutputText = GetLevelEnumText(outputSettingsScreenValues.OutputActiveLevel.ErrorLevel);
        }

        /// <summary>
        /// Unlisted enum values give an empty string.
        /// </summary>
        private string GetOutputFunctionText(FunctionEnum function)
        {
            switch (function)
            {
                case FunctionEnum.NearField:
                    return Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_NEAR_FIELD;
                case FunctionEnum.MiddleField:
                    return Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_MIDDLE_FIELD;
                case FunctionEnum.FarField:
                    return Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_FAR_FIELD;
                case FunctionEnum.NotUsed:
                    return Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_NOT_USED;
                case FunctionEnum.Contamination:
                    return Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_WINDOW_CONTAMINATION_WARNING;
                default:
                    return string.Empty;
            }
        }

        private string GetLevelEnumText(ActiveLevelEnum activeLevelEnum)
        {
            switch (activeLevelEnum)
            {
                case ActiveLevelEnum.Low:
                    return Resources.GENERAL_LOW;
                case ActiveLevelEnum.High:
                    return Resources.GENERAL_HIGH;
                default:
                    return string.Empty;
            }
        }

        private void initZoneIconColor()
        {
            // This brush is not used; unassigned functions get their colour from GetZoneColor.
            SolidColorBrush defaultColorBrush = (SolidColorBrush)Application.Current.Resources["NoZoneIconColor"];

            Output1IconColor = GetZoneColor(_output1Function);
            Output2IconColor = GetZoneColor(_output2Function);
            Output3IconColor = GetZoneColor(_output3Function);
            WarningIconColor = GetZoneColor(_warningOutputFunction);
        }

        /// <summary>
        /// Each brush is looked up in the current application resources, so a theme change takes
        /// effect on the next call. A missing key makes the cast throw nothing but returns null.
        /// </summary>
        private Brush GetZoneColor(FunctionEnum function)
        {
            switch (function)
            {
                case FunctionEnum.NearField:
                    return (SolidColorBrush)Application.Current.Resources["Zone1IconColor"];
                case FunctionEnum.MiddleField:
                    return (SolidColorBrush)Application.Current.Resources["Zone2IconColor"];
                case FunctionEnum.FarField:
                    return (SolidColorBrush)Application.Current.Resources["Zone3IconColor"];
                case FunctionEnum.Contamination:
                    return (SolidColorBrush)Application.Current.Resources["WarningZoneIconColor"];
                default:
                    return (SolidColorBrush)Application.Current.Resources["NoZoneIconColor"];
            }
        }

        /// <summary>
        /// Item1 is the enabled state; events for any other screen mode are ignored here.
        /// </summary>
        private void ToggleApplyButton(ValueTuple<bool, AntiCollisionScreenMode> tupleParameter)
        {
            if (tupleParameter.Item2 == AntiCollisionScreenMode.Monitoring ||
                tupleParameter.Item2 == AntiCollisionScreenMode.Default)
            {
                ApplyIsEnabled = tupleParameter.Item1;
            }
        }

        private void HandleInputsOutputsEvent(ValueTuple<InputOutputDataModel, bool> eventData)
        {
            // dealing with the "inputs"
            if (!IsInputSwitchingActivated)
            {
                // Stops the toggle setters from calling CheckInputCombination, which would publish
                // this event again and cause a loop.
                _loadingData = true;
                ToggleInput1 = eventData.Item1.Input1 == ActiveLevelEnum.High;
                ToggleInput2 = eventData.Item1.Input2 == ActiveLevelEnum.High;
                ToggleInput3 = eventData.Item1.Input3 == ActiveLevelEnum.High;
                ToggleInput4 = eventData.Item1.Input4 == ActiveLevelEnum.High;
                _loadingData = false;
            }

            // dealing with the "Outputs"
            Output1StatusColor = _output1Function == FunctionEnum.NotUsed ?
                (SolidColorBrush)Application.Current.Resources["NoZoneIconColor"] :
                GetColorForLevel(eventData.Item1.Output1);

            Output2StatusColor = _output2Function == FunctionEnum.NotUsed ?
                (SolidColorBrush)Application.Current.Resources["NoZoneIconColor"] :
                GetColorForLevel(eventData.Item1.Output2);

            Output3StatusColor = _output3Function == FunctionEnum.NotUsed ?
                (SolidColorBrush)Application.Current.Resources["NoZoneIconColor"] :
                GetColorForLevel(eventData.Item1.Output3);

            WarningStatusColor = _warningOutputFunction == FunctionEnum.NotUsed ?
                (SolidColorBrush)Application.Current.Resources["NoZoneIconColor"] :
                GetColorForLevel(eventData.Item1.WarningOutput);

            // The error output has no NotUsed case, so its colour always follows the level.
            ErrorStatusColor = GetColorForLevel(eventData.Item1.ErrorOutput);

            // Output toggles are updated whether or not manual switching is active.
            ToggleOutput1 = eventData.Item1.Output1 == ActiveLevelEnum.High;
            ToggleOutput2 = eventData.Item1.Output2 == ActiveLevelEnum.High;
            ToggleOutput3 = eventData.Item1.Output3 == ActiveLevelEnum.High;
            ToggleOutputWarning = eventData.Item1.WarningOutput == ActiveLevelEnum.High;
            ToggleOutputError = eventData.Item1.ErrorOutput == ActiveLevelEnum.High;
        }

        /// <summary>
        /// Only Item1 is read. _loadingData stops the property setter from publishing the event
        /// that is being handled.
        /// </summary>
        private void HandleInputSwitchEvent(ValueTuple<bool, bool> eventData)
        {
            _loadingData = true;
            if (eventData.Item1)
                IsInputSwitchingActivated = true;
            else
                IsInputSwitchingActivated = false;

            _loadingData = false;
        }


        /// <summary>
        /// High is always green; any other value uses the themed off brush.
        /// </summary>
        private Brush GetColorForLevel(ActiveLevelEnum data)
        {
            if (data == ActiveLevelEnum.High)            
                return Brushes.Green;
            else           
                return (SolidColorBrush)Application.Current.Resources["ToggleOffLightBrushColor"];
        }

        /// <summary>
        /// Polls raw scans on a thread-pool thread. It takes about 50 ms per cycle when connected
        /// and about 100 ms per idle cycle, checking cancellation every 10 or 20 ms.
        /// </summary>
        private async Task GetMDIData(CancellationToken cancellationToken)
        {
            await Task.Run(() =>
            {
                try
                {
                    while (!_exitMDILoop)
                    {
                        // Check if cancellation was requested
                        if (cancellationToken.IsCancellationRequested)
                        {
                            break;
                        }

                        // Reads only after the communication event has reported Connected; until
                        // then it just waits.
                        if (_lastCommStatus == ConnectionStatusEnum.Connected)
                        {
                            try
                            {
                                // The cast assumes the sensor is a WAgvSensor; a different type or
                                // a null sensor throws and is caught below.
                                var sensorData = ((WAgvSensor)_sensorWrapper).RetrieveRawData();
                                
                                // Check if data is valid and application is not shutting down
                                if (sensorData != null && 
                                    sensorData.Distances != null && 
                                    sensorData.Angles != null &&
                                    Application.Current != null &&
                                    !Application.Current.Dispatcher.HasShutdownStarted)
                                {
                                    // Use BeginInvoke instead of Invoke to avoid blocking
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            // New list instances are assigned so that SetProperty
                                            // sees a changed reference and the chart refreshes.
                                            Distances = new List<double>(sensorData.Distances);
                                            Angles = new List<double>(sensorData.Angles);
                                            if (sensorData.Intensities != null)
                                            {
                                                // When no intensities arrive, the previous intensity
                                                // list is kept.
                                                intensity = new List<double>(sensorData.Intensities);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }));
                                }
                            }
                            catch (Exception)
                            {
                                // Don't break the loop on data errors, just continue
                                if (cancellationToken.IsCancellationRequested)
                                    break;
                            }

                            // Sleeps in 10 ms slices instead of one 50 ms wait, so cancellation is
                            // noticed quickly.
                            for (int i = 0; i < 5; i++)
                            {
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    break;
                                }
                                Thread.Sleep(10);
                            }
                        }
                        else
                        {
                            // When not connected, wait a bit longer and check cancellation frequently
                            for (int i = 0; i < 5; i++)
                            {
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    break;
                                }

                                Thread.Sleep(20); // Wait for 20ms
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }, cancellationToken);
        }

        #endregion

        #region === Public Properties and Methods ===

        /// <summary>
        /// Always true, so Prism reuses this instance on every navigation to the view.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        /// <summary>
        /// Update this collection to refresh the chart.
        /// Distances from sensor raw data - clean version 
        /// </summary>
        public List<double> Distances
        {
            get => _distances;
            set => SetProperty(ref _distances, value);
        }

        /// <summary>
        /// Update this collection to refresh the chart.
        /// Angles from sensor raw data - clean version 
        /// </summary>
        public List<double> Angles
        {
            get => _angles;
            set => SetProperty(ref _angles, value);
        }

        /// <summary>
        /// A reactive collection of all available nodes or configuration options.
        /// This is typically bound to a view element such as a ComboBox, ListView, or similar.
        /// Since ObservableCollection implements INotifyCollectionChanged, the UI will automatically
        /// refresh when collection items are added, removed, or the entire collection is replaced.
        /// </summary>
        public ObservableCollection<ParentNode> AvailableNodes
        {
            get => _availableNodes;
            set => SetProperty(ref _availableNodes, value);
        }

        /// <summary>
        /// The node currently selected by the user.
        /// </summary>
        public ParentNode SelectedNode
        {
            get => _selectedNode;
            set
            {
                // Only a real change updates the toggles and publishes, so selecting the same node
                // again does nothing.
                if (SetProperty(ref _selectedNode, value))
                {
                    // Update toggle buttons based on selected node
                    UpdateToggleButtonsFromNode();

                    // Publish when user manually selects a node
                    if (_selectedNode != null)
                    {
                        _eventAggregator.GetEvent<SelectedNodeChangedEvent>().Publish(_selectedNode);
                    }
                }
            }
        }

        /// <summary>
        /// Updates toggle buttons based on the selected node
        /// </summary>
        private void UpdateToggleButtonsFromNode()
        {
            // A null selection leaves the toggles unchanged.
            if (_selectedNode == null) return;

            try
            {
                // Calculate configIndex from node using existing method
                int configIndex = GetNodeConfigIndex(_selectedNode);

                // Set flag to prevent recursion
                _updatingFromNodeSelection = true;

                // Decode binary pattern for toggle buttons
                // When configIndex = 1, all toggles should be OFF (0000)
                // When configIndex = 2, Input1 should be ON (0001)
                // So: configIndex - 1 = (Input4 << 3) | (Input3 << 2) | (Input2 << 1) | Input1

                int binaryPattern = configIndex - 1;

                SetProperty(ref _toggleInput4, ((binaryPattern >> 3) & 1) == 1, nameof(ToggleInput4));         // Extract bit 3 (8)
                SetProperty(ref _toggleInput3, ((binaryPattern >> 2) & 1) == 1, nameof(ToggleInput3));         // Extract bit 2 (4)
                SetProperty(ref _toggleInput2, ((binaryPattern >> 1) & 1) == 1, nameof(ToggleInput2));         // Extract bit 1 (2)
                ToggleInput1 = (binaryPattern & 1) == 1;                 // Extract bit 0 (1)
            }
            catch (Exception)
            {
                // Handle any errors gracefully
            }
            finally
            {
                // Cleared in finally so an exception cannot leave the toggles stuck on the
                // node-selection path.
                _updatingFromNodeSelection = false;
            }
        }

        /// <summary>
        /// Gets the configuration index of the given node.
        /// </summary>
        private int GetNodeConfigIndex(ParentNode node)
        {
            // node.Index already contains the configIndex value
            return node.Index;
        }

        #endregion

        #region === Command Actions ===

        /// <summary>
        /// Triggered when the "Apply" button is executed.
        /// Sends the current configuration data via an event.
        /// </summary>
        private void ApplySettings()
        {
            // Publishes the shared object itself, so whatever was last stored from the settings
            // events is sent.
            _eventAggregator.GetEvent<ApplyGlobalSettingsEvent>().Publish(_globalAnticollisionValues);
        }

        /// <summary>
        /// Triggered when the "Reset" button is executed.
        /// </summary>
        private void ResetSettings()
        {
            // Blocks until the user answers; only Yes triggers the reset.
            MessagePopupResultTypes popupResultTypes =
                MessageWindowViewModel.MsgShow(
                Resources.ANTICOLLISION_RESET_PREVIEW_MONITORING_CONFIRM,
                MessagePopupButtonTypes.YesNo, MessagePopupTypes.Question);

            if (popupResultTypes == MessagePopupResultTypes.Yes)
            {
                _eventAggregator.GetEvent<ResetAntiCollisionDeviceEvent>().Publish(AntiCollisionScreenMode.Reset);
            }
        }

        /// <summary>
        /// Triggered when the "Exit full screen" button is executed.
        /// Leaves full screen mode.
        /// </summary>
        private void ExitFullScreen()
        {
            // Hidden here first, then the publish lets other listeners leave full screen. This
            // view model also receives the event and sets Collapsed again.
            ExitFullScreenVisibility = Visibility.Collapsed;
            _eventAggregator.GetEvent<FullScreenEvent>().Publish(false);
        }
        #endregion
    }
}
