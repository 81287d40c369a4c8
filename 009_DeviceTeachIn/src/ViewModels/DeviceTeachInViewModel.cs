/*
 * Backs the settings dialog shown before a teach-in. It keeps the field reduction between 0 and a
 * maximum that depends on the unit, and lets command buttons step it up or down. It reads the
 * sensor's version, zone 1 mode and object size to show the object size and the length of the
 * protected area. Start closes the dialog and publishes a StartRequested status with zone, field
 * set, unit and reduction, leaving the learning to whoever handles that event; Cancel and Close
 * only close. The unit is fixed at construction and decides the limits, the step, the unit texts
 * and the lookup table.
 */
using Com.AgvSensorWrapper.Sensor;
using Com.AgvSensorWrapper.Structs;
using DialogWindow.Dialogs.DialogService;
using LanguageSupport.Properties;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using GallaVik.GlobalVariables;
using GallaVik.Enum;
using AnticollisionDataModel.TeachInModel;
using System.Windows.Media.Imaging;
using System.Windows;
using GallaVik.Singletons;
using WEnumerations;
using WUtils;
using PelroVo;
using Visibility = System.Windows.Visibility;

namespace DeviceTeachIn.ViewModels
{
    public class DeviceTeachInViewModel : DialogWindow.Dialogs.DialogService.DialogViewModelBase, INotifyPropertyChanged
    {
        private IRegionManager _regionManager;
        private IEventAggregator _eventAggregator;
        private WAgvSensor _sensorWrapper;
        private ZoneTypeEnum _currentZoneType;
        private int _currentFieldSet;
        /// <summary>
        /// Maps the object-size text from GetObjectSizePresentationString to a protected area
        /// length. Its keys are in the current unit, so the map and that method must use the same
        /// unit.
        /// </summary>
        private Dictionary<string, double> areaProtectionMap;
        /// <summary>
        /// Prototype number reported by the sensor; above 27, whether the area is shown depends on
        /// the zone and on zone 1 mode.
        /// </summary>
        private int _prototypeVersion;
        /// <summary>
        /// 500 mm divided by 25.4 gives 19.685 in, so both limits describe the same distance.
        /// </summary>
        private readonly double _maxInchReduction = 19.685;
        private readonly double _maxMmReduction = 500;

        public DelegateCommand<object> CancelCommand { get; set; }
        public DelegateCommand<object> CloseCommand { get; set; }
        public DelegateCommand<object> StartCommand { get; set; }
        public DelegateCommand<string> FieldReductionRangeCommand { get; set; }

        /// <summary>
        /// A public field, not a property, so changing it raises no change notification; the
        /// limits, texts and map are computed from it only during construction.
        /// </summary>
        public MeasurmentUnit CurrentMeasurmentUnit;

        private double _width;
        private double _height;
        private BitmapImage _teachInImage;
        private string _minFieldReduction;
        private string _maxFieldReductionText;
        private double _maxFieldReductionValue;
        private double _fieldReductionValue;
        private string _configurableAreaText;
        private Visibility _configuraneAreaVisibility;
        private string _objectSizeText;



        public DeviceTeachInViewModel()
        {

        }

        public DeviceTeachInViewModel(IRegionManager regionManager, IEventAggregator eventAggregator, ZoneTypeEnum currentZoneType,
            int currentFieldSet, MeasurmentUnit unit = MeasurmentUnit.METRIC, double fieldReductionValue = 0)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
            // The unit must be set before InitConfigurableAreaDictionary and InitUI, which both
            // branch on it. The map must exist before InitUI looks up the area.
            CurrentMeasurmentUnit = unit;
            FieldReductionValue = fieldReductionValue;
            _currentZoneType = currentZoneType;
            _currentFieldSet = currentFieldSet;
            Width = System.Windows.Application.Current.MainWindow.ActualWidth;
            Height = System.Windows.Application.Current.MainWindow.ActualHeight;
            _sensorWrapper = AnticollisionSingleton.Instance.Sensor;
            InitConfigurableAreaDictionary();
            InitUI();
            CancelCommand = new DelegateCommand<object>(Cancel);
            CloseCommand = new DelegateCommand<object>(Close);
            StartCommand = new DelegateCommand<object>(Start);
            FieldReductionRangeCommand = new DelegateCommand<string>(FieldReductionRange);
        }

