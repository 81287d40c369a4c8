using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using AntiCollision.Enum;
using AnticollisionDataModel;
using AnticollisionDataVisualization.Data;
using GallaVik.Configuration;
using GallaVik.Enum;
using GallaVik.Settings;
using Com.AgvSensorWrapper.Structs;
using CustomInteractiveMessageBoxPopup.ViewModels;
using LanguageSupport.Properties;
using WEnumerations;

namespace AnticollisionDataVisualization.ViewModels
{
    /// <summary>
    /// The Anticollision setting view model.
    /// </summary>
    public class AnticollisionOutputsettingViewModel : BindableBase
    {
        #region PRIVATE VARIABLES

        /// <summary>
        /// The configuration system helper.
        /// </summary>
        private ConfigurationHelper _configHelper;

        /// <summary>
        /// The event aggregator.
        /// </summary>
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// The region manager.
        /// </summary>
        private IRegionManager _regionManager;

        /// <summary>
        /// Output Setting screen to generate Json for All data.
        /// </summary>
        private OutputSettingsScreenValues ScreenDataModel;

        /// <summary>
        /// Device configuration settings tp generete Json from values
        /// </summary>
        private DeviceConfigurationScreenValues DeviceConfigDataModel;

        /// <summary>
        /// if data for screen is loding 
        /// </summary>
        private bool _isApplyingSettings;

        /// <summary>
        /// Field to enable reset button.
        /// </summary>
        private bool _resetIsEnabled;

        /// <summary>
        /// Field to set function for Output1.
        /// </summary>
        private ComboPresenter<int> _selectedOutputFunctionOne;

        /// <summary>
        /// Field to set function for Output2.
        /// </summary>
        private ComboPresenter<int> _selectedOutputFunctionTwo;

        /// <summary>
        /// Field to set function for Output3.
        /// </summary>
        private ComboPresenter<int> _selectedOutputFunctionThree;

        /// <summary>
        /// Field to set function for Output4.
        /// </summary>
        private ComboPresenter<int> _selectedOutputFunctionFour;

        /// <summary>
        /// Field to set function for Active Level
        /// </summary>
        private ComboPresenter<int> _selectedOutputFunctionOneTwo;

        /// <summary>
        /// Field to set function for Active Level
        /// </summary>
        private ComboPresenter<int> _selectedOutputFunctionTwoTwo;

        /// <summary>
        /// Field to set function for Active Level
        /// </summary>
        private ComboPresenter<int> _selectedOutputFunctionThreeTwo;

        /// <summary>
        /// Field to set function for Active Level
        /// </summary>
        private ComboPresenter<int> _selectedOutputFunctionFourTwo;

        /// <summary>
        /// Field to set function for Error Level
        /// </summary>
        private ComboPresenter<int> _selectedOutputFunctionError;

        /// <summary>
        /// Field to enable Apply button.
        /// </summary>
        private bool _applyIsEnabled;

        /// <summary>
        /// Field to control the display of the logo LED.
        /// </summary>
        private Visibility _logoLedVisibility;

        /// <summary>
        /// Field to control the display of the button to exit from fullScreen.
        /// </summary>
        private Visibility _exitFullScreenVisibility;
        /// <summary>
        /// To check if data is loaded or not
        /// </summary>
        private bool LoadingData = true;

        /// <summary>
        /// Dictionary of error
        /// </summary>
        private Dictionary<string, bool> _errorDictionary = new Dictionary<string, bool>();

        /// <summary>
        /// private field to store the list of ComboPresenter for the outputFunction
        /// </summary>
        private List<ComboPresenter<int>> _outputFunctionItems = InitializeFunctionNameList();
        /// <summary>
        /// private field to store the list of ComboPresenter for the outputActiveLevel
        /// </summary>
        private List<ComboPresenter<int>> _outputFunctionItemsActiveLevel = InitializeFunctionLevelList();

        /// <summary>
        /// private field to store the state of the window contamination LED
        /// </summary>
        private bool _windowContaminationLedEnabled;
        /// <summary>
        /// private field to store the state of the status LED
        /// </summary>
        private bool _statusLedEnabled;
        /// <summary>
        /// private field to store the state of the logo LED
        /// </summary>
        private bool _logoLedEnabled;
        #endregion

