/*
 * Reads the current configuration from the collision-avoidance sensor held by
 * AnticollisionSingleton and turns each value into a localized pair of parameter name and detail
 * text. The constructor stores the sensor, the main window size and the chosen length unit, wires
 * the three commands, and then calls InitGrid once. InitGrid builds the ordered list _toPrint and
 * copies it into the bound DeviceSettingsModels. Print later builds a FlowDocument from the same
 * _toPrint list, so the table and the printout show the same rows in the same order. Close and
 * Cancel both end in CloseDialog from the base class.
 */
using Com.AgvSensorWrapper.Sensor;
using Com.AgvSensorWrapper.Structs;
using DeviceSettings.Models;
using DialogWindow.Dialogs.DialogService;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using WUtils;

namespace DeviceSettings.ViewModels
{
    /// <summary>
    /// Implements INotifyPropertyChanged itself. Only Width and Height raise change events; every
    /// other property is set during construction and never announces a change.
    /// </summary>
    public class ACDeviceSettingsViewModel : DialogViewModelBase, INotifyPropertyChanged
    {
        private IRegionManager _regionManager;
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// Not created here: it is fetched from AnticollisionSingleton in the constructor, and
        /// every sensor read in InitGrid goes through it.
        /// </summary>
        private WAgvSensor _sensorWrapper;
        private double _width;
        private double _height;

        /// <summary>
        /// Bound collection for the table. It is filled only by copying _toPrint at the end of
        /// InitGrid.
        /// </summary>
        public ObservableCollection<DeviceSettingModel> DeviceSettingsModels { get; set; }
        /// <summary>
        /// Decides whether the zone 1 object size is shown in millimetres or converted to inches.
        /// It is read only inside InitGrid, so changing it afterwards does not reformat existing
        /// rows.
        /// </summary>
        public MeasurmentUnit UsedUnit { get; set; }
        public DelegateCommand<object> CancelCommand { get; set; }
        public DelegateCommand<object> CloseCommand { get; set; }
        public DelegateCommand<object> PrintCommand { get; set; }
        /// <summary>
        /// Both column headers are resolved once, when the object is created, in the UI culture
        /// active at that moment.
        /// </summary>
        public string DeviceParameterHeader { get; set; } = LanguageSupport.Properties.Resources.NETWORK_SETTINGS_PARAMETER.ToUpper();
        public string DeviceDetailsHeader { get; set; } = LanguageSupport.Properties.Resources.DEVICE_PROPERTIES_DETAILS.ToUpper();
        /// <summary>
        /// Ordered rows shared by the table and the printout. InitGrid appends to it without
        /// clearing it, so it holds one set of rows only because InitGrid runs once per instance.
        /// </summary>
        private List<DeviceSettingModel> _toPrint = new List<DeviceSettingModel>();

        #region ctor
        /// <summary>
        /// Sets nothing up: there is no sensor, no commands and no collection, and InitGrid is not
        /// called.
        /// </summary>
        public ACDeviceSettingsViewModel()
        {
        }

        public ACDeviceSettingsViewModel(IRegionManager regionManager, IEventAggregator eventAggregator, MeasurmentUnit unit)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
            _sensorWrapper = GallaVik.Singletons.AnticollisionSingleton.Instance.Sensor;

            // Takes a snapshot of the main window size at construction; nothing here updates it
            // when the window is resized later. Application.Current.MainWindow must already exist.
            Width = Application.Current.MainWindow.ActualWidth;
            Height = Application.Current.MainWindow.ActualHeight;

            DeviceSettingsModels = new ObservableCollection<DeviceSettingModel>();

            CancelCommand = new DelegateCommand<object>(Cancel);
            CloseCommand = new DelegateCommand<object>(Close);
            PrintCommand = new DelegateCommand<object>(Print);

            // Must be assigned before InitGrid runs, because the object size text is formatted
            // from it.
            UsedUnit = unit;

            InitGrid();
        }
        #endregion
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public double Width
        {
            get { return _width; }
            set
            {
                // The inequality check skips the event when the same size is assigned again.
                if (_width != value)
                {
                    _width = value;
                    // A null property name makes WPF treat every property as changed, so all
                    // bindings on this object refresh.
                    OnPropertyChanged(null);
                }
            }
        }