        private void InitUI()
        {
            // The picture follows the theme: the light image for the light theme, the default one
            // for any other theme.
            if (ImperialGlobalVar.CurrentTheme == ThemesEnum.LIGHT)
            {
                TeachInImage = new BitmapImage(new Uri("pack://application:,,,/Images/teach_in_image_light.png"));
            }
            else
            {
                TeachInImage = new BitmapImage(new Uri("pack://application:,,,/Images/teach_in_image.png"));
            }

            var measurmentUnit = CurrentMeasurmentUnit == MeasurmentUnit.METRIC
                ? Resources.GENERAL_UNIT_MM
                : Resources.GENERAL_UNIT_INCH;
            MinFieldReduction = $"0 {measurmentUnit}" ;
            // Metric gives 0 mm to 500 mm, imperial 0 in to 19.685 in.
            MaxFieldReductionValue = CurrentMeasurmentUnit == MeasurmentUnit.METRIC ? _maxMmReduction : _maxInchReduction;
            MaxFieldReductionText = $"{_maxFieldReductionValue} {measurmentUnit}";

            _prototypeVersion = _sensorWrapper.GetVersion().Prototype;

            // With a prototype above 27, no area is shown when zone 1 is in presence sensing mode
            // or the zone being taught is ZONE2 or ZONE3; with older prototypes it is always
            // computed. ConfiguraneAreaVisibility starts as Visible, the enum's default, so only
            // the collapse branch changes it.
            if (_prototypeVersion > 27)
            {
                if (_sensorWrapper.GetZone1Mode() == ZoneModeEnum.PRESENCE_SENSING ||
                    _currentZoneType == ZoneTypeEnum.ZONE2 || 
                    _currentZoneType == ZoneTypeEnum.ZONE3)
                {
                    ConfiguraneAreaVisibility = Visibility.Collapsed;
                }
                else
                {
                    var objectSize = _sensorWrapper.GetObjectSize();
                    ObjectSizeText = GetObjectSizePresentationString(objectSize.Near);
                    // Example: OBJ_40_MM in metric gives "40mm", which maps to 3.5 and shows as
                    // "3.5" plus the metre unit; in imperial it gives "1.6in", which maps to 11.4
                    // with the feet unit.
                    ConfigurableAreaText = GetConfigAreaProtection(GetObjectSizePresentationString(objectSize.Near)).ToString();
                }

            }
            else
            {
                var objectSize = _sensorWrapper.GetObjectSize();
                ObjectSizeText = GetObjectSizePresentationString(objectSize.Near);
                ConfigurableAreaText = GetConfigAreaProtection(GetObjectSizePresentationString(objectSize.Near)).ToString();
            }

            // When the area was collapsed, ConfigurableAreaText is still null here, and the
            // concatenation yields the unit text alone.
            ConfigurableAreaText = ConfigurableAreaText + (CurrentMeasurmentUnit == MeasurmentUnit.METRIC ? Resources.GENERAL_UNIT_M : Resources.GENERAL_UNIT_FEET);
        }

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter passes null, which WPF treats as a change of all properties, so each
        /// assignment refreshes every binding.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region TeachInSettings

        public double Width
        {
            get => _width;
            set
            {
                if (_width != value)
                {
                    _width = value;
                    OnPropertyChanged(null);
                }

            }
        }

        public double Height
        {
            get => _height;
            set
            {
                if (_height != value)
                {
                    _height = value;
                    OnPropertyChanged(null);
                }

            }
        }

        public BitmapImage TeachInImage
        {
            get => _teachInImage;
            set
            {
                if (_teachInImage != value)
                {
                    _teachInImage = value;
                    OnPropertyChanged(null);
                }

            }
        }