        #region PUBLIC PROPERTIES

        /// <summary>
        /// Set Reset button state condition property.
        /// </summary>
        public bool ResetIsEnabled
        {
            get { return _resetIsEnabled; }
            set { SetProperty(ref _resetIsEnabled, value); }
        }

        /// <summary>
        /// Set Selected output Function<see cref="ComboPresenter"/> for all output.
        /// </summary>
        public ComboPresenter<int> SelectedOutputFunctionOne
        {
            get { return _selectedOutputFunctionOne; }

            set
            {
                SetProperty(ref _selectedOutputFunctionOne, value);
                // The key is cast straight to FunctionEnum, so it must be one of the FunctionEnum
                // values listed in InitializeFunctionNameList. A null value throws after the field
                // is already stored.
                ScreenDataModel.OutputFunction.Output1 = (FunctionEnum)value.PresenterKey;
                checkConfigChangedData();
            }
        }
        /// <summary>
        /// Set Selected output Function<see cref="ComboPresenter"/> for all output.
        /// </summary>
        public ComboPresenter<int> SelectedOutputFunctionTwo
        {
            get { return _selectedOutputFunctionTwo; }

            set
            {
                SetProperty(ref _selectedOutputFunctionTwo, value);
                ScreenDataModel.OutputFunction.Output2 = (FunctionEnum)value.PresenterKey;
                checkConfigChangedData();
            }
        }
        /// <summary>
        /// Set Selected output Function<see cref="ComboPresenter"/> for all output.
        /// </summary>
        public ComboPresenter<int> SelectedOutputFunctionThree
        {
            get { return _selectedOutputFunctionThree; }

            set
            {
                SetProperty(ref _selectedOutputFunctionThree, value);
                ScreenDataModel.OutputFunction.Output3 = (FunctionEnum)value.PresenterKey;
                checkConfigChangedData();
            }
        }
        /// <summary>
        /// Set Selected output Function<see cref="ComboPresenter"/> for all output.
        /// </summary>
        public ComboPresenter<int> SelectedOutputFunctionFour
        {
            get { return _selectedOutputFunctionFour; }

            set
            {
                SetProperty(ref _selectedOutputFunctionFour, value);
                ScreenDataModel.OutputFunction.Output4 = (FunctionEnum)value.PresenterKey;
                checkConfigChangedData();
            }
        }
        /// <summary>
        /// Set Selected output Function<see cref="ComboPresenter"/> for all output.
        /// </summary>
        public ComboPresenter<int> SelectedOutputFunctionOneTwo
        {
            get { return _selectedOutputFunctionOneTwo; }

            set
            {
                SetProperty(ref _selectedOutputFunctionOneTwo, value);
                // The active-level selectors map one-to-one onto Level1 to Level4. The "Two"
                // suffix in the property name marks the level of the matching output, not a second
                // function.
                ScreenDataModel.OutputActiveLevel.Level1 = (ActiveLevelEnum)value.PresenterKey;
                checkConfigChangedData();
            }
        }
        /// <summary>
        /// Set Selected output Function<see cref="ComboPresenter"/> for all output.
        /// </summary>
        public ComboPresenter<int> SelectedOutputFunctionTwoTwo
        {
            get { return _selectedOutputFunctionTwoTwo; }

            set
            {
                SetProperty(ref _selectedOutputFunctionTwoTwo, value);
                ScreenDataModel.OutputActiveLevel.Level2 = (ActiveLevelEnum)value.PresenterKey;
                checkConfigChangedData();
            }
        }
        /// <summary>
        /// Set Selected output Function<see cref="ComboPresenter"/> for all output.
        /// </summary>
        public ComboPresenter<int> SelectedOutputFunctionThreeTwo
        {
            get { return _selectedOutputFunctionThreeTwo; }

            set
            {
                SetProperty(ref _selectedOutputFunctionThreeTwo, value);
                ScreenDataModel.OutputActiveLevel.Level3 = (ActiveLevelEnum)value.PresenterKey;
                checkConfigChangedData();
            }
        }
        /// <summary>
        /// Set Selected output Function<see cref="ComboPresenter"/> for all output.
        /// </summary>
        public ComboPresenter<int> SelectedOutputFunctionFourTwo
        {
            get { return _selectedOutputFunctionFourTwo; }

            set
            {
                SetProperty(ref _selectedOutputFunctionFourTwo, value);
                ScreenDataModel.OutputActiveLevel.Level4 = (ActiveLevelEnum)value.PresenterKey;
                checkConfigChangedData();
            }
        }
        /// <summary>
        /// Set Selected output Function<see cref="ComboPresenter"/> for all output.
        /// </summary>
        public ComboPresenter<int> SelectedOutputFunctionError
        {
            get { return _selectedOutputFunctionError; }

            set
            {
                SetProperty(ref _selectedOutputFunctionError, value);
                // The error level shares ActiveLevelEnum and the same Low/High list as the
                // per-output levels.
                ScreenDataModel.OutputActiveLevel.ErrorLevel = (ActiveLevelEnum)value.PresenterKey;
                checkConfigChangedData();
            }
        }

