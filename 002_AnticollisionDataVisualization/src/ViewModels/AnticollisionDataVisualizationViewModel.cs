using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace AnticollisionDataVisualization.ViewModels
{
    using GallaVik.Configuration;
    using GallaVik.Connection;
    using GallaVik.Converter;
    using GallaVik.Extensions;
    using GallaVik.Enum;
    using GallaVik.Project;
    using GallaVik.Settings;
    using PelroVo;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Mvvm;
    using Prism.Regions;
    using AnticollisionsystemEvents;
    using AnticollisionDataModel;
    using AnticollisionDataVisualization.Data;
    using AnticollisionDeviceConfiguration.Data;
    using AntiCollision.Enum;
    using WEnumerations;

    using CustomInteractiveMessageBoxPopup.ViewModels;

    using LanguageSupport.Properties;

    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Threading;


    public class AnticollisionDataVisualizationViewModel : BindableBase
    {
        #region Class fields

        /// <summary>
        /// The event aggregator
        /// </summary>
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// The region manager
        /// </summary>
        private IRegionManager _regionManager;

        private ConfigurationHelper _configHelper;

        private double DoubleNumber;

        public const double SCANNINGTIME = 12.5;
        public const double VARIATE = 12.5;

        private DeviceConfigurationScreenValues _actualValues;
        #endregion

        private readonly uint _delayStep = 100;

        private Dictionary<string, Func<uint>> onDelays;

        private Dictionary<string, Func<uint>> offDelays;

        private DeviceConfigurationScreenValues ScreenDataModel;

        /// <summary>
        /// Object data model of the settings
        /// </summary>
        private OutputSettingsScreenValues OutputSettingsDataModel;

        /// <summary>
        /// Keeps up to 50 snapshots of the screen values.
        /// </summary>
        public HistoryHelper<DeviceConfigurationScreenValues> ScreenValuesHistory { get; set; } = new HistoryHelper<DeviceConfigurationScreenValues>(50);

        public Boundary<int> SkipScanBoundaries { get; set; }

        public Boundary<double> AngleRangeBoundaryOne { get; set; }

        public Boundary<double> AngleRangeBoundaryTwo { get; set; }

        public Boundary<int> WarningBoundary { get; set; }

        public Boundary<int> ErrorBoundary { get; set; }
        
        public Boundary<int> ContaminationWarning { get; set; }

        public Boundary<int> ContaminationError { get; set; }

        #region INotifyProperty and DataModel bindings
        private bool _resetIsEnabled;

        private bool LoadingData = true;

        private int _prototypeVersion = 30;

        private Visibility _onOffDelayVisibility;

        private uint _nearOnDelay;

        private uint _nearOffDelay;

        private Brush _nearOnDelayForeground;

        private Brush _nearOffDelayForeground;

        private Brush _nearOnDelayBorderBrush;

        private Brush _nearOffDelayBorderBrush;

        private uint _middleOnDelay;

        private uint _middleOffDelay;

        private Brush _middleOnDelayForeground;

        private Brush _middleOffDelayForeground;

        private Brush _middleOnDelayBorderBrush;

        private Brush _middleOffDelayBorderBrush;

        private uint _farOnDelay;

        private uint _farOffDelay;

        private Brush _farOnDelayForeground;

        private Brush _farOffDelayForeground;

        private Brush _farOnDelayBorderBrush;

        private Brush _farOffDelayBorderBrush;

        private uint _numSpotsNear;

        private uint _numSpotsWarningOne;

        private Brush _numSpotsNearForeground;

        private Brush _numSpotsNearBorderBrush;

        private Brush _numSpotsWarningOneForeground;

        private Brush _numSpotsWarningOneBorderBrush;

        private uint _numSpotsWarningTwo;

        private Brush _numSpotsWarningTwoForeground;

        private Brush _numSpotsWarningTwoBorderBrush;

        private string _deviceName;

        private Brush _deviceNameForeground;

        private Brush _deviceNameBorderBrush;

        private string _firstScanRangeValue;

        private string _lastScanRangeValue;

        private uint _immunityValue;

        private int _contaminationThresholdWarningValue;

        private Brush _contaminationThresholdWarningValueBorderBrush;

        private Brush _contaminationThresholdWarningValueForeground;

        private int _contaminationThresholdErrorValue;

        private Brush _contaminationThresholdErrorValueForeground;

        private Brush _contaminationThresholdErrorValueBorderBrush;

        private double _angleRangeBoundaryOneDynMaximum;

        private double _angleRangeBoundaryTwoDynMinimum;


        private Dictionary<string,bool> _errorDictionary = new Dictionary<string,bool>();

        private Visibility _objectSizeVisibility;

        private Visibility _numSpotsNearVisibility;

        private Visibility _detectionModeVisibility;

        private List<ComboPresenter<int>> _objectSizeProtection = InitializeDataPacketSize();

        private List<ComboPresenter<int>> _detectionModeList = InitializeDetectionModeList();

        private ComboPresenter<int> _selectedObjectSizeProtection;

        private ComboPresenter<int> _selectedDetectionMode;

        private List<ComboPresenter<uint>> _multiSamplingProtection = InitializeMultiSampling();

        private Dictionary<string, double> areaProtectionMap;

        private double _configurableAreaProtection;

        private List<ComboPresenter<int>> _objectSizeWarningOne = InitializeWarningOneDataPacketSize();

        private List<ComboPresenter<int>> _objectSizeWarningTwo = InitializeWarningTwoDataPacketSize();

        private ComboPresenter<int> _selectedObjectSizeWarningOne;

        private ComboPresenter<int> _selectedObjectSizeWarningTwo;

        private Dictionary<string, double> areaWarningOneMap;

        private double _configurableAreaWarningOne;

        private Dictionary<string, double> areaWarningTwoMap;

        private double _configurableAreaWarningTwo;

        private List<ComboPresenter<uint>> _multiSamplingWarningOne = InitializeMultiSamplingWarningOne();

        private List<ComboPresenter<uint>> _multiSamplingWarningTwo = InitializeMultiSamplingWarningTwo();

        private Brush _immunityForeground;

        private Brush _immunityBorderBrush;

        private Brush _firstScanBorderBrush;

        private Brush _firstScanAngleForeground;

        private Brush _lastScanBorderBrush;

        private Brush _lastScanAngleForeground;

        private Visibility _exitFullScreenVisibility;

        /// <summary>
        /// used to handle apply UI related operations
        /// </summary>
        private bool _applyIsEnabled;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventAggregator">The <see cref="IEventAggregator"/> of the system.</param>
        public AnticollisionDataVisualizationViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, ConfigurationHelper configHelper)
        {
            _eventAggregator = eventAggregator;
            _regionManager = regionManager;
            _configHelper = configHelper;
            ExitFullScreenVisibility = Visibility.Collapsed;

                    // Skip scan boundaries
            this.SkipScanBoundaries = new Boundary<int>();
            this.SkipScanBoundaries.Minimum = 0;
            // Skip-scan counts range from 0 to 1376.
            this.SkipScanBoundaries.Maximum = 1376;

                    // Scanning angle range boundaries
            this.AngleRangeBoundaryOne = new Boundary<double>();
            // Both scan angle limits start at ±137.6 degrees. DisplayData and ScanningAngleRange
            // narrow them through the dynamic limits.
            this.AngleRangeBoundaryOne.Minimum = -137.6;
            this.AngleRangeBoundaryOne.Maximum = 137.6;
            this.AngleRangeBoundaryTwo = new Boundary<double>();
            this.AngleRangeBoundaryTwo.Minimum = -137.6;
            this.AngleRangeBoundaryTwo.Maximum = 137.6;

                    // Immunity boundaries
            this.WarningBoundary = new Boundary<int>();
            this.WarningBoundary.Minimum = 0;
            this.WarningBoundary.Maximum = 100;
            this.ErrorBoundary = new Boundary<int>();
            this.ErrorBoundary.Minimum = 0;
            this.ErrorBoundary.Maximum = 100;

                    //Contamination boundaries
            this.ContaminationWarning = new Boundary<int>();
            this.ContaminationWarning.Minimum = 0;
            this.ContaminationWarning.Maximum = 100;
            this.ContaminationError = new Boundary<int>();
            this.ContaminationError.Minimum = 0;
            this.ContaminationError.Maximum = 100;

            // Each entry returns the candidate value. Nothing is assigned until DelayRange has
            // validated it.
            this.offDelays = new Dictionary<string, Func<uint>>
            {
                { "IncreaseNearOffDelay", () => NearOffDelay + _delayStep },
                { "IncreaseMiddleOffDelay", () => MiddleOffDelay + _delayStep },
                { "IncreaseFarOffDelay", () => FarOffDelay + _delayStep },
                { "DecreaseNearOffDelay", () => NearOffDelay - _delayStep },
                { "DecreaseMiddleOffDelay", () => MiddleOffDelay - _delayStep },
                { "DecreaseFarOffDelay", () => FarOffDelay - _delayStep },
            };

            this.onDelays = new Dictionary<string, Func<uint>>
            {
                { "IncreaseNearOnDelay", () => NearOnDelay + _delayStep },
                { "IncreaseMiddleOnDelay", () => MiddleOnDelay + _delayStep },
                { "IncreaseFarOnDelay", () => FarOnDelay + _delayStep },
                { "DecreaseNearOnDelay", () => NearOnDelay - _delayStep },
                { "DecreaseMiddleOnDelay", () => MiddleOnDelay - _delayStep },
                { "DecreaseFarOnDelay", () => FarOnDelay - _delayStep },
            };

            this.ScreenDataModel = new DeviceConfigurationScreenValues();

            _eventAggregator.GetEvent<DeviceSettingsCollectedEvent>()
                .Subscribe((actualSensorData) =>
                {
                    this.DisplayData(actualSensorData.DeviceConfigurationScreenValues);   
                });

            this._eventAggregator.GetEvent<ToggleApplyButtonEvent>().Subscribe(this.ToggleApplyButton);

            this._eventAggregator.GetEvent<ToggleResetButtonEvent>().Subscribe(x =>
            {
                this.ResetIsEnabled = x;
            });

            this._eventAggregator.GetEvent<OutputSettingsModifiedEvent>().Subscribe(this.FetchOutputSettingsValuesInModel);

            this._eventAggregator.GetEvent<ThemeChangedEvent>().Subscribe(
                delegate ()
                {
                    this.ResetBrushColor(ref _deviceNameForeground, ref _deviceNameBorderBrush);

                    this.ResetBrushColor(ref _firstScanAngleForeground, ref _firstScanBorderBrush);
                    this.ResetBrushColor(ref _lastScanAngleForeground, ref _lastScanBorderBrush);

                    this.ResetBrushColor(ref _contaminationThresholdWarningValueForeground, ref _contaminationThresholdWarningValueBorderBrush);
                    this.ResetBrushColor(ref _contaminationThresholdErrorValueForeground, ref _contaminationThresholdErrorValueBorderBrush);

                    this.ResetBrushColor(ref _numSpotsNearForeground, ref _numSpotsNearBorderBrush);
                    this.ResetBrushColor(ref _numSpotsWarningOneForeground, ref _numSpotsWarningOneBorderBrush);
                    this.ResetBrushColor(ref _numSpotsWarningTwoForeground, ref _numSpotsWarningTwoBorderBrush);

                    this.ResetBrushColor(ref _nearOnDelayForeground, ref _nearOnDelayBorderBrush);
                    this.ResetBrushColor(ref _nearOffDelayForeground, ref _nearOffDelayBorderBrush);
                    this.ResetBrushColor(ref _middleOnDelayForeground, ref _middleOnDelayBorderBrush);
                    this.ResetBrushColor(ref _middleOffDelayForeground, ref _middleOffDelayBorderBrush);
                    this.ResetBrushColor(ref _farOnDelayForeground, ref _farOnDelayBorderBrush);
                    this.ResetBrushColor(ref _farOffDelayForeground, ref _farOffDelayBorderBrush);
                });

            _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Subscribe((_item) =>
            {
                System.Console.WriteLine(_item.Status);
                switch(_item.Status)
                {
                    case ConnectionStatus.Connected:
                        var sensor = GallaVik.Singletons.AnticollisionSingleton.Instance.Sensor;
                        // With no live communication, the delays are hidden and the version from
                        // before is kept.
                        if(sensor.Communication != null && sensor.Communication.IsConnected())
                        {
                            _prototypeVersion = sensor.GetVersion().Prototype;
                            // The on/off delay controls are shown only for prototype versions
                            // above 21.
                            if(_prototypeVersion > 21)
                            {
                                OnOffDelayVisibility = Visibility.Visible;
                            }
                            else
                            {
                                OnOffDelayVisibility = Visibility.Collapsed;
                            }

                            InitDetectionModeUI();
                        }
                        else
                        {
                            OnOffDelayVisibility = Visibility.Collapsed;
                        }

                        break;

                    case ConnectionStatus.Disconnected:
                        // After a disconnect the screen falls back to version 30 behaviour: delays
                        // visible, spot counts shown and the mode selector hidden.
                        _prototypeVersion = 30;
                        OnOffDelayVisibility = Visibility.Visible;
                        DetectionModeVisibility = Visibility.Collapsed;
                        NumSpotsNearVisibility = Visibility.Visible;
                        ObjectSizeVisibility = Visibility.Collapsed;
                        break;


                }
            });

            this._eventAggregator.GetEvent<FullScreenEvent>().Subscribe(delegate (bool isFullScreen)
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

            this._eventAggregator.GetEvent<ApplySettingsEvent>().Subscribe(delegate (AntiCollision.Enum.AntiCollisionScreenMode screenMode)
            {
                // Other screen modes share this event, so only Basic applies the device
                // configuration from here.
                if (screenMode != AntiCollisionScreenMode.Basic)
                {
                    return;
                }
                ApplySettings();
            });




            #endregion

            this.ApplyCommand = new DelegateCommand(this.ApplySettings);
            this.ResetCommand = new DelegateCommand(this.PartialResetSettings);
            this.ImmunityLevelCommand = new DelegateCommand<string>(this.ImmunityLevelIncDec);
            this.FirstScanRangeCommand = new DelegateCommand<string>(this.FirstScanningAngleRange);
            this.LastScanRangeCommand = new DelegateCommand<string>(this.LastScanningAngleRange);
            this.FirstContaminationRangeCommand = new DelegateCommand<string>(this.FirstContaminationRange);
            this.LastContaminationRangeCommand = new DelegateCommand<string>(this.LastContaminationRange);
            this.DelayRangeCommand = new DelegateCommand<string>(this.DelayRange);
            this.NumberSpotsDetectionRangeCommandCommand = new DelegateCommand<string>(this.NumberSpotsDetectionRange);
            this.ExitFullScreenCommand = new DelegateCommand(this.ExitFullScreen);
        }
        #region Commands

        private void InitDetectionModeUI()
        {
            DetectionModeVisibility = Visibility.Collapsed;
            // Prototype versions up to 27 use object-size mode, and later ones use spot counts.
            // The mode selector stays hidden in both cases, so the mode follows the version.
            if (_prototypeVersion <= 27)
            {
                SelectedDetectionMode = new ComboPresenter<int> { PresenterKey = (int)ZoneModeEnum.ObjectSize };
            }
            else
            {
                SelectedDetectionMode = new ComboPresenter<int> { PresenterKey = (int)ZoneModeEnum.NumberSpots };
            }
        }

        private void FetchOutputSettingsValuesInModel(GlobalAnticollisionValues values)
        {
            this.OutputSettingsDataModel = values.OutputSettingsScreenValues;
        }

        private void ToggleApplyButton((bool, AntiCollisionScreenMode) tupleParameter)
        {
            // FalseScreenMode is accepted as well as Basic.
            if (tupleParameter.Item2 == AntiCollisionScreenMode.Basic ||
                tupleParameter.Item2 == AntiCollisionScreenMode.FalseScreenMode)
            {
                this.ApplyIsEnabled = tupleParameter.Item1;
            }
        }

        private void ExitFullScreen()
        {
            ExitFullScreenVisibility = Visibility.Collapsed;
            // Tells the other views to leave full screen. This view also hides its own button.
            _eventAggregator.GetEvent<FullScreenEvent>().Publish(false);
        }

        private void ImmunityLevelIncDec(string param)
        {
            // The command names are shared with the scan range buttons. Here they step the
            // immunity level by 1, within 0 to 4.
            if (param.Equals("IncreaseBoundaryOne") && ImmunityValue < 4)
            {
                ImmunityValue = ImmunityValue + 1;
            }

            if (param.Equals("DecreaseBoundaryOne") && ImmunityValue > 0)
            {
                ImmunityValue = ImmunityValue - 1;
            }
        }


        private void ApplySettings()
        {
            // Publishes the live model instance, not a clone.
            _eventAggregator.GetEvent<ApplyDeviceConfigSettingsEvent>().Publish(ScreenDataModel);
        }



        public void PartialResetSettings()
        {
            // The reset runs only after the user confirms it with Yes. This view model only
            // publishes the request for Basic mode.
            if (MessageWindowViewModel.MsgShow(Resources.ANTICOLLISION_RESET_DEVICE_CONFIG_CONFIRM, MessagePopupButtonTypes.YesNo, MessagePopupTypes.Question) == MessagePopupResultTypes.Yes)
            {
                _eventAggregator.GetEvent<ResetAntiCollisionDeviceEvent>().Publish(AntiCollisionScreenMode.Basic);
            }
        }

        private void DisplayData(DeviceConfigurationScreenValues toSetup)
        {
            // While LoadingData is true, checkConfigChangedData publishes nothing, so loading
            // values from the device does not count as a user edit and does not enable Undo.
            LoadingData = true;

            this.DeviceName = toSetup.SensorName;
            // The start may go no higher than the stop minus 1 degree, and the stop no lower than
            // the start plus 1. These limits are set before the text values below, so their
            // setters validate against the new device range.
            this.AngleRangeBoundaryOneDynMaximum = Math.Round(toSetup.AngleRange.Stop / 100.0 - 1, 1);
            this.AngleRangeBoundaryTwoDynMinimum = Math.Round(toSetup.AngleRange.Start / 100.0 + 1, 1);
            // Converts hundredths to degrees with one decimal: 13760 gives "137.6". ToString uses
            // the current culture, so the decimal separator follows the system settings.
            this.FirstScanRangeValue = Math.Round(toSetup.AngleRange.Start / 100.0, 1).ToString();
            this.LastScanRangeValue = Math.Round(toSetup.AngleRange.Stop / 100.0, 1).ToString();
            // The contamination limits are narrowed before the values are assigned, so the setters
            // validate against this device's thresholds and not the previous ones. For example,
            // Warning 30 and Error 70 allow Warning up to 69 and Error from 31.
            this.ContaminationError.Minimum = toSetup.ContaminationThreshold.Warning + 1;
            this.ContaminationWarning.Maximum = toSetup.ContaminationThreshold.Error - 1;
            this.ContaminationThresholdWarningValue = toSetup.ContaminationThreshold.Warning;
            this.ContaminationThresholdErrorValue = toSetup.ContaminationThreshold.Error;

            this.SelectedObjectSizeProtection = new ComboPresenter<int> { PresenterKey = (int)toSetup.ObjectSize.Near };
            // The same version rule as in InitDetectionModeUI. The device's own zone mode is not
            // read here.
            if (_prototypeVersion > 27)
            {
                this.SelectedDetectionMode = new ComboPresenter<int> { PresenterKey = (int)ZoneModeEnum.NumberSpots };
            }
            else
            {
                this.SelectedDetectionMode = new ComboPresenter<int> { PresenterKey = (int)ZoneModeEnum.ObjectSize };
            }

            this.NumSpotsNear = toSetup.WarningSpot.Near;
            this.NumSpotsWarningOne = toSetup.WarningSpot.Middle;
            this.NumSpotsWarningTwo = toSetup.WarningSpot.Far;

            this.NearOnDelay = toSetup.OnDelays.Near;
            this.NearOffDelay = toSetup.OffDelays.Near;
            this.MiddleOnDelay = toSetup.OnDelays.Middle;
            this.MiddleOffDelay = toSetup.OffDelays.Middle;
            this.FarOnDelay = toSetup.OnDelays.Far;
            this.FarOffDelay = toSetup.OffDelays.Far;

            // From here on, every setter counts as a user change again.
            LoadingData = false;
        }
        #endregion

        #region PROPERTIES
        public bool ResetIsEnabled
        {
            get { return this._resetIsEnabled; }
            set
            {
                this.SetProperty(ref _resetIsEnabled, value);
            }

        }

        public Visibility OnOffDelayVisibility
        {
            get
            {
                return this._onOffDelayVisibility;
            }

            set
            {
                this.SetProperty(ref this._onOffDelayVisibility, value);
            }
        }

        public uint NearOnDelay
        {
            get
            {
                return this._nearOnDelay;
            }
            set
            {
                this.SetProperty(ref this._nearOnDelay, value, nameof(NearOnDelay));
                // The model takes the value even when it is invalid. The error dictionary and the
                // red brushes mark it, and Apply is disabled.
                this.ScreenDataModel.OnDelays.Near = value;

                // The same validate, mark and clear pattern is repeated in every delay and spot
                // setter, each with its own error key given by nameof.
                if (!IsOnDelayValid(value))
                {
                    checkConfigChangedData(false);
                    SetErrorBrush(ref _nearOnDelayForeground, ref _nearOnDelayBorderBrush);
                    AddErrorInErrorDictionary(nameof(NearOnDelay));
                }
                else
                {
                    ResetErrorBush(ref _nearOnDelayForeground, ref _nearOnDelayBorderBrush);
                    _errorDictionary.Remove(nameof(NearOnDelay));
                    checkConfigChangedData();
                }
            }
        }

        public uint NearOffDelay
        {
            get
            {
                return this._nearOffDelay;
            }
            set
            {
                this.SetProperty(ref this._nearOffDelay, value, nameof(NearOffDelay));
                this.ScreenDataModel.OffDelays.Near = value;
                if (!IsOffDelayValid(value))
                {
                    checkConfigChangedData(false);
                    SetErrorBrush(ref _nearOffDelayForeground, ref _nearOffDelayBorderBrush);
                    AddErrorInErrorDictionary(nameof(NearOffDelay));
                }
                else
                {
                    ResetErrorBush(ref _nearOffDelayForeground, ref _nearOffDelayBorderBrush);
                    _errorDictionary.Remove(nameof(NearOffDelay));
                    checkConfigChangedData();
                }
            }
        }



        public Brush NearOnDelayForeground
        {
            get
            {
                return this._nearOnDelayForeground;
            }

            set
            {
                this.SetProperty(ref this._nearOnDelayForeground, value);
            }
        }

        public Brush NearOffDelayForeground
        {
            get
            {
                return this._nearOffDelayForeground;
            }
            set
            {
                this.SetProperty(ref this._nearOffDelayForeground, value);
            }
        }

        public Brush NearOnDelayBorderBrush
        {
            get
            {
                return this._nearOnDelayBorderBrush;
            }

            set
            {
                this.SetProperty(ref this._nearOnDelayBorderBrush, value);
            }
        }

        public Brush NearOffDelayBorderBrush
        {
            get
            {
                return this._nearOffDelayBorderBrush;
            }

            set
            {
                this.SetProperty(ref this._nearOffDelayBorderBrush, value);
            }
        }

        public uint MiddleOnDelay
        {
            get
            {
                return this._middleOnDelay;
            }
            set
            {
                this.SetProperty(ref this._middleOnDelay, value, nameof(MiddleOnDelay));
                this.ScreenDataModel.OnDelays.Middle = value;

                if (!IsOnDelayValid(value))
                {
                    checkConfigChangedData(false);
                    SetErrorBrush(ref _middleOnDelayForeground, ref _middleOnDelayBorderBrush);
                    AddErrorInErrorDictionary(nameof(MiddleOnDelay));
                }
                else
                {
                    ResetErrorBush(ref _middleOnDelayForeground, ref _middleOnDelayBorderBrush);
                    _errorDictionary.Remove(nameof(MiddleOnDelay));
                    checkConfigChangedData();
                }
            }
        }

        public uint MiddleOffDelay
        {
            get
            {
                return this._middleOffDelay;
            }
            set
            {
                this.SetProperty(ref this._middleOffDelay, value, nameof(MiddleOffDelay));
                this.ScreenDataModel.OffDelays.Middle = value;

                if (!IsOffDelayValid(value))
                {
                    checkConfigChangedData(false);
                    SetErrorBrush(ref _middleOffDelayForeground, ref _middleOffDelayBorderBrush);
                    AddErrorInErrorDictionary(nameof(MiddleOffDelay));
                }
                else
                {
                    ResetErrorBush(ref _middleOffDelayForeground, ref _middleOffDelayBorderBrush);
                    _errorDictionary.Remove(nameof(MiddleOffDelay));
                    checkConfigChangedData();
                }
            }
        }

        public Brush MiddleOnDelayForeground
        {
            get
            {
                return this._middleOnDelayForeground;
            }

            set
            {
                this.SetProperty(ref this._middleOnDelayForeground, value);
            }
        }

        public Brush MiddleOffDelayForeground
        {
            get
            {
                return this._middleOffDelayForeground;
            }

            set
            {
                this.SetProperty(ref this._middleOffDelayForeground, value);
            }
        }

        public Brush MiddleOnDelayBorderBrush
        {
            get
            {
                return this._middleOnDelayBorderBrush;
            }

            set
            {
                this.SetProperty(ref this._middleOnDelayBorderBrush, value);
            }
        }

        public Brush MiddleOffDelayBorderBrush
        {
            get
            {
                return this._middleOffDelayBorderBrush;
            }

            set
            {
                this.SetProperty(ref this._middleOffDelayBorderBrush, value);
            }
        }


        public uint FarOnDelay
        {
            get
            {
                return this._farOnDelay;
            }
            set
            {
                this.SetProperty(ref this._farOnDelay, value, nameof(FarOnDelay));
                this.ScreenDataModel.OnDelays.Far = value;

                if (!IsOnDelayValid(value))
                {
                    checkConfigChangedData(false);
                    SetErrorBrush(ref _farOnDelayForeground, ref _farOnDelayBorderBrush);
                    AddErrorInErrorDictionary(nameof(FarOnDelay));
                }
                else
                {
                    ResetErrorBush(ref _farOnDelayForeground, ref _farOnDelayBorderBrush);
                    _errorDictionary.Remove(nameof(FarOnDelay));
                    checkConfigChangedData();
                }
            }
        }

        public uint FarOffDelay
        {
            get
            {
                return this._farOffDelay;
            }
            set
            {
                this.SetProperty(ref this._farOffDelay, value, nameof(FarOffDelay));
                this.ScreenDataModel.OffDelays.Far = value;

                if (!IsOffDelayValid(value))
                {
                    checkConfigChangedData(false);
                    SetErrorBrush(ref _farOffDelayForeground, ref _farOffDelayBorderBrush);
                    AddErrorInErrorDictionary(nameof(FarOffDelay));
                }
                else
                {
                    ResetErrorBush(ref _farOffDelayForeground, ref _farOffDelayBorderBrush);
                    _errorDictionary.Remove(nameof(FarOffDelay));
                    checkConfigChangedData();
                }
            }
        }

        public Brush FarOnDelayForeground
        {
            get
            {
                return this._farOnDelayForeground;
            }

            set
            {
                this.SetProperty(ref this._farOnDelayForeground, value);
            }
        }

        public Brush FarOffDelayForeground
        {
            get
            {
                return this._farOffDelayForeground;
            }

            set
            {
                this.SetProperty(ref this._farOffDelayForeground, value);
            }
        }

        public Brush FarOnDelayBorderBrush
        {
            get
            {
                return this._farOnDelayBorderBrush;
            }

            set
            {
                this.SetProperty(ref this._farOnDelayBorderBrush, value);
            }
        }

        public Brush FarOffDelayBorderBrush
        {
            get
            {
                return this._farOffDelayBorderBrush;
            }

            set
            {
                this.SetProperty(ref this._farOffDelayBorderBrush, value);
            }
        }


        public uint NumSpotsNear
        {
            get { return this._numSpotsNear; }
            set
            {
                this.SetProperty(ref this._numSpotsNear, value, nameof(NumSpotsNear));
                this.ScreenDataModel.WarningSpot.Near = value;

                if (!IsWarningSpotValid(value))
                {
                    checkConfigChangedData(false);
                    SetErrorBrush(ref _numSpotsNearForeground, ref _numSpotsNearBorderBrush);
                    AddErrorInErrorDictionary(nameof(NumSpotsNear));
                }
                else
                {
                    ResetErrorBush(ref _numSpotsNearForeground, ref _numSpotsNearBorderBrush);
                    _errorDictionary.Remove(nameof(NumSpotsNear));
                    checkConfigChangedData();
                }
            }
        }

        public uint NumSpotsWarningOne
        {
            get { return this._numSpotsWarningOne; }
            set
            {
                this.SetProperty(ref this._numSpotsWarningOne, value, nameof(NumSpotsWarningOne));
                this.ScreenDataModel.WarningSpot.Middle = value;

                if (!IsWarningSpotValid(value))
                {
                    checkConfigChangedData(false);
                    SetErrorBrush(ref _numSpotsWarningOneForeground, ref _numSpotsWarningOneBorderBrush);
                    AddErrorInErrorDictionary(nameof(NumSpotsWarningOne));
                }
                else
                {
                    ResetErrorBush(ref _numSpotsWarningOneForeground, ref _numSpotsWarningOneBorderBrush);
                    _errorDictionary.Remove(nameof(NumSpotsWarningOne));
                    checkConfigChangedData();
                }
            }
        }

        public Brush NumSpotsNearForeground
        {
            get { return this._numSpotsNearForeground; }
            set
            {
                this.SetProperty(ref this._numSpotsNearForeground, value);
            }
        }

        public Brush NumSpotsNearBorderBrush
        {
            get { return this._numSpotsNearBorderBrush; }
            set { this.SetProperty(ref this._numSpotsNearBorderBrush, value); }
        }

        public Brush NumSpotsWarningOneForeground
        {
            get { return this._numSpotsWarningOneForeground; }
            set
            {
                this.SetProperty(ref this._numSpotsWarningOneForeground, value);
            }
        }

        public Brush NumSpotsWarningOneBorderBrush
        {
            get { return this._numSpotsWarningOneBorderBrush; }
            set { this.SetProperty(ref this._numSpotsWarningOneBorderBrush, value); }
        }

        public uint NumSpotsWarningTwo
        {
            get { return this._numSpotsWarningTwo; }
            set
            {
                this.SetProperty(ref this._numSpotsWarningTwo, value, nameof(NumSpotsWarningTwo));
                this.ScreenDataModel.WarningSpot.Far = value;

                if (!IsWarningSpotValid(value))
                {
                    checkConfigChangedData(false);
                    SetErrorBrush(ref _numSpotsWarningTwoForeground, ref _numSpotsWarningTwoBorderBrush);
                    AddErrorInErrorDictionary(nameof(NumSpotsWarningTwo));
                }
                else
                {
                    ResetErrorBush(ref _numSpotsWarningTwoForeground, ref _numSpotsWarningTwoBorderBrush);
                    _errorDictionary.Remove(nameof(NumSpotsWarningTwo));
                    checkConfigChangedData();
                }
            }
        }

        public Brush NumSpotsWarningTwoForeground
        {
            get { return this._numSpotsWarningTwoForeground; }
            set
            {
                this.SetProperty(ref this._numSpotsWarningTwoForeground, value);
            }
        }

        public Brush NumSpotsWarningTwoBorderBrush
        {
            get { return this._numSpotsWarningTwoBorderBrush; }
            set { this.SetProperty(ref this._numSpotsWarningTwoBorderBrush, value); }
        }

        #region Devicenname
        /// <summary>
        /// Gets or sets the Device name
        /// </summary>
        public string DeviceName
        {
            get { return this._deviceName; }
            set
            {
                this.SetProperty(ref this._deviceName, value, nameof(DeviceName));

                // The model keeps the last valid name. An invalid entry stays only in the text box
                // and the error dictionary.
                if (CheckDeviceNameValidity(value))
                {
                    ResetErrorBush(ref _deviceNameForeground, ref _deviceNameBorderBrush);
                    _errorDictionary.Remove(nameof(DeviceName));
                    this.ScreenDataModel.SensorName = value;
                    checkConfigChangedData();
                }
                else
                {
                    SetErrorBrush(ref _deviceNameForeground, ref _deviceNameBorderBrush);
                    AddErrorInErrorDictionary(nameof(DeviceName));
                    checkConfigChangedData(false);
                }
            }
        }

        public Brush DeviceNameForeground
        {
            get { return this._deviceNameForeground; }
            set { this.SetProperty(ref this._deviceNameForeground, value); }
        }

        public Brush DeviceNameBorderBrush
        {
            get { return this._deviceNameBorderBrush; }
            set { this.SetProperty(ref this._deviceNameBorderBrush, value); }
        }
        #endregion

        #region Start and End Angle of scanning angle
        /// <summary>
        /// Gets or sets the scan start angle
        /// </summary>
        public string FirstScanRangeValue
        {
            get { return this._firstScanRangeValue; }
            set
            {
                this.SetProperty(ref this._firstScanRangeValue, value, nameof(FirstScanRangeValue));
                // "-" and "" are accepted as unfinished input, such as while typing a negative
                // number. They are marked as errors without parsing and leave the model unchanged.
                if (value.Equals("-") || value.Equals(""))
                {
                    AddErrorInErrorDictionary("FirstScanAngle");
                    checkConfigChangedData(false);
                    SetErrorBrush(ref _firstScanAngleForeground, ref _firstScanBorderBrush);
                }
                else if (!value.TryConvertToDouble(out this.DoubleNumber))
                {
                    // Writes the backing field directly without raising a change notification, so
                    // the bound text is not refreshed here.
                    this._firstScanRangeValue = "";
                    SetErrorBrush(ref _firstScanAngleForeground, ref _firstScanBorderBrush);
                    AddErrorInErrorDictionary("FirstScanAngle");
                }
                else
                {
                    ResetErrorBush(ref _firstScanAngleForeground, ref _firstScanBorderBrush);
                    _errorDictionary.Remove("FirstScanAngle");
                    // The model keeps angles in hundredths of a degree, so 12.3 becomes 1230. The
                    // start is written to the model before the range check, so a value out of
                    // range still reaches the model while the field shows red.
                    this.ScreenDataModel.AngleRange.Start = (int)Math.Round(this.DoubleNumber * 100);
                    if (this.DoubleNumber >= AngleRangeBoundaryOne.Minimum && this.DoubleNumber <= this.AngleRangeBoundaryOneDynMaximum)
                    {
                        ResetErrorBush(ref _firstScanAngleForeground, ref _firstScanBorderBrush);
                        _errorDictionary.Remove("FirstScanAngle");
                        this.checkConfigChangedData();
                        // On the UI thread the event is published at once. From any other thread
                        // it is queued on the application dispatcher at Loaded priority, so
                        // subscribers always run on the UI thread.
                        if (Dispatcher.CurrentDispatcher == Application.Current.Dispatcher)
                        {
                            this._eventAggregator.GetEvent<AngleRangeChangedEvent>().Publish((1, this.DoubleNumber));
                        }
                        else
                        {
                            // DoubleNumber is shared with LastScanRangeValue, so the angle is
                            // copied before queuing; a parse in between cannot change it.
                            double angle = this.DoubleNumber;
                            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                            {
                                this._eventAggregator.GetEvent<AngleRangeChangedEvent>().Publish((1, angle));
                            }));
                        }
                    }
                    else
                    {
                        checkConfigChangedData(false);
                        SetErrorBrush(ref _firstScanAngleForeground, ref _firstScanBorderBrush);
                        AddErrorInErrorDictionary("FirstScanAngle");
                    }

                    // Runs for every parsed value, in range or not. "ComputeBoundaries" only
                    // recomputes the dynamic limits and never writes back to the text properties,
                    // so it cannot re-enter this setter.
                    this.ScanningAngleRange("ComputeBoundaries");
                    
                }
            }

        }

        /// <summary>
        /// Gets or sets the scan end angle
        /// </summary>
        public string LastScanRangeValue
        {
            get { return this._lastScanRangeValue; }
            set
            {
                this.SetProperty(ref this._lastScanRangeValue, value, nameof(LastScanRangeValue));
                if (value.Equals("-") || value.Equals(""))
                {
                    AddErrorInErrorDictionary("LastScanRange");
                    checkConfigChangedData(false);
                    SetErrorBrush(ref _lastScanAngleForeground, ref _lastScanBorderBrush);
                }
                else if (!value.TryConvertToDouble(out this.DoubleNumber))
                {
                    SetErrorBrush(ref _lastScanAngleForeground, ref _lastScanBorderBrush);
                    this._lastScanRangeValue = "";
                    AddErrorInErrorDictionary("LastScanRange");
                }
                else
                {
                    ResetErrorBush(ref _lastScanAngleForeground, ref _lastScanBorderBrush);
                    _errorDictionary.Remove("LastScanRange");
                    // Stored in hundredths of a degree like the start, so -45.5 becomes -4550. It
                    // is written before the range check as well.
                    this.ScreenDataModel.AngleRange.Stop = (int)Math.Round(this.DoubleNumber * 100);

                    if (this.DoubleNumber >= AngleRangeBoundaryTwoDynMinimum && this.DoubleNumber <= AngleRangeBoundaryTwo.Maximum)
                    {
                        ResetErrorBush(ref _lastScanAngleForeground, ref _lastScanBorderBrush);
                        _errorDictionary.Remove("LastScanRange");
                        this.checkConfigChangedData();
                        // Same dispatcher rule as for the start angle. Here the event carries 2 to
                        // mark the stop angle, where the start angle sends 1.
                        if (Dispatcher.CurrentDispatcher == Application.Current.Dispatcher)
                        {
                            this._eventAggregator.GetEvent<AngleRangeChangedEvent>().Publish((2, this.DoubleNumber));
                        }
                        else
                        {
                            double angle = this.DoubleNumber;
                            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                            {
                                this._eventAggregator.GetEvent<AngleRangeChangedEvent>().Publish((2, angle));
                            }));
                        }
                    }
                    else
                    {
                        checkConfigChangedData(false);
                        SetErrorBrush(ref _lastScanAngleForeground, ref _lastScanBorderBrush);
                        AddErrorInErrorDictionary("LastScanRange");
                    }

                    this.ScanningAngleRange("ComputeBoundaries");
                }
            }
        }

        #endregion

        public uint ImmunityValue
        {
            get { return this._immunityValue; }
            set
            {
                this.SetProperty(ref this._immunityValue, value);
                // The immunity level is valid from 0 to 4. ImmunityLevelIncDec keeps to that range
                // by stepping only inside it.
                if (value >= 0 && value <= 4)
                {
                    this.ResetErrorBush(ref _immunityForeground, ref _immunityBorderBrush);
                    this._errorDictionary.Remove(nameof(this.ImmunityValue));
                    this.checkConfigChangedData();
                }
                else
                {
                    this.SetErrorBrush(ref _immunityForeground, ref _immunityBorderBrush);
                    this.AddErrorInErrorDictionary(nameof(this.ImmunityValue));
                    this.checkConfigChangedData(false);
                }
            }
        }

        public int ContaminationThresholdWarningValue
        {
            get { return this._contaminationThresholdWarningValue; }
            set
            {
                this.SetProperty(ref this._contaminationThresholdWarningValue, value);
                // The error state is cleared first. The checks below set it again if the value
                // still fails.
                this.ResetErrorBush(ref _contaminationThresholdWarningValueForeground, ref _contaminationThresholdWarningValueBorderBrush);
                this._errorDictionary.Remove("ContaminationWarning");
                this.ScreenDataModel.ContaminationThreshold.Warning = value;
                // The limits are recomputed from the new Warning before both checks. Error is
                // checked again because its valid range depends on Warning.
                this.ContaminationRange("ComputeBoundaries");

                this.CheckContaminationWarning(value);

                this.CheckContaminationError(this._contaminationThresholdErrorValue);
                this.checkConfigChangedData(!this._errorDictionary.ContainsKey("ContaminationWarning") && !this._errorDictionary.ContainsKey("ContaminationError"));
            }
        }

        private void CheckContaminationError(int value)
        {
            // Error must be above Warning and no higher than the maximum. The only exception is
            // Warning and Error both equal to the maximum.
            if ((value > this.ContaminationThresholdWarningValue && value <= this.ContaminationError.Maximum) || (value == this.ContaminationThresholdWarningValue && value == this.ContaminationError.Maximum))
            {
                this.ResetErrorBush(ref _contaminationThresholdErrorValueForeground, ref _contaminationThresholdErrorValueBorderBrush);
                this._errorDictionary.Remove("ContaminationError");
                this.ContaminationRange("ComputeBoundaries");
            }
            else
            {
                this.checkConfigChangedData(false);
                this.SetErrorBrush(ref _contaminationThresholdErrorValueForeground, ref _contaminationThresholdErrorValueBorderBrush);
                this.AddErrorInErrorDictionary("ContaminationError");
            }
        }

        private void CheckContaminationWarning(int value)
        {
            if (value <= this.ContaminationWarning.Maximum && value >= this.ContaminationWarning.Minimum)
            {
                this.ResetErrorBush(ref _contaminationThresholdWarningValueForeground, ref _contaminationThresholdWarningValueBorderBrush);
                this._errorDictionary.Remove("ContaminationWarning");
                this.ContaminationRange("ComputeBoundaries");
            }
            else
            {
                this.checkConfigChangedData(false);
                this.SetErrorBrush(ref _contaminationThresholdWarningValueForeground, ref _contaminationThresholdWarningValueBorderBrush);
                this.AddErrorInErrorDictionary("ContaminationWarning");
            }
        }

        public Brush ContaminationThresholdWarningValueBorderBrush
        {
            get { return this._contaminationThresholdWarningValueBorderBrush; }
            set
            {
                this.SetProperty(ref this._contaminationThresholdWarningValueBorderBrush, value);
            }
        }

        public Brush ContaminationThresholdWarningValueForeground
        {
            get
            {
                return this._contaminationThresholdWarningValueForeground;
            }

            set
            {
                this.SetProperty(ref this._contaminationThresholdWarningValueForeground, value);
            }
        }

        public int ContaminationThresholdErrorValue
        {
            get
            {
                return this._contaminationThresholdErrorValue;
            }
            set
            {
                this.SetProperty(ref this._contaminationThresholdErrorValue, value);
                this.ResetErrorBush(ref _contaminationThresholdErrorValueForeground, ref _contaminationThresholdErrorValueBorderBrush);
                this._errorDictionary.Remove("ContaminationError");
                this.ScreenDataModel.ContaminationThreshold.Error = value;
                // The same order as for Warning: the limits come first, then Error, then Warning
                // again, because Warning's upper limit depends on Error.
                this.ContaminationRange("ComputeBoundaries");

                this.CheckContaminationError(value);

                this.CheckContaminationWarning(this._contaminationThresholdWarningValue);
                this.checkConfigChangedData(!this._errorDictionary.ContainsKey("ContaminationWarning") && !this._errorDictionary.ContainsKey("ContaminationError"));
            }
        }

        public Brush ContaminationThresholdErrorValueForeground
        {
            get
            {
                return this._contaminationThresholdErrorValueForeground;
            }

            set
            {
                this.SetProperty(ref this._contaminationThresholdErrorValueForeground, value);
            }
        }

        public Brush ContaminationThresholdErrorValueBorderBrush
        {
            get { return this._contaminationThresholdErrorValueBorderBrush; }
            set
            {
                this.SetProperty(ref this._contaminationThresholdErrorValueBorderBrush, value);
            }
        }

        public double AngleRangeBoundaryOneDynMaximum
        {
            get
            {
                return this._angleRangeBoundaryOneDynMaximum;
            }

            set
            {
                this.SetProperty(ref this._angleRangeBoundaryOneDynMaximum, value);
            }
        }

        public double AngleRangeBoundaryTwoDynMinimum
        {
            get
            {
                return this._angleRangeBoundaryTwoDynMinimum;
            }

            set
            {
                this.SetProperty(ref this._angleRangeBoundaryTwoDynMinimum, value);
            }
        }

        public Visibility ObjectSizeVisibility
        {
            get { return this._objectSizeVisibility; }
            set
            {
                this.SetProperty(ref this._objectSizeVisibility, value);
            }
        }

        public Visibility NumSpotsNearVisibility
        {
            get { return this._numSpotsNearVisibility; }
            set
            {
                this.SetProperty(ref this._numSpotsNearVisibility, value);
            }
        }

        public Visibility DetectionModeVisibility
        {
            get { return this._detectionModeVisibility; }
            set
            {
                this.SetProperty(ref this._detectionModeVisibility, value);
            }
        }

        /// <summary>
        /// Initializes the information set for the data packet size combo box.
        /// </summary>
        /// <returns></returns>
        private static List<ComboPresenter<int>> InitializeDataPacketSize()
        {
            return new List<ComboPresenter<int>>
            {
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.SixtySix, Display = EnumDescConverter.GetDescription(ObjectSize.SixtySix)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.ONE, Display = EnumDescConverter.GetDescription(ObjectSize.ONE)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.TWO, Display = EnumDescConverter.GetDescription(ObjectSize.TWO)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.THREE, Display = EnumDescConverter.GetDescription(ObjectSize.THREE)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.FOUR, Display = EnumDescConverter.GetDescription(ObjectSize.FOUR)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.FIVE, Display = EnumDescConverter.GetDescription(ObjectSize.FIVE)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.SIX, Display = EnumDescConverter.GetDescription(ObjectSize.SIX)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.SEVEN, Display = EnumDescConverter.GetDescription(ObjectSize.SEVEN)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.EIGHT, Display = EnumDescConverter.GetDescription(ObjectSize.EIGHT)},

            };
        }


        /// <summary>
        /// Initializes the information set for the data Detection mode list box.
        /// </summary>
        /// <returns></returns>
        private static List<ComboPresenter<int>> InitializeDetectionModeList()
        {
            return new List<ComboPresenter<int>>
            {
                new ComboPresenter<int> {PresenterKey = 0, Display = Resources.ANTICOLLISION_NAVIGATION_DETECTION_MODE_OBJECT_SIZE},
                new ComboPresenter<int> {PresenterKey = 1, Display = Resources.ANTICOLLISION_NAVIGATION_DETECTION_MODE_NUMBER_SPOTS}
            };
        }

        public List<ComboPresenter<int>> ObjectSizeProtection
        {
            get { return this._objectSizeProtection; }
            set { this.SetProperty(ref this._objectSizeProtection, value); }
        }
        public List<ComboPresenter<int>> DetectionModeList
        {
            get { return this._detectionModeList; }
            set { this.SetProperty(ref this._detectionModeList, value); }
        }

        public ComboPresenter<int> SelectedObjectSizeProtection
        {
            get
            {
                return this._selectedObjectSizeProtection;
            }

            set
            {
                this.SetProperty(ref this._selectedObjectSizeProtection, value);

                if (value != null)
                {
                    // The object-size enum and the ObjSizeEnum in the model are cast through the
                    // int key, so their numeric values must match.
                    this.ScreenDataModel.ObjectSize.Near = (ObjSizeEnum)value.PresenterKey;

                    if (value.Display != null)
                    {
                        ConfigurableAreaProtection = GetConfigAreaProtection(value.Display);

                    }
                    this.checkConfigChangedData();
                }
            }
        }
        public ComboPresenter<int> SelectedDetectionMode
        {
            get
            {
                return this._selectedDetectionMode;
            }

            set
            {
                this.SetProperty(ref this._selectedDetectionMode, value);

                if (value != null)
                {
                    // Setting the zone mode also switches which of the object-size and spot-count
                    // panels is visible.
                    this.ScreenDataModel.ZoneMode = (ZoneModeEnum)value.PresenterKey;
                    UpdateDetectionModeVisibility(this.ScreenDataModel.ZoneMode);
                    this.checkConfigChangedData();
                }
            }
        }

        private void UpdateDetectionModeVisibility(ZoneModeEnum zoneMode)
        {
            if (zoneMode == ZoneModeEnum.ObjectSize)
            {
                ObjectSizeVisibility = Visibility.Visible;
                NumSpotsNearVisibility = Visibility.Collapsed;
            }
            else
            {
                ObjectSizeVisibility = Visibility.Collapsed;
                NumSpotsNearVisibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// Protection and the middle zone offer 2 to 8 or 16 samples. The far zone offers every
        /// count from 1 to 16.
        /// </summary>
        private static List<ComboPresenter<uint>> InitializeMultiSampling()
        {
            return new List<ComboPresenter<uint>>
            {
                new ComboPresenter<uint> {PresenterKey = 2, Display = "2"},
                new ComboPresenter<uint> {PresenterKey = 3, Display = "3"},
                new ComboPresenter<uint> {PresenterKey = 4, Display = "4"},
                new ComboPresenter<uint> {PresenterKey = 5, Display = "5"},
                new ComboPresenter<uint> {PresenterKey = 6, Display = "6"},
                new ComboPresenter<uint> {PresenterKey = 7, Display = "7"},
                new ComboPresenter<uint> {PresenterKey = 8, Display = "8"},
                new ComboPresenter<uint> {PresenterKey = 16, Display = "16"}
            };
        }

        public List<ComboPresenter<uint>> MultiSamplingProtection
        {
            get { return this._multiSamplingProtection; }
            set { this.SetProperty(ref this._multiSamplingProtection, value); }
        }

        private double GetConfigAreaProtection(string objectSize)
        {
            // Define the mapping for object sizes to areas
            this.areaProtectionMap = new Dictionary<string, double>
            {
                { "20mm", 2.25 },
                { "30mm", 2.25 },
                { "40mm", 2.9 },
                { "50mm", 3.95 },
                { "60mm", 4.75 },
                { "70mm", 5.5 },
                { "150mm", 5.5 },
                { "200mm", 5.5 },
                { "500mm", 5.5 }
            };

            // A null display text gives an area of 0.0. Any text that is not in the table throws
            // ArgumentException, so each object-size description must match one of these keys
            // exactly.
            if (objectSize != null)
            {
                if (this.areaProtectionMap.ContainsKey(objectSize))
                {
                    return this.areaProtectionMap[objectSize];
                }
                else
                {
                    throw new ArgumentException($"Key '{objectSize}' not found in the configuration.");
                }
            }
            else
            {
                return 0.0;
            }
                                    
        }

        public double ConfigurableAreaProtection
        {
            get { return this._configurableAreaProtection; }
            set { this.SetProperty(ref this._configurableAreaProtection, value); }
        }

        /// <summary>
        /// Initializes the information set for the data packet size combo box.
        /// </summary>
        /// <returns></returns>
        private static List<ComboPresenter<int>> InitializeWarningOneDataPacketSize()
        {
            return new List<ComboPresenter<int>>
            {
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.SixtySix, Display = EnumDescConverter.GetDescription(ObjectSize.SixtySix)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.ONE, Display = EnumDescConverter.GetDescription(ObjectSize.ONE)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.TWO, Display = EnumDescConverter.GetDescription(ObjectSize.TWO)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.THREE, Display = EnumDescConverter.GetDescription(ObjectSize.THREE)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.FOUR, Display = EnumDescConverter.GetDescription(ObjectSize.FOUR)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.FIVE, Display = EnumDescConverter.GetDescription(ObjectSize.FIVE)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.SIX, Display = EnumDescConverter.GetDescription(ObjectSize.SIX)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.SEVEN, Display = EnumDescConverter.GetDescription(ObjectSize.SEVEN)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.EIGHT, Display = EnumDescConverter.GetDescription(ObjectSize.EIGHT)},
            };
        }

        public List<ComboPresenter<int>> ObjectSizeWarningOne
        {
            get { return this._objectSizeWarningOne; }
            set { this.SetProperty(ref this._objectSizeWarningOne, value); }
        }
        public ComboPresenter<int> SelectedObjectSizeWarningOne
        {
            get
            {
                return this._selectedObjectSizeWarningOne;
            }

            set
            {
                this.SetProperty(ref this._selectedObjectSizeWarningOne, value);

                if (value != null)
                {
                    this.ScreenDataModel.ObjectSize.Middle = (ObjSizeEnum)value.PresenterKey;

                    if (value.Display != null)
                    {
                        ConfigurableAreaWarningOne = GetConfigAreaWarningOne(value.Display);
                    }

                    this.checkConfigChangedData();
                }
            }
        }

        private static List<ComboPresenter<uint>> InitializeMultiSamplingWarningOne()
        {
            return new List<ComboPresenter<uint>>
            {
                new ComboPresenter<uint> {PresenterKey = 2, Display = "2"},
                new ComboPresenter<uint> {PresenterKey = 3, Display = "3"},
                new ComboPresenter<uint> {PresenterKey = 4, Display = "4"},
                new ComboPresenter<uint> {PresenterKey = 5, Display = "5"},
                new ComboPresenter<uint> {PresenterKey = 6, Display = "6"},
                new ComboPresenter<uint> {PresenterKey = 7, Display = "7"},
                new ComboPresenter<uint> {PresenterKey = 8, Display = "8"},
                new ComboPresenter<uint> {PresenterKey = 16, Display = "16"}
            };
        }

        public List<ComboPresenter<uint>> MultiSamplingWarningOne
        {
            get { return this._multiSamplingWarningOne; }
            set { this.SetProperty(ref this._multiSamplingWarningOne, value); }
        }

        /// <summary>
        /// Same table and null/unknown-key rule as the protection area, applied to the middle zone.
        /// </summary>
        private double GetConfigAreaWarningOne(string objectSize)
        {
            // Define the mapping for object sizes to areas
            this.areaWarningOneMap = new Dictionary<string, double>
            {
                { "20mm", 2.25 },
                { "30mm", 2.25 },
                { "40mm", 2.9 },
                { "50mm", 3.95 },
                { "60mm", 4.75 },
                { "70mm", 5.5 },
                { "150mm", 5.5 },
                { "200mm", 5.5 },
                { "500mm", 5.5 }
            };

            if (objectSize != null)
            {
                if (this.areaWarningOneMap.ContainsKey(objectSize))
                {
                    return this.areaWarningOneMap[objectSize];
                }
                else
                {
                    throw new ArgumentException($"Key '{objectSize}' not found in the configuration.");
                }
            }
            else
            {
                return 0.0;
            }

        }

        public double ConfigurableAreaWarningOne
        {
            get { return this._configurableAreaWarningOne; }
            set { this.SetProperty(ref this._configurableAreaWarningOne, value); }
        }


        /// <summary>
        /// Initializes the information set for the data packet size combo box.
        /// </summary>
        /// <returns></returns>
        private static List<ComboPresenter<int>> InitializeWarningTwoDataPacketSize()
        {
            return new List<ComboPresenter<int>>
            {
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.SixtySix, Display = EnumDescConverter.GetDescription(ObjectSize.SixtySix)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.ONE, Display = EnumDescConverter.GetDescription(ObjectSize.ONE)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.TWO, Display = EnumDescConverter.GetDescription(ObjectSize.TWO)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.THREE, Display = EnumDescConverter.GetDescription(ObjectSize.THREE)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.FOUR, Display = EnumDescConverter.GetDescription(ObjectSize.FOUR)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.FIVE, Display = EnumDescConverter.GetDescription(ObjectSize.FIVE)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.SIX, Display = EnumDescConverter.GetDescription(ObjectSize.SIX)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.SEVEN, Display = EnumDescConverter.GetDescription(ObjectSize.SEVEN)},
                new ComboPresenter<int> {PresenterKey = (int)ObjectSize.EIGHT, Display = EnumDescConverter.GetDescription(ObjectSize.EIGHT)},
            };
        }

        public List<ComboPresenter<int>> ObjectSizeWarningTwo
        {
            get { return this._objectSizeWarningTwo; }
            set { this.SetProperty(ref this._objectSizeWarningTwo, value); }
        }
        public ComboPresenter<int> SelectedObjectSizeWarningTwo
        {
            get
            {
                return this._selectedObjectSizeWarningTwo;
            }

            set
            {
                this.SetProperty(ref this._selectedObjectSizeWarningTwo, value);

                if (value != null)
                {
                    this.ScreenDataModel.ObjectSize.Far = (ObjSizeEnum)value.PresenterKey;

                    if (value.Display != null)
                    {
                        ConfigurableAreaWarningTwo = GetConfigAreaWarningTwo(value.Display);
                    }

                    this.checkConfigChangedData();
                }
            }
        }

        private static List<ComboPresenter<uint>> InitializeMultiSamplingWarningTwo()
        {
            return new List<ComboPresenter<uint>>
            {
                new ComboPresenter<uint> {PresenterKey = 1, Display = "1"},
                new ComboPresenter<uint> {PresenterKey = 2, Display = "2"},
                new ComboPresenter<uint> {PresenterKey = 3, Display = "3"},
                new ComboPresenter<uint> {PresenterKey = 4, Display = "4"},
                new ComboPresenter<uint> {PresenterKey = 5, Display = "5"},
                new ComboPresenter<uint> {PresenterKey = 6, Display = "6"},
                new ComboPresenter<uint> {PresenterKey = 7, Display = "7"},
                new ComboPresenter<uint> {PresenterKey = 8, Display = "8"},
                new ComboPresenter<uint> {PresenterKey = 9, Display = "9"},
                new ComboPresenter<uint> {PresenterKey = 10, Display = "10"},
                new ComboPresenter<uint> {PresenterKey = 11, Display = "11"},
                new ComboPresenter<uint> {PresenterKey = 12, Display = "12"},
                new ComboPresenter<uint> {PresenterKey = 13, Display = "13"},
                new ComboPresenter<uint> {PresenterKey = 14, Display = "14"},
                new ComboPresenter<uint> {PresenterKey = 15, Display = "15"},
                new ComboPresenter<uint> {PresenterKey = 16, Display = "16"}
            };
        }

        public List<ComboPresenter<uint>> MultiSamplingWarningTwo
        {
            get { return this._multiSamplingWarningTwo; }
            set { this.SetProperty(ref this._multiSamplingWarningTwo, value); }
        }

        /// <summary>
        /// Same table and null/unknown-key rule again, applied to the far zone.
        /// </summary>
        private double GetConfigAreaWarningTwo(string objectSize)
        {
            // Define the mapping for object sizes to areas
            this.areaWarningTwoMap = new Dictionary<string, double>
            {
                { "20mm", 2.25 },
                { "30mm", 2.25 },
                { "40mm", 2.9 },
                { "50mm", 3.95 },
                { "60mm", 4.75 },
                { "70mm", 5.5 },
                { "150mm", 5.5 },
                { "200mm", 5.5 },
                { "500mm", 5.5 }
            };

            if (objectSize != null)
            {
                if (this.areaWarningTwoMap.ContainsKey(objectSize))
                {
                    return this.areaWarningTwoMap[objectSize];
                }
                else
                {
                    throw new ArgumentException($"Key '{objectSize}' not found in the configuration.");
                }
            }
            else
            {
                return 0.0;
            }

        }

        public double ConfigurableAreaWarningTwo
        {
            get { return this._configurableAreaWarningTwo; }
            set { this.SetProperty(ref this._configurableAreaWarningTwo, value); }
        }

        public Brush ImmunityForeground
        {
            get { return this._immunityForeground; }
            set { this.SetProperty(ref this._immunityForeground, value); }
        }

        public Brush ImmunityBorderBrush
        {
            get { return this._immunityBorderBrush; }
            set { this.SetProperty(ref this._immunityBorderBrush, value); }
        }

        public Brush FirstScanBorderBrush
        {
            get { return this._firstScanBorderBrush; }
            set
            {
                this.SetProperty(ref this._firstScanBorderBrush, value);
            }
        }

        public Brush FirstScanAngleForeground
        {
            get { return this._firstScanAngleForeground; }
            set
            {
                this.SetProperty(ref this._firstScanAngleForeground, value);
            }
        }
        public Brush LastScanBorderBrush
        {
            get { return this._lastScanBorderBrush; }
            set { this.SetProperty(ref this._lastScanBorderBrush, value); }
        }

        public Brush LastScanAngleForeground
        {
            get { return this._lastScanAngleForeground; }
            set
            {
                this.SetProperty(ref this._lastScanAngleForeground, value);
            }
        }

        /// <summary>
        /// Visibility of the button to exit full screen
        /// </summary>
        public Visibility ExitFullScreenVisibility
        {
            get { return this._exitFullScreenVisibility; }
            set
            {
                this.SetProperty(ref this._exitFullScreenVisibility, value);
            }
        }
        #endregion PROPERTIES


        #region Methods

        /// <summary>
        /// check the validity of inputed Device Name
        /// </summary>
        /// <param name="name">device name</param>
        /// <returns>Device name is valid, boolean checked result</returns>
        private bool CheckDeviceNameValidity(string name)
        {
            // The name must be 1 to 20 characters: ASCII letters, digits, underscore, dot, hyphen
            // or CJK unified ideographs. An empty string fails.
            System.Text.RegularExpressions.Regex Regex = new System.Text.RegularExpressions.Regex(@"^[0-9a-zA-Z_\.\-\p{IsCJKUnifiedIdeographs}]{1,20}$");
            return Regex.IsMatch(name);
        }

        /// <summary>
        /// Validates if the contamination threshold warning is smaller than the threshold error value.
        /// </summary>
        private void ValidateContaminationThresholdCrossCheck()
        {
            if (this.ContaminationThresholdWarningValue < this.ContaminationThresholdErrorValue)
            {
                if (this.ContaminationThresholdWarningValue >= 0 && this.ContaminationThresholdWarningValue <= 100)
                {
                    ResetErrorBush(ref _contaminationThresholdWarningValueForeground, ref _contaminationThresholdWarningValueBorderBrush);
                }

                // The error key is removed whenever Warning is below Error. The red brush is only
                // cleared when Warning is also within 0 to 100.
                _errorDictionary.Remove("ContaminationThresholdCrossValidation");
            }
            else
            {
                SetErrorBrush(ref _contaminationThresholdWarningValueForeground, ref _contaminationThresholdWarningValueBorderBrush);
                AddErrorInErrorDictionary("ContaminationThresholdCrossValidation");
            }

        }

        #region Utility Functions


        /// <summary>
        /// Marks a field in error. Both the text and the border brushes turn red.
        /// </summary>
        private void SetErrorBrush(ref Brush foregroundBrush, ref Brush borderBrush)
        {
            foregroundBrush = Brushes.Red;
            borderBrush = Brushes.Red;
            // The brush fields are changed through ref, which skips their property setters.
            // Raising the event with a null name tells WPF to refresh every binding on this view
            // model.
            this.RaisePropertyChanged(null);
        }

        private void ResetErrorBush(ref Brush foregroundBrush, ref Brush borderBrush)
        {
            // The cast expects the "PrimaryTextColor" resource to be a SolidColorBrush. Any other
            // type throws.
            foregroundBrush = (SolidColorBrush)Application.Current.Resources["PrimaryTextColor"];
            borderBrush = Brushes.Transparent;
            this.RaisePropertyChanged(null);
        }

        private void ResetBrushColor(ref Brush foregroundBrush, ref Brush borderBrush)
        {
            // Brushes.Red is a shared frozen instance, so comparing references detects the error
            // state. On a theme change, red fields stay red and only the fields without errors
            // take the new theme text colour.
            if (foregroundBrush != Brushes.Red)
            {
                foregroundBrush = (SolidColorBrush)Application.Current.Resources["PrimaryTextColor"];
                borderBrush = Brushes.Transparent;
            }

            this.RaisePropertyChanged(null);
        }

        #endregion

        public void ResetSettings()
        {
            // Loads the defaults through DisplayData, so the reset is not reported as a user
            // change.
            var defaultDeviceConfigurationScreenValues = new DeviceConfigurationScreenValues();
            defaultDeviceConfigurationScreenValues.Default();
            DisplayData(defaultDeviceConfigurationScreenValues);
        }

        public DelegateCommand ApplyCommand { get; set; }

        public DelegateCommand ResetCommand { get; set; }

        public DelegateCommand<string> ImmunityLevelCommand { get; set; }
        public DelegateCommand<string> FirstScanRangeCommand { get; set; }
        public DelegateCommand<string> LastScanRangeCommand { get; set; }
        public DelegateCommand<string> FirstContaminationRangeCommand { get; set; }
        public DelegateCommand<string> LastContaminationRangeCommand { get; set; }
        public DelegateCommand<string> DelayRangeCommand { get; set; }

        public DelegateCommand<string> NumberSpotsDetectionRangeCommandCommand { get; set; }

        /// <summary>
        /// Command for exiting full screen
        /// </summary>
        public DelegateCommand ExitFullScreenCommand { get; set; }

        public bool ApplyIsEnabled
        {
            get { return this._applyIsEnabled; }
            set
            {
                this.SetProperty(ref this._applyIsEnabled, value);
            }
        }

        /// <summary>
        /// The command name and the boundary name are compared without regard to case. An empty
        /// command does nothing, and a step that would pass a limit returns before the limits are
        /// recomputed.
        /// </summary>
        public void ScanningAngleRange(string obj, string boundary = "")
        {
            if (string.IsNullOrEmpty(obj))
            {
                return;
            }

            // KeyUpOne and KeyDownOne are the Scan area boundaries
            if (string.Equals(obj, "KeyUpOne", StringComparison.OrdinalIgnoreCase))
            {
                // Start and stop are in hundredths, and each dynamic limit is in degrees, so it is
                // multiplied by 100. The check compares the value before the step, so one step can
                // go past the limit by up to the step size.
                if (this.ScreenDataModel.AngleRange.Start < AngleRangeBoundaryOneDynMaximum * 100)
                {
                    // The Key commands move by 10 hundredths (0.1 degree). The Increase and
                    // Decrease commands move by 100 (1 degree).
                    this.ScreenDataModel.AngleRange.Start += 10;
                }
                else
                {
                    return;
                }
            }

            if (string.Equals(obj, "KeyDownOne", StringComparison.OrdinalIgnoreCase))
            {
                if (this.ScreenDataModel.AngleRange.Start > AngleRangeBoundaryOne.Minimum * 100)
                {
                    this.ScreenDataModel.AngleRange.Start -= 10;
                }
                else
                {
                    return;
                }
            }


            if (string.Equals(obj, "IncreaseBoundaryOne", StringComparison.OrdinalIgnoreCase))
            {
                if (this.ScreenDataModel.AngleRange.Start < AngleRangeBoundaryOneDynMaximum * 100)
                {
                    this.ScreenDataModel.AngleRange.Start += 100;
                }
                else
                {
                    return;
                }
            }

            if (string.Equals(obj, "DecreaseBoundaryOne", StringComparison.OrdinalIgnoreCase))
            {
                if (this.ScreenDataModel.AngleRange.Start > AngleRangeBoundaryOne.Minimum * 100)
                {
                    this.ScreenDataModel.AngleRange.Start -= 100;
                }
                else
                {
                    return;
                }
            }


            if (string.Equals(obj, "KeyUpTwo", StringComparison.OrdinalIgnoreCase))
            {
                if (this.ScreenDataModel.AngleRange.Stop < AngleRangeBoundaryTwo.Maximum * 100)
                {
                    this.ScreenDataModel.AngleRange.Stop += 10;
                }
                else
                {
                    return;
                }
            }

            if (string.Equals(obj, "KeyDownTwo", StringComparison.OrdinalIgnoreCase))
            {
                if (this.ScreenDataModel.AngleRange.Stop > AngleRangeBoundaryTwoDynMinimum * 100)
                {
                    this.ScreenDataModel.AngleRange.Stop -= 10;
                }
                else
                {
                    return;
                }
            }

            if (string.Equals(obj, "IncreaseBoundaryTwo", StringComparison.OrdinalIgnoreCase))
            {
                if (this.ScreenDataModel.AngleRange.Stop < AngleRangeBoundaryTwo.Maximum * 100)
                {
                    this.ScreenDataModel.AngleRange.Stop += 100;
                }
                else
                {
                    return;
                }
            }

            if (string.Equals(obj, "DecreaseBoundaryTwo", StringComparison.OrdinalIgnoreCase))
            {
                if (this.ScreenDataModel.AngleRange.Stop > AngleRangeBoundaryTwoDynMinimum * 100)
                {
                    this.ScreenDataModel.AngleRange.Stop -= 100;
                }
                else
                {
                    return;
                }
            }

            // Handle the ctrl + left click computation from the NumericBoundary
            if (!string.Equals(obj, "ComputeBoundaries", StringComparison.OrdinalIgnoreCase))
            {
                if (string.Equals(boundary, "first", StringComparison.OrdinalIgnoreCase))
                {
                    this.FirstScanRangeValue = Math.Round(this.ScreenDataModel.AngleRange.Start / 100.0, 1).ToString();
                }

                if (string.Equals(boundary, "last", StringComparison.OrdinalIgnoreCase))
                {
                    this.LastScanRangeValue = Math.Round(this.ScreenDataModel.AngleRange.Stop / 100.0, 1).ToString();

                }
            }

            // The start and stop must stay at least 1 degree apart. For example, a start of -13760
            // gives a stop minimum of -136.6, and a stop of 13760 gives a start maximum of 136.6.
            this.AngleRangeBoundaryTwoDynMinimum = Math.Round((this.ScreenDataModel.AngleRange.Start + 100.0) / 100, 1);
            this.AngleRangeBoundaryOneDynMaximum = Math.Round((this.ScreenDataModel.AngleRange.Stop - 100.0) / 100, 1);
        }

        public void FirstScanningAngleRange(string obj)
        {
            this.ScanningAngleRange(obj, "first");
        }

        public void LastScanningAngleRange(string obj)
        {
            ScanningAngleRange(obj, "last");
        }

        public void ContaminationRange(string obj, string boundary = "")
        {
            if (string.IsNullOrEmpty(obj))
            {
                return;
            }

            if (string.Equals(obj, "KeyUpOne", StringComparison.OrdinalIgnoreCase))
            {
                // Warning is stepped by 1 for the Key commands and by 10 for Increase and
                // Decrease. A step that would leave the current limits is ignored.
                if (this.ScreenDataModel.ContaminationThreshold.Warning + 1 <= this.ContaminationWarning.Maximum)
                {
                    this.ScreenDataModel.ContaminationThreshold.Warning += 1;
                }
                else
                {
                    return;
                }
            }

            if (string.Equals(obj, "KeyDownOne", StringComparison.OrdinalIgnoreCase))
            {
                if (this.ScreenDataModel.ContaminationThreshold.Warning - 1 >= this.ContaminationWarning.Minimum)
                {
                    this.ScreenDataModel.ContaminationThreshold.Warning -= 1;
                }
                else
                {
                    return;
                }
            }


            if (string.Equals(obj, "KeyUpTwo", StringComparison.OrdinalIgnoreCase))
            {
                if (this.ScreenDataModel.ContaminationThreshold.Error + 1 <= this.ContaminationError.Maximum)
                {
                    this.ScreenDataModel.ContaminationThreshold.Error += 1;
                }
                else
                {
                    return;
                }
            }

            if (string.Equals(obj, "KeyDownTwo", StringComparison.OrdinalIgnoreCase))
            {
                if (this.ScreenDataModel.ContaminationThreshold.Error - 1 >= this.ContaminationError.Minimum)
                {
                    this.ScreenDataModel.ContaminationThreshold.Error -= 1;
                }
                else
                {
                    return;
                }
            }


            if (string.Equals(obj, "IncreaseWarningBoundary", StringComparison.OrdinalIgnoreCase))
            {
                if (this.ScreenDataModel.ContaminationThreshold.Warning + 10 <= this.ContaminationWarning.Maximum)
                {
                    this.ScreenDataModel.ContaminationThreshold.Warning += 10;
                }
                else
                {
                    return;
                }
            }

            if (string.Equals(obj, "DecreaseWarningBoundary", StringComparison.OrdinalIgnoreCase))
            {
                if (this.ScreenDataModel.ContaminationThreshold.Warning - 10 >= this.ContaminationWarning.Minimum)
                {
                    this.ScreenDataModel.ContaminationThreshold.Warning -= 10;
                }
                else
                {
                    return;
                }
            }


            if (string.Equals(obj, "IncreaseErrorBoundary", StringComparison.OrdinalIgnoreCase))
            {
                if (this.ScreenDataModel.ContaminationThreshold.Error + 10 <= this.ContaminationError.Maximum)
                {
                    this.ScreenDataModel.ContaminationThreshold.Error += 10;
                }
                else
                {
                    return;
                }
            }

            if (string.Equals(obj, "DecreaseErrorBoundary", StringComparison.OrdinalIgnoreCase))
            {
                // A step of 10 down is allowed if it stays within the Error minimum. When Error
                // sits at the maximum, whose minimum has collapsed to the maximum, the step is
                // also allowed if the result stays above Warning: 100 goes to 90 when Warning is
                // below 90.
                if ((this.ScreenDataModel.ContaminationThreshold.Error - 10 >= this.ContaminationError.Minimum) || this.ScreenDataModel.ContaminationThreshold.Error == this.ContaminationError.Maximum && (this.ScreenDataModel.ContaminationThreshold.Error - 10) > this.ScreenDataModel.ContaminationThreshold.Warning)
                {
                    this.ScreenDataModel.ContaminationThreshold.Error -= 10;
                }
                else
                {
                    return;
                }

            }

            // Handle the ctrl + left click computation from the NumericBoundary
            if (!string.Equals(obj, "ComputeBoundaries", StringComparison.OrdinalIgnoreCase))
            {
                if (string.Equals(boundary, "first", StringComparison.OrdinalIgnoreCase))
                {
                    // The boundary names are compared without regard to case, so "first", "last"
                    // and "Last" all match the arguments passed in.
                    this.ContaminationThresholdWarningValue = this.ScreenDataModel.ContaminationThreshold.Warning;
                }

                if (string.Equals(boundary, "Last", StringComparison.OrdinalIgnoreCase))
                {
                    this.ContaminationThresholdErrorValue = this.ScreenDataModel.ContaminationThreshold.Error;

                }
            }

            this.ContaminationError.Minimum = this.ScreenDataModel.ContaminationThreshold.Warning + 1;
            // If Error is at its maximum, both limits collapse onto the maximum, so Warning may
            // equal Error only at 100. This matches the second clause in CheckContaminationError.
            if (this.ContaminationError.Maximum == this.ScreenDataModel.ContaminationThreshold.Error)
            {
                this.ContaminationWarning.Maximum = this.ContaminationError.Maximum;
                this.ContaminationError.Minimum = this.ContaminationError.Maximum;
            }
            else
            {
                // Otherwise the strict order Warning < Error applies: with Warning 40 and Error
                // 60, Warning may go up to 59 and Error down to 41.
                this.ContaminationWarning.Maximum = this.ScreenDataModel.ContaminationThreshold.Error - 1;
                this.ContaminationError.Minimum = this.ScreenDataModel.ContaminationThreshold.Warning + 1;
            }
        }

        public void FirstContaminationRange(string obj)
        {
            this.ContaminationRange(obj, "first");
        }

        public void LastContaminationRange(string obj)
        {
            ContaminationRange(obj, "last");
        }

        public void DelayRange(string obj)
        {

            if (string.IsNullOrEmpty(obj))
            {
                return;
            }

            // Both dictionaries are keyed by command name, and each entry computes the candidate
            // value from the current property. On-delay keys are tried first, and a matched key
            // returns, so the off-delay table is consulted only for the remaining keys.
            if (onDelays.TryGetValue(obj, out var onDelayFunction))
            {
                // A uint wraps on decrease: 0 - 100 gives 4294967196. That fails the 10000 limit,
                // so the delay stays at 0.
                var onDelay = onDelayFunction();
                if (this.IsOnDelayValid(onDelay))
                {
                    ApplyOnDelay(obj, onDelay);
                }

                return;
            }

            if (offDelays.TryGetValue(obj, out var offDelayFunction))
            {
                // Off delays have the same wrap rule: a decrease from 0 fails validation and
                // leaves the value unchanged.
                var offDelay = offDelayFunction();
                if (this.IsOffDelayValid(offDelay))
                {
                    ApplyOffDelay(obj, offDelay);
                }
            }
        }

        /// <summary>
        /// Increase and Decrease for the same zone go to one property, whose setter runs the
        /// validation again.
        /// </summary>
        private void ApplyOnDelay(string key, uint value)
        {
            switch (key)
            {

                case "IncreaseNearOnDelay":
                case "DecreaseNearOnDelay":
                    this.NearOnDelay = value;
                    break;
                case "IncreaseMiddleOnDelay":
                case "DecreaseMiddleOnDelay":
                    this.MiddleOnDelay = value;
                    break;
                case "IncreaseFarOnDelay":
                case "DecreaseFarOnDelay":
                    this.FarOnDelay = value;
                    break;
            }
        }

        private void ApplyOffDelay(string key, uint value)
        {
            switch (key)
            {
                case "IncreaseNearOffDelay":
                case "DecreaseNearOffDelay":
                    this.NearOffDelay = value;
                    break;
                case "IncreaseMiddleOffDelay":
                case "DecreaseMiddleOffDelay":
                    this.MiddleOffDelay = value;
                    break;
                case "IncreaseFarOffDelay":
                case "DecreaseFarOffDelay":
                    this.FarOffDelay = value;
                    break;
            }
        }

        public void NumberSpotsDetectionRange(string obj)
        {
            if (string.IsNullOrEmpty(obj))
            {
                return;
            }

            // Each command changes a single zone, and only when the result stays within 1 to 255.
            // Near, Middle and Far map to NumSpotsNear, NumSpotsWarningOne and NumSpotsWarningTwo.
            if (obj == "IncreaseNearNumberSpotsDetection" && IsWarningSpotValid(NumSpotsNear + 1))
            {
                NumSpotsNear++;
            }

            if (obj == "DecreaseNearNumberSpotsDetection" && IsWarningSpotValid(NumSpotsNear - 1))
            {
                NumSpotsNear--;
            }

            if (obj == "IncreaseMiddleNumberSpotsDetection" && IsWarningSpotValid(NumSpotsWarningOne + 1))
            {
                NumSpotsWarningOne++;
            }

            if (obj == "DecreaseMiddleNumberSpotsDetection" && IsWarningSpotValid(NumSpotsWarningOne - 1))
            {
                NumSpotsWarningOne--;
            }

            if (obj == "IncreaseFarNumberSpotsDetection" && IsWarningSpotValid(NumSpotsWarningTwo + 1))
            {
                NumSpotsWarningTwo++;
            }

            if (obj == "DecreaseFarNumberSpotsDetection" && IsWarningSpotValid(NumSpotsWarningTwo - 1))
            {
                NumSpotsWarningTwo--;
            }


        }

        private void checkConfigChangedData()
        {
            this.checkConfigChangedData(true);
        }

        private void checkConfigChangedData(bool enableButton)
        {
            // Nothing is sent while a data set is being loaded. With a valid value, this publishes
            // an Undo-capable change together with clones of both screen models. With an invalid
            // value, it only disables Apply.
            if (!this.LoadingData)
            {
                if (enableButton)
                {
                    this._eventAggregator.GetEvent<SettingsEvent>().Publish(
                        new SettingsMenuFeedback() { CanDisplayUndo = true, CanDisplayRedo = false });
                    
                    // OutputSettingsDataModel is set only by OutputSettingsModifiedEvent, so that
                    // event must have arrived before the first valid user edit. Both models are
                    // cloned so that later edits do not change the snapshot that was published.
                    this._eventAggregator.GetEvent<DeviceSettingsModifiedEvent>().Publish(new GlobalAnticollisionValues()
                    { DeviceConfigurationScreenValues = this.ScreenDataModel.Clone(), OutputSettingsScreenValues = OutputSettingsDataModel.Clone() });
                }
                else
                {
                    // Only ever called with false here. A valid change does not set ApplyIsEnabled
                    // directly, because ToggleApplyButtonEvent controls that.
                    this.ApplyIsEnabled = enableButton;
                }

            }
        }

        private void AddErrorInErrorDictionary(string key)
        {
            // The same field may fail several times in a row, so a key is only added once.
            if (!_errorDictionary.ContainsKey(key))
            {
                _errorDictionary.Add(key, true);
            }
        }

        #region Helpers for validity checks

        /// <summary>
        /// Delays are valid from 0 to 10000, changed in steps of _delayStep (100). A uint can never
        /// be below 0, so only the upper limit can fail.
        /// </summary>
        private bool IsOnDelayValid(uint delay)
        {
            return delay >= 0 && delay <= 10000;
        }

        private bool IsOffDelayValid (uint delay)
        {
            return delay >= 0 && delay <= 10000;
        }

        /// <summary>
        /// Spot counts are valid from 1 to 255. A decrease from 0 wraps to uint.MaxValue and fails,
        /// and a decrease from 1 gives 0 and fails.
        /// </summary>
        private bool IsWarningSpotValid(uint delay)
        {
            return delay >= 1 && delay <= 255;
        }
        #endregion

        #endregion
    }
}