        public double Height
        {
            get { return _height; }
            set
            {
                if (_height != value)
                {
                    _height = value;
                    OnPropertyChanged(null);
                }
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        private void InitGrid()
        {
            // Clears only the bound rows. The rows themselves come from _toPrint, which is not
            // cleared here.
            DeviceSettingsModels.Clear();
            // Almost every sensor read happens before the first row is added. GetDeviceName is the
            // only read made while rows are being built.
            WAgvSensorLeds leds = _sensorWrapper.GetSensorLeds();
            WContaminationThreshold wContaminationThreshold = _sensorWrapper.GetContaminationThreshold();
            // The localized template receives the warning value as {0} and the error value as {1}.
            string threshold = string.Format(LanguageSupport.Properties.Resources.DEVICE_SETTINGS_THRESHOLD_STRING, wContaminationThreshold.Warning.ToString(), wContaminationThreshold.Error.ToString());
            WAngleRange range = _sensorWrapper.GetAngleRange();
            // The raw range value is divided by 100 and rounded to one decimal: Start 13537 gives
            // 135.37, then 135.4. ToString uses the current culture, so the decimal separator
            // follows it.
            string angleMin = Math.Round((double)range.Start / 100, 1).ToString();
            string angleMax = Math.Round((double)range.Stop / 100, 1).ToString();
            string angle = string.Format(LanguageSupport.Properties.Resources.DEVICE_SETTINGS_ANGLE_STRING, angleMin, angleMax);
            WWarningSpot warningSpot = _sensorWrapper.GetWarningSpot();
            WOnOffDelay wOff = _sensorWrapper.GetOffDelay();
            WOnOffDelay wOn = _sensorWrapper.GetOnDelay();
            WEnumerations.ZoneModeEnum zone1Mode = _sensorWrapper.GetZone1Mode();
            WObjectSize objectSize = _sensorWrapper.GetObjectSize();
            WOutputFunction outFunc = _sensorWrapper.GetOutputFunction();
            WActiveLevel actLevel = _sensorWrapper.GetOutputActiveLevel();
            WEnumerations.InputControleModeStatus inputControleMode = _sensorWrapper.GetInputControlModeStatus();

            // The order of these Add calls is the order of both the table and the printed
            // document.
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_DEVICE_NAME, Detail = _sensorWrapper.GetDeviceName() });
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_SCANNING_ANGLE, Detail = angle });
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_CONTAMINATION_THRESHOLD, Detail = threshold });
            // Any mode other than ObjectSize is labelled as number of spots, and the if below adds
            // the matching zone 1 row.
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_ZONE1_DETECTION_MODE, Detail = zone1Mode == WEnumerations.ZoneModeEnum.ObjectSize ? LanguageSupport.Properties.Resources.ANTICOLLISION_NAVIGATION_DETECTION_MODE_OBJECT_SIZE : LanguageSupport.Properties.Resources.ANTICOLLISION_NAVIGATION_DETECTION_MODE_NUMBER_SPOTS });
            if (zone1Mode == WEnumerations.ZoneModeEnum.ObjectSize)
            {

                // Stays 0 when Near matches none of the listed sizes, and is then shown as 0 mm or
                // 0 in.
                double objSize = 0;
                switch (objectSize.Near)
                {
                    case WEnumerations.ObjSizeEnum.Object20mm:
                        objSize = 20;
                        break;
                    case WEnumerations.ObjSizeEnum.Object30mm:
                        objSize = 30;
                        break;
                    case WEnumerations.ObjSizeEnum.Object40mm:
                        objSize = 40;
                        break;
                    case WEnumerations.ObjSizeEnum.Object50mm:
                        objSize = 50;
                        break;
                    case WEnumerations.ObjSizeEnum.Object60mm:
                        objSize = 60;
                        break;
                    case WEnumerations.ObjSizeEnum.Object70mm:
                        objSize = 70;
                        break;
                    case WEnumerations.ObjSizeEnum.Object150mm:
                        objSize = 150;
                        break;
                    case WEnumerations.ObjSizeEnum.Object200mm:
                        objSize = 200;
                        break;
                    case WEnumerations.ObjSizeEnum.Object500mm:
                        objSize = 500;
                        break;
                }
                if (UsedUnit == MeasurmentUnit.Inches)
                {
                    // The converted value is rounded to two decimals. The unit suffix on the next
                    // line is chosen by the same UsedUnit test.
                    objSize = Math.Round(GallaVik.Converter.MeasurmentConverter.ToInches(objSize), 2);
                }
                string objSizeString = objSize.ToString() + ((UsedUnit == MeasurmentUnit.Inches) ? " in" : " mm");
                _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_ZONE1_OBJECT_SIZE, Detail = objSizeString });
            }
            else
            {
                // In spot mode the zone 1 row shows the Near spot count instead of an object size.
                // Zones 2 and 3 always show the Middle and Far counts.
                _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_ZONE1_NUMBER_OF_SPOTS, Detail = warningSpot.Near.ToString() });
            }
            // On and off delays get a fixed " ms" suffix that is not localized.
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_ZONE1_ON_DELAY, Detail = wOn.Near.ToString() + " ms" });
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_ZONE1_OFF_DELAY, Detail = wOff.Near.ToString() + " ms" });
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_ZONE2_NUMBER_OF_SPOTS, Detail = warningSpot.Middle.ToString() });
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_ZONE2_ON_DELAY, Detail = wOn.Middle.ToString() + " ms" });
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_ZONE2_OFF_DELAY, Detail = wOff.Middle.ToString() + " ms" });
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_ZONE3_NUMBER_OF_SPOTS, Detail = warningSpot.Far.ToString() });
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_ZONE3_ON_DELAY, Detail = wOn.Far.ToString() + " ms" });
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_ZONE3_OFF_DELAY, Detail = wOff.Far.ToString() + " ms" });
            // This template uses {FUNC} and {LEVEL} placeholders filled with Replace rather than
            // string.Format. Any level other than HighActive is shown as low.
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_OUTPUT_1, Detail = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_OUTPUT_FUNCTION_STATE.Replace("{FUNC}", GetFunction(outFunc.Output1)).Replace("{LEVEL}", actLevel.Level1 == WEnumerations.ActiveLevelEnum.HighActive ? LanguageSupport.Properties.Resources.GENERAL_HIGH : LanguageSupport.Properties.Resources.GENERAL_LOW) });
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_OUTPUT_2, Detail = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_OUTPUT_FUNCTION_STATE.Replace("{FUNC}", GetFunction(outFunc.Output2)).Replace("{LEVEL}", actLevel.Level2 == WEnumerations.ActiveLevelEnum.HighActive ? LanguageSupport.Properties.Resources.GENERAL_HIGH : LanguageSupport.Properties.Resources.GENERAL_LOW) });
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_OUTPUT_3, Detail = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_OUTPUT_FUNCTION_STATE.Replace("{FUNC}", GetFunction(outFunc.Output3)).Replace("{LEVEL}", actLevel.Level3 == WEnumerations.ActiveLevelEnum.HighActive ? LanguageSupport.Properties.Resources.GENERAL_HIGH : LanguageSupport.Properties.Resources.GENERAL_LOW) });
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_OUTPUT_4, Detail = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_OUTPUT_FUNCTION_STATE.Replace("{FUNC}", GetFunction(outFunc.Output4)).Replace("{LEVEL}", actLevel.Level4 == WEnumerations.ActiveLevelEnum.HighActive ? LanguageSupport.Properties.Resources.GENERAL_HIGH : LanguageSupport.Properties.Resources.GENERAL_LOW) });
            // The error output row shows only its active level and no function.
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_OUTPUT_ERROR, Detail = actLevel.ErrorLevel == WEnumerations.ActiveLevelEnum.HighActive ? LanguageSupport.Properties.Resources.GENERAL_HIGH : LanguageSupport.Properties.Resources.GENERAL_LOW });
            // LED and input states are shown as the upper-cased localized ON or OFF text.
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_STATUS_LED, Detail = leds.StatusLed ? LanguageSupport.Properties.Resources.GENERAL_ON.ToUpper() : LanguageSupport.Properties.Resources.GENERAL_OFF.ToUpper() });
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_LOGO_LED, Detail = leds.LogoLed ? LanguageSupport.Properties.Resources.GENERAL_ON.ToUpper() : LanguageSupport.Properties.Resources.GENERAL_OFF.ToUpper() });
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.ANTICOLLISION_OUTPUTS_CONTAMINATION_LED, Detail = leds.ContaminationLed ? LanguageSupport.Properties.Resources.GENERAL_ON.ToUpper() : LanguageSupport.Properties.Resources.GENERAL_OFF.ToUpper() });
            // Any input mode status other than On is shown as OFF.
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_INPUT_SWITCHING, Detail = inputControleMode == WEnumerations.InputControleModeStatus.On ? LanguageSupport.Properties.Resources.GENERAL_ON.ToUpper() : LanguageSupport.Properties.Resources.GENERAL_OFF.ToUpper() });

            // Each Add raises a collection change for the bound table. Both collections end up
            // holding the same model instances.
            foreach (var property in _toPrint)
            {
                DeviceSettingsModels.Add(property);
            }
        }

        /// <summary>
        /// Maps an output function to its localized name. Any value not listed returns an empty
        /// string, which leaves {FUNC} blank in that output row.
        /// </summary>
        private string GetFunction(WEnumerations.FunctionEnum pFunction)
        {
            switch (pFunction)
            {
                case WEnumerations.FunctionEnum.FunctionNotUsed:
                    {
                        return LanguageSupport.Properties.Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_NOT_USED;
                    }
                case WEnumerations.FunctionEnum.NearField:
                    {
                        return LanguageSupport.Properties.Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_NEAR_FIELD;
                    }
                case WEnumerations.FunctionEnum.MiddleField:
                    {
                        return LanguageSupport.Properties.Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_MIDDLE_FIELD;
                    }
                case WEnumerations.FunctionEnum.FarField:
                    {
                        return LanguageSupport.Properties.Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_FAR_FIELD;
                    }
                case WEnumerations.FunctionEnum.Contamination:
                    {
                        return LanguageSupport.Properties.Resources.ANTICOLLISION_NAVIGATION_DEVICECONFIG_WINDOW_CONTAMINATION_WARNING;
                    }
                default:
                    return "";
            }
        }

        private void Close(object parameter)
        {
            // The command parameter is expected to be the dialog window; any other object reaches
            // CloseDialog as null because of the as cast.
            CloseDialog(parameter as Window);
        }
        private void Cancel(object parameter)
        {
            // Cancel has exactly the same effect as Close. This dialog never changes sensor
            // settings, so there is nothing to revert.
            Close(parameter);
        }

        private void Print(object parameter)
        {
            PrintDialog pDialog = new PrintDialog();
            // ShowDialog returns a nullable bool, and only an explicit true prints; false or null
            // does nothing.
            bool? dialogResult = pDialog.ShowDialog();
            if (dialogResult == true)
            {
                // The document is built from _toPrint rather than the bound collection, so rows
                // come out in the order InitGrid added them.
                FlowDocument doc = CreateDocument(_toPrint);
                // A FlowDocument name must be a valid XAML identifier, otherwise setting it
                // throws; this literal meets that rule.
                doc.Name = "generated_doc";
                // FlowDocument implements IDocumentPaginatorSource. The cast exposes the paginator
                // that PrintDocument needs, and the title resource becomes the print job
                // description.
                IDocumentPaginatorSource idpSource = doc;
                pDialog.PrintDocument(idpSource.DocumentPaginator, LanguageSupport.Properties.Resources.DEVICE_SETTINGS_TITLE);
            }
        }

        private FlowDocument CreateDocument(List<DeviceSettingModel> toPrint)
        {
            // Erstellt FlowDocument
            FlowDocument doc = new FlowDocument();
            Section section = new Section();
            // The title Run is nested in Bold, then Italic, then Underline, so all three styles
            // apply. Only the Bold element sets the font family.
            Paragraph pTitle = new Paragraph();
            Bold boldTitle = new Bold();
            boldTitle.FontFamily = new FontFamily("Avenir");
            boldTitle.Inlines.Add(new Run(LanguageSupport.Properties.Resources.DEVICE_SETTINGS_TITLE));
            Italic italicTitle = new Italic();
            italicTitle.Inlines.Add(boldTitle);
            Underline underlineTitle = new Underline();
            underlineTitle.Inlines.Add(italicTitle);
            pTitle.Inlines.Add(underlineTitle);
            section.Blocks.Add(pTitle);

            // Each setting becomes its own paragraph: the parameter name and a colon in bold, then
            // the detail in normal weight. Both are size 12, with a 2-unit bottom margin between
            // rows.
            foreach (var item in toPrint)
            {
                Paragraph p = new Paragraph();
                p.Margin = new Thickness(0, 0, 0, 2);
                Bold bold = new Bold();
                bold.FontFamily = new FontFamily("Avenir");
                bold.FontSize = 12;
                bold.Inlines.Add(new Run(item.Parameter + ": "));
                p.Inlines.Add(bold);
                Run run = new Run(item.Detail);
                run.FontFamily = new FontFamily("Avenir");
                run.FontSize = 12;
                p.Inlines.Add(run);
                section.Blocks.Add(p);
            }

            // A single section holds the title and every row.
            doc.Blocks.Add(section);
            return doc;
        }

    }
}