        public string MinFieldReduction
        {
            get => _minFieldReduction;
            set
            {
                if (_minFieldReduction != value)
                {
                    _minFieldReduction = value;
                    OnPropertyChanged(null);
                }

            }
        }

        public string MaxFieldReductionText
        {
            get => _maxFieldReductionText;
            set
            {
                if (_maxFieldReductionText != value)
                {
                    _maxFieldReductionText = value;
                    OnPropertyChanged(null);
                }

            }
        }

        /// <summary>
        /// The text box reads this value once, when it loads, for its maximum validation rule.
        /// </summary>
        public double MaxFieldReductionValue
        {
            get => _maxFieldReductionValue;
            set
            {
                if (_maxFieldReductionValue != value)
                {
                    _maxFieldReductionValue = value;
                    OnPropertyChanged(null);
                }

            }
        }

        /// <summary>
        /// The text box binds this with UpdateSourceTrigger PropertyChanged, so it changes as the
        /// operator types; the step command writes it too.
        /// </summary>
        public double FieldReductionValue
        {
            get => _fieldReductionValue;
            set
            {
                if (_fieldReductionValue != value)
                {
                    _fieldReductionValue = value;
                    OnPropertyChanged(null);
                }

            }
        }

        public string ConfigurableAreaText
        {
            get => _configurableAreaText;
            set
            {
                if (_configurableAreaText != value)
                {
                    _configurableAreaText = value;
                    OnPropertyChanged(null);
                }

            }
        }

        public Visibility ConfiguraneAreaVisibility
        {
            get => _configuraneAreaVisibility;
            set
            {
                if (_configuraneAreaVisibility != value)
                {
                    _configuraneAreaVisibility = value;
                    OnPropertyChanged(null);
                }

            }
        }

        public string ObjectSizeText
        {
            get => _objectSizeText;
            set
            {
                if (_objectSizeText != value)
                {
                    _objectSizeText = value;
                    OnPropertyChanged(null);
                }

            }
        }

        #endregion

        /// <summary>
        /// The command parameter is expected to be the dialog window; anything else reaches
        /// CloseDialog as null.
        /// </summary>
        private void Close(object parameter)
        {
            CloseDialog(parameter as System.Windows.Window);
        }
        private void Cancel(object parameter)
        {
            Close(parameter);
        }
        /// <summary>
        /// Closes first, then publishes StartRequested with the current values. FieldReductionValue
        /// is sent in the chosen unit, not converted.
        /// </summary>
        private void Start(object parameter)
        {
            Close(parameter);
            _eventAggregator.GetEvent<TeachInStatusEvent>().Publish(new TeachInDto()
            {
                ZoneType = _currentZoneType,
                FieldSetIndex = _currentFieldSet,
                MeasurmentUnit = CurrentMeasurmentUnit,
                FieldReductionValue = FieldReductionValue,
                LearningStatus = FieldLearningStatusEnum.StartRequested
            });
        }

        /// <summary>
        /// Steps the reduction by 10 in metric or 1 in imperial and clamps it to the range 0 to
        /// MaxFieldReductionValue. Any non-empty parameter other than "Decrease" (case-insensitive)
        /// increases it. Examples: 495 mm + 10 becomes 500, 5 mm - 10 becomes 0, and 19 in + 1
        /// becomes 19.685.
        /// </summary>
        private void FieldReductionRange(string parameter)
        {
            if (string.IsNullOrEmpty(parameter)) return;

            var step = CurrentMeasurmentUnit == MeasurmentUnit.METRIC ? 10 : 1;
            if (string.Equals(parameter, "Decrease", StringComparison.OrdinalIgnoreCase))
            {
                if (FieldReductionValue - step < 0)
                {
                    FieldReductionValue = 0;
                }
                else
                {
                    FieldReductionValue -= step;
                }
            }
            else
            {
                if (FieldReductionValue + step > MaxFieldReductionValue)
                {
                    FieldReductionValue = MaxFieldReductionValue;
                }
                else
                {
                    FieldReductionValue += step;
                }
            }
        }