        /// <summary>
        /// Set Apply button state condition property.
        /// </summary>
        public bool ApplyIsEnabled
        {
            get { return _applyIsEnabled; }
            set { SetProperty(ref _applyIsEnabled, value); }
        }

        public Visibility LogoLedVisibility
        {
            get { return _logoLedVisibility; }
            set { SetProperty(ref _logoLedVisibility, value); }
        }

        public Visibility ExitFullScreenVisibility
        {
            get { return _exitFullScreenVisibility; }
            set { SetProperty(ref _exitFullScreenVisibility, value); }
        }

        public DelegateCommand ApplyCommand { get; set; }

        public DelegateCommand ResetCommand { get; set; }

        public DelegateCommand ExitFullScreenCommand { get; set; }

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// The AnticollisionSetting view model constructor.
        /// </summary>
        public AnticollisionOutputsettingViewModel()
        {
        }


        public AnticollisionOutputsettingViewModel(IEventAggregator eventAggregator,
                                                   IRegionManager regionManager, ConfigurationHelper pConfigHelper)
        {
            _configHelper = pConfigHelper;
            _eventAggregator = eventAggregator;
            _regionManager = regionManager;
            ExitFullScreenVisibility = Visibility.Collapsed;
            ScreenDataModel = new OutputSettingsScreenValues();

            // Device data arriving through this event is shown with LoadingData set, so it does
            // not count as a user change.
            _eventAggregator.GetEvent<AnticollisionsystemEvents.DeviceSettingsCollectedEvent>()
                .Subscribe((actualSensorData) =>
                {
                    DisplayData(actualSensorData.OutputSettingsScreenValues);
                });

            // Apply is toggled both by events aimed at this screen and by those with NotSet, which
            // act on every screen.
            _eventAggregator.GetEvent<AnticollisionsystemEvents.ToggleApplyButtonEvent>()
                .Subscribe(ToggleApplyButton);

            _eventAggregator.GetEvent<AnticollisionsystemEvents.ToggleResetButtonEvent>()
                .Subscribe((x) =>
                {
                    ResetIsEnabled = x;
                });

            ApplyCommand = new DelegateCommand(ApplySettings);
            ResetCommand = new DelegateCommand(PartialResetSettings);
            ExitFullScreenCommand = new DelegateCommand(ExitFullScreen);

            _eventAggregator.GetEvent<AnticollisionsystemEvents.DeviceSettingsModifiedEvent>()
                .Subscribe(FetchDeviceSettingsValuesInModel);

            _eventAggregator.GetEvent<PelroVo.FullScreenEvent>()
                .Subscribe((isFullScreen) =>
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

            // The global apply request is filtered so that only the output-settings mode sends
            // this screen's values.
            _eventAggregator.GetEvent<PelroVo.ApplySettingsEvent>().Subscribe((screenMode) =>
            {
                if (screenMode == AntiCollisionScreenMode.OutputSettings)
                {
                    ApplySettings();
                }
            });

            // The logo LED control starts hidden. Nothing here makes it visible; that must be done
            // through the public setter.
            LogoLedVisibility = System.Windows.Visibility.Hidden;
        }
        private void FetchDeviceSettingsValuesInModel(GlobalAnticollisionValues values)
        {
            DeviceConfigDataModel = values.DeviceConfigurationScreenValues;
        }
        private void ToggleApplyButton((bool isVisible, AntiCollisionScreenMode screenMode) tupleParameter)
        {
            // Messages for other screen modes are ignored so they cannot change this screen's
            // Apply button.
            if (tupleParameter.screenMode == AntiCollisionScreenMode.OutputSettings || tupleParameter.screenMode == AntiCollisionScreenMode.NotSet)
            {
                ApplyIsEnabled = tupleParameter.isVisible;
            }
        }
        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// this method is to display data from Backend To Front
        /// </summary>
        /// <param name="toSetup"></param>
        private void DisplayData(OutputSettingsScreenValues toSetup)
        {

            // While LoadingData is true, every setter below still writes into ScreenDataModel, but
            // checkConfigChangedData publishes nothing. Loading device values therefore never
            // raises the undo feedback or the modified event. It must be reset to false at the
            // end; otherwise later user edits would go unreported too.
            LoadingData = true;
            // Each selection is a new ComboPresenter carrying only PresenterKey, with no Display
            // text. The view must match items by key, not by reference, to show the entry from
            // OutputFunctionItems.
            SelectedOutputFunctionOne = new ComboPresenter<int>() { PresenterKey = (int)toSetup.OutputFunction.Output1 };
            SelectedOutputFunctionTwo = new ComboPresenter<int>() { PresenterKey = (int)toSetup.OutputFunction.Output2 };
            SelectedOutputFunctionThree = new ComboPresenter<int>() { PresenterKey = (int)toSetup.OutputFunction.Output3 };
            SelectedOutputFunctionFour = new ComboPresenter<int>() { PresenterKey = (int)toSetup.OutputFunction.Output4 };
            SelectedOutputFunctionOneTwo = new ComboPresenter<int>() { PresenterKey = (int)toSetup.OutputActiveLevel.Level1 };
            SelectedOutputFunctionTwoTwo = new ComboPresenter<int>() { PresenterKey = (int)toSetup.OutputActiveLevel.Level2 };
            SelectedOutputFunctionThreeTwo = new ComboPresenter<int>() { PresenterKey = (int)toSetup.OutputActiveLevel.Level3 };
            SelectedOutputFunctionFourTwo = new ComboPresenter<int>() { PresenterKey = (int)toSetup.OutputActiveLevel.Level4 };
            SelectedOutputFunctionError = new ComboPresenter<int>() { PresenterKey = (int)toSetup.OutputActiveLevel.ErrorLevel };
            // The LED setters dereference ScreenDataModel.AgvSensorLeds outside their null check,
            // so toSetup and ScreenDataModel must both have AgvSensorLeds set before this point.
            StatusLedEnabled = toSetup.AgvSensorLeds.StatusLed;
            WindowContaminationLedEnabled = toSetup.AgvSensorLeds.ContaminationLed;
            LogoLedEnabled = toSetup.AgvSensorLeds.LogoLed;
            LoadingData = false;
        }



        /// <summary>
        /// Safely gets a string property value using reflection
        /// </summary>
        /// <param name="source">The object to get property from</param>
        /// <param name="propertyName">The property name</param>
        /// <param name="defaultValue">Default value if property not found</param>
        /// <returns>Property value or default</returns>
        private string GetPropertyValueSafe(object source, string propertyName, string defaultValue = "")
        {
            try
            {
                if (source == null) return defaultValue;
                
                // GetProperty with one argument finds only public properties. Here a missing name,
                // a null source, or a getter that throws all yield defaultValue.
                var property = source.GetType().GetProperty(propertyName);
                if (property == null) return defaultValue;
                
                // A property whose value is null also yields defaultValue rather than an empty
                // string.
                return property.GetValue(source)?.ToString() ?? defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Safely gets a boolean property value using reflection
        /// </summary>
        /// <param name="source">The object to get property from</param>
        /// <param name="propertyName">The property name</param>
        /// <param name="defaultValue">Default value if property not found</param>
        /// <returns>Property value or default</returns>
        private bool GetBoolPropertyValueSafe(object source, string propertyName, bool defaultValue = false)
        {
            try
            {
                string propertyValue = GetPropertyValueSafe(source, propertyName, "");
                // Convert.ToBoolean accepts only "True" or "False" in any letter case. Any other
                // text throws and is caught, so it returns defaultValue.
                return string.IsNullOrEmpty(propertyValue) ? defaultValue : Convert.ToBoolean(propertyValue);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Safely sets a property value using reflection
        /// </summary>
        /// <param name="target">The object to set property on</param>
        /// <param name="propertyName">The property name</param>
        /// <param name="value">The value to set</param>
        private void SetPropertyValueSafe(object target, string propertyName, object value)
        {
            try
            {
                if (target == null) return;
                
                var property = target.GetType().GetProperty(propertyName);
                // Read-only or absent properties are skipped silently, and so are failed sets such
                // as a type mismatch.
                if (property == null || !property.CanWrite) return;
                
                property.SetValue(target, value);
            }
            catch (Exception)
            {
                // Ignore property set errors
            }
        }
        /// <summary>
        /// Contamination LED
        /// </summary>
        public bool WindowContaminationLedEnabled
        {
            get => _windowContaminationLedEnabled;
            set
            {
                // The field and the reflection write only run when the value actually changes. The
                // direct assignment and change check below run on every set, including a set to
                // the same value.
                if (SetProperty(ref _windowContaminationLedEnabled, value))
                {
                    if (ScreenDataModel?.AgvSensorLeds != null)
                    {
                        // Use reflection for safe property access
                        SetPropertyValueSafe(ScreenDataModel.AgvSensorLeds, "ContaminationLed", value);
                    }
                }
                // This direct write throws if AgvSensorLeds is null, even though the guarded block
                // above tolerates null.
                ScreenDataModel.AgvSensorLeds.ContaminationLed = value;
                checkConfigChangedData();
            }
        }
        /// <summary>
        /// Status LED
        /// </summary>
        public bool StatusLedEnabled
        {
            get => _statusLedEnabled;
            set
            {
                if (SetProperty(ref _statusLedEnabled, value))
                {
                    if (ScreenDataModel?.AgvSensorLeds != null)
                    {
                        // Use reflection for safe property access
                        SetPropertyValueSafe(ScreenDataModel.AgvSensorLeds, "StatusLed", value);
                    }
                }
                // This runs on every set, not only on change, so assigning the current value still
                // publishes the modified event once loading is over.
                ScreenDataModel.AgvSensorLeds.StatusLed = value;
                checkConfigChangedData();
            }
        }
        /// <summary>
        /// LOGO LED
        /// </summary>
        public bool LogoLedEnabled
        {
            get => _logoLedEnabled;
            set
            {
                if (SetProperty(ref _logoLedEnabled, value))
                {
                    if (ScreenDataModel?.AgvSensorLeds != null)
                    {
                        // Use reflection for safe property access
                        SetPropertyValueSafe(ScreenDataModel.AgvSensorLeds, "LogoLed", value);
                    }
                }
                // This has the same ordering as the other LED setters: the model is updated before
                // checkConfigChangedData, so the published clone carries the new logo LED state.
                ScreenDataModel.AgvSensorLeds.LogoLed = value;
                checkConfigChangedData();
            }
        }


        /// <summary>
        /// analyze to see if anything has changed within the settings
        /// </summary>
        private void checkConfigChangedData()
        {
            checkConfigChangedData(true);
        }

        /// <summary>
        /// analyze to see if anything has changed within each devices of settings
        /// </summary>
        /// <param name="enableButton"> Boolean to enable or disable button</param>
        private void checkConfigChangedData(bool enableButton)
        {
            // Outside loading, every setter call publishes two events: undo-available feedback and
            // a clone of both screen models. Cloning means subscribers do not share the live
            // objects.
            if (LoadingData == false)
            {
                _eventAggregator.GetEvent<PelroVo.SettingsEvent>().Publish(new SettingsMenuFeedback
                {
                    CanDisplayUndo = true,
                    CanDisplayRedo = false
                });
                _eventAggregator.GetEvent<AnticollisionsystemEvents.OutputSettingsModifiedEvent>().Publish(new GlobalAnticollisionValues()
                {
                    OutputSettingsScreenValues = ScreenDataModel.Clone(),
                    DeviceConfigurationScreenValues = DeviceConfigDataModel.Clone()
                });
            }
        }

        /// <summary>
        /// Method to add error in the error dictionary
        /// </summary>
        /// <param name="key">key value for add in dictionary</param>
        private void AddErrorInErrorDictionary(string key)
        {
            if (!_errorDictionary.ContainsKey(key))
            {
                _errorDictionary.Add(key, true);
            }
        }

        /// <summary>
        /// this methiod is to apply settings configuration
        /// </summary>
        public void ApplySettings()
        {
            // ScreenDataModel is published directly rather than as a clone, so subscribers receive
            // the live object that later edits keep changing.
            _eventAggregator.GetEvent<AnticollisionsystemEvents.ApplyDeviceOutputSettingsEvent>().Publish(ScreenDataModel);
        }

        /// <summary>
        /// this methiod is to partial reset settings configuration
        /// </summary>
        public void PartialResetSettings()
        {
            // The reset only asks the device side to reset output settings. The screen is
            // refreshed when new data arrives, not here.
            var result = MessageWindowViewModel.MsgShow(Resources.ANTICOLLISION_RESET_OUTPUTS_CONFIRM, MessagePopupButtonTypes.YN_Buttons, MessagePopupTypes.Information);
            if (result == MessagePopupResultTypes.Yes)
            {
                
                _eventAggregator.GetEvent<AnticollisionsystemEvents.ResetAntiCollisionDeviceEvent>().Publish(AntiCollisionScreenMode.OutputSettings);
                    

            }
        }

        private void ExitFullScreen()
        {
            ExitFullScreenVisibility = Visibility.Collapsed;
            // Publishing false also reaches this class's own FullScreenEvent handler, which sets
            // the visibility collapsed again.
            _eventAggregator.GetEvent<PelroVo.FullScreenEvent>().Publish(false);
        }
        /// <summary>
        /// this methiod is to reset settings configuration
        /// </summary>
        public void ResetSettings()
        {
            // The defaults go through DisplayData, so they fill the screen without publishing a
            // modification and without enabling undo.
            var defaultValues = new OutputSettingsScreenValues();
            defaultValues.Default();
            DisplayData(defaultValues);

        }


        private static List<ComboPresenter<int>> InitializeFunctionNameList()
        {
            return new List<ComboPresenter<int>>()
            {
                new ComboPresenter<int>{PresenterKey = (int)FunctionEnum.NotUsed, Display = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_NOT_USED},
                new ComboPresenter<int>{PresenterKey = (int)FunctionEnum.ProtectionFieldNearViolation, Display = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_NEAR_FIELD},
                new ComboPresenter<int>{PresenterKey = (int)FunctionEnum.ProtectionFieldMiddleViolation, Display = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_MIDDLE_FIELD},
                new ComboPresenter<int>{PresenterKey = (int)FunctionEnum.ProtectionFieldFarViolation, Display = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_FAR_FIELD},
                new ComboPresenter<int>{PresenterKey = (int)FunctionEnum.WindowContaminationWarning, Display = Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_WINDOW_CONTAMINATION_WARNING},
            };
        }
        private static List<ComboPresenter<int>> InitializeFunctionLevelList()
        {
            return new List<ComboPresenter<int>>()
            {
                new ComboPresenter<int>{PresenterKey = (int)ActiveLevelEnum.Low, Display = Resources.GENERAL_LOW},
                new ComboPresenter<int>{PresenterKey = (int)ActiveLevelEnum.High, Display = Resources.GENERAL_HIGH},
            };
        }
        /// <summary>
        /// public property to get and set the list of ComboPresenter for the outputFunction
        /// </summary>
        public List<ComboPresenter<int>> OutputFunctionItems
        {
            get => _outputFunctionItems;
            set => SetProperty(ref _outputFunctionItems, value);
        }
        /// <summary>
        /// public property to get and set the list of ComboPresenter for the outputActiveLevel
        /// </summary>
        public List<ComboPresenter<int>> OutputFunctionItemsActiveLevel
        {
            get => _outputFunctionItemsActiveLevel;
            set => SetProperty(ref _outputFunctionItemsActiveLevel, value);
        }
        #endregion

    }
}