        /// <summary>
        /// Turns the sensor's object size into the text used both for display and as the key into
        /// areaProtectionMap, so these strings must match the map keys exactly. A size without a
        /// case returns the initial empty result, which has no entry in the map.
        /// </summary>
        private string GetObjectSizePresentationString(ObjSizeEnum objSizeEnum)
        {
            string result = "";
            switch (objSizeEnum)
            {
                case ObjSizeEnum.OBJ_20_MM:
                    result = CurrentMeasurmentUnit == MeasurmentUnit.METRIC ? "20mm" : "0.8in";
                    break;
                case ObjSizeEnum.OBJ_30_MM:
                    result = CurrentMeasurmentUnit == MeasurmentUnit.METRIC ? "30mm" : "1.2in";
                    break;
                case ObjSizeEnum.OBJ_40_MM:
                    result = CurrentMeasurmentUnit == MeasurmentUnit.METRIC ? "40mm" : "1.6in";
                    break;
                case ObjSizeEnum.OBJ_50_MM:
                    result = CurrentMeasurmentUnit == MeasurmentUnit.METRIC ? "50mm" : "2.0in";
                    break;
                case ObjSizeEnum.OBJ_60_MM:
                    result = CurrentMeasurmentUnit == MeasurmentUnit.METRIC ? "60mm" : "2.4in";
                    break;
                case ObjSizeEnum.OBJ_70_MM:
                    result = CurrentMeasurmentUnit == MeasurmentUnit.METRIC ? "70mm" : "2.8in";
                    break;
                case ObjSizeEnum.OBJ_150_MM:
                    result = CurrentMeasurmentUnit == MeasurmentUnit.METRIC ? "150mm" : "6.0in";
                    break;
                case ObjSizeEnum.OBJ_200_MM:
                    result = CurrentMeasurmentUnit == MeasurmentUnit.METRIC ? "200mm" : "7.9in";
                    break;
                case ObjSizeEnum.OBJ_500_MM:
                    result = CurrentMeasurmentUnit == MeasurmentUnit.METRIC ? "500mm" : "19.7in";
                    break;
            }
            return result;
        }

        /// <summary>
        /// The first empty map is always replaced by one of the two tables below.
        /// </summary>
        private void InitConfigurableAreaDictionary()
        {
            areaProtectionMap = new Dictionary<string, double>();
            if (CurrentMeasurmentUnit == MeasurmentUnit.METRIC)
            {
                areaProtectionMap = new Dictionary<string, double>()
                {
                    {"20mm", 2.5},
                    {"30mm", 2.5},
                    {"40mm", 3.5},
                    {"50mm", 4.0},
                    {"60mm", 5.0},
                    {"70mm", 5.5},
                    {"150mm", 5.5},
                    {"200mm", 5.5},
                    {"500mm", 5.5}
                };
            }
            else
            {
                areaProtectionMap = new Dictionary<string, double>()
                {
                    {"0.8in", 8.2},
                    {"1.2in", 8.2},
                    {"1.6in", 11.4},
                    {"2.0in", 13.0},
                    {"2.4in", 16.4},
                    {"2.8in", 18},
                    {"6.0in", 18},
                    {"7.9in", 18},
                    {"19.7in", 18}
                };
            }
        }

        /// <summary>
        /// Returns 0 for a null size and the mapped length for a known key. An unknown key throws
        /// ArgumentException, which propagates out of InitUI and the constructor.
        /// </summary>
        private double GetConfigAreaProtection(string objectSize)
        {
            // Check if the object size is null, which should not be a valid key
            if (objectSize == null)
            {
                return 0;
            }

            // Check if the key exists in the dictionary
            if (areaProtectionMap.ContainsKey(objectSize))
            {
                return areaProtectionMap[objectSize];
            }
            else
            {
                // Throw an exception for invalid keys
                throw new ArgumentException($"Key '{objectSize}' not found in the configuration.");
            }
        }
    }
}
