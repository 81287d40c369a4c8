/*
 * Reads the current configuration from the navigation laser scanner held by NavigationSingleton
 * and shows it as localized parameter and detail rows. The constructor fetches the sensor, records
 * the main window size, wires the commands and calls InitGrid once. InitGrid queries the sensor,
 * fills _toPrint and copies it into DeviceSettingsModels. Print builds a FlowDocument from
 * _toPrint, so the screen and the paper show the same rows in the same order. No value here is
 * unit-converted, so no length unit is taken in.
 */
using GallaVik.Converter;
using GallaVik.Enum;
using GallaVik.Singletons;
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

namespace DeviceSettings.ViewModels
{
    public class NDeviceSettingsViewModel : DialogViewModelBase, INotifyPropertyChanged
    {
        #region Fields
        private IRegionManager _regionManager;
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// Fetched from NavigationSingleton in the constructor rather than created here; every read
        /// in InitGrid goes through it.
        /// </summary>
        private WNavigationSensor _sensorWrapper;

        private double _width;
        private double _height;

        #endregion
        #region Properties
        public ObservableCollection<DeviceSettingModel> DeviceSettingsModels { get; set; }
        public DelegateCommand<object> CancelCommand { get; set; }
        public DelegateCommand<object> CloseCommand { get; set; }
        public DelegateCommand<object> PrintCommand { get; set; }
        public string DeviceParameterHeader { get; set; } = LanguageSupport.Properties.Resources.NETWORK_SETTINGS_PARAMETER.ToUpper();
        public string DeviceDetailsHeader { get; set; } = LanguageSupport.Properties.Resources.DEVICE_PROPERTIES_DETAILS.ToUpper();
        /// <summary>
        /// Ordered rows for both the table and the printout. It is appended to without clearing, so
        /// each instance relies on InitGrid running only once.
        /// </summary>
        private List<DeviceSettingModel> _toPrint = new List<DeviceSettingModel>();

        #endregion
        #region ctor
        /// <summary>
        /// Sets nothing up: there is no sensor, no commands and no rows.
        /// </summary>
        public NDeviceSettingsViewModel()
        {
        }

        public NDeviceSettingsViewModel(IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
            _sensorWrapper = NavigationSingleton.Instance.Sensor;

            // The size is taken once from the main window; later resizes are not tracked here.
            Width = Application.Current.MainWindow.ActualWidth;
            Height = Application.Current.MainWindow.ActualHeight;

            DeviceSettingsModels = new ObservableCollection<DeviceSettingModel>();

            CancelCommand = new DelegateCommand<object>(Cancel);
            CloseCommand = new DelegateCommand<object>(Close);
            PrintCommand = new DelegateCommand<object>(Print);
            InitGrid();
        }
        #endregion
        #region PropertyChange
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
                if (_width != value)
                {
                    _width = value;
                    // A null property name tells WPF bindings that every property changed.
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
        #endregion
        #region MethodsAndCommands

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        private void InitGrid()
        {
            DeviceSettingsModels.Clear();
            WSensorLeds leds = _sensorWrapper.GetSensorLeds();
            WContaminationThreshold wContaminationThreshold = _sensorWrapper.GetContaminationThreshold();
            string threshold = string.Format(LanguageSupport.Properties.Resources.DEVICE_SETTINGS_THRESHOLD_STRING, wContaminationThreshold.Warning.ToString(), wContaminationThreshold.Error.ToString());
            WAngleRange range = _sensorWrapper.GetAngleRange();
            // The raw value is divided by 100 and rounded to one decimal: Start 9012 gives 90.12,
            // then 90.1. Formatting follows the current culture.
            string angleMin = Math.Round((double)range.Start / 100, 1).ToString();
            string angleMax = Math.Round((double)range.Stop / 100, 1).ToString();
            string angle = string.Format(LanguageSupport.Properties.Resources.DEVICE_SETTINGS_ANGLE_STRING, angleMin, angleMax);
            // The angular resolution is read only to pick the scan frequency text in the switch
            // below.
            WEnumerations.AngularResolution angularResolution = _sensorWrapper.GetAngularResolution();
            WFilterType WFilterType = _sensorWrapper.GetFilterType();
            // Stays empty when the resolution matches none of the listed cases, so the frequency
            // row then shows no value.
            string hz = "";
            switch (angularResolution)
            {
                case WEnumerations.AngularResolution.ResHz10:
                    // The display text is the description attached to the matching ScanFrequencys
                    // member, looked up through EnumDescConverter.
                    hz = EnumDescConverter.GetDescription(ScanFrequencys.Scanfrequenz_10HZ);
                    break;
                case WEnumerations.AngularResolution.ResHz15:
                    hz = EnumDescConverter.GetDescription(ScanFrequencys.Scanfrequenz_15HZ);
                    break;
                case WEnumerations.AngularResolution.ResHz20:
                    hz = EnumDescConverter.GetDescription(ScanFrequencys.Scanfrequenz_20HZ);
                    break;
                case WEnumerations.AngularResolution.ResHz25:
                    hz = EnumDescConverter.GetDescription(ScanFrequencys.Scanfrequenz_25HZ);
                    break;
                case WEnumerations.AngularResolution.ResHz30:
                    hz = EnumDescConverter.GetDescription(ScanFrequencys.Scanfrequenz_30HZ);
                    break;
            }

            // The order of these Add calls sets the row order in the table and in the printout.
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_DEVICE_NAME, Detail = _sensorWrapper.GetDeviceName() });
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_SCANNING_ANGLE, Detail = angle });
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_SCANNING_FREQUENCY, Detail = hz });
            // Skip scan is shown with the default ToString of whatever GetSkipScan returns.
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_SKIP_SCAN, Detail = _sensorWrapper.GetSkipScan().ToString() });
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_FILTER, Detail = WFilterType.FilterTypeValue.ToString() });
            // The three leading spaces indent the NS and HS rows so they read as parts of the
            // filter row above them.
            _toPrint.Add(new DeviceSettingModel { Parameter = "   " + LanguageSupport.Properties.Resources.NAVIGATION_CONFIG_DATA_FILTER_TYPE_NS, Detail = WFilterType.NumS.ToString() });
            _toPrint.Add(new DeviceSettingModel { Parameter = "   " + LanguageSupport.Properties.Resources.NAVIGATION_CONFIG_DATA_FILTER_TYPE_HS, Detail = WFilterType.NumH.ToString() });
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_CONTAMINATION_THRESHOLD, Detail = threshold });
            // Any packet type other than DistancePackage is labelled as distance plus amplitude.
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_DATA_PACKET_TYPE, Detail = _sensorWrapper.GetDataPacketType() == WEnumerations.ScanPacketType.DistancePackage ? LanguageSupport.Properties.Resources.RAWDATA_CONFIG_DISTANCE : LanguageSupport.Properties.Resources.RAWDATA_CONFIG_DISTANCE_AMPLITUDE });
            // Any direction other than ClockWise is labelled counter-clockwise.
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_SCAN_DIRECTION, Detail = _sensorWrapper.GetScanningDirection() == WEnumerations.ScanningDirection.ClockWise ? LanguageSupport.Properties.Resources.RAWDATA_CONFIG_CLOCKWISE : LanguageSupport.Properties.Resources.RAWDATA_CONFIG_COUNTER_CLOCKWISE });
            // The exchange mode is shown as its upper-cased enum name, not as a localized text.
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_PROTOCOL, Detail = _sensorWrapper.GetRawDataExchangeMode().ToString().ToUpper() });
            // Only the status LED value from leds is listed.
            _toPrint.Add(new DeviceSettingModel { Parameter = LanguageSupport.Properties.Resources.DEVICE_SETTINGS_STATUS_LED, Detail = leds.StatusLed ? LanguageSupport.Properties.Resources.GENERAL_ON.ToUpper() : LanguageSupport.Properties.Resources.GENERAL_OFF.ToUpper() });
            // Both collections end up holding the same model instances, and each Add notifies the
            // bound table.
            foreach (var property in _toPrint)
            {
                DeviceSettingsModels.Add(property);
            }
        }

        private void Close(object parameter)
        {
            // A parameter that is not a Window reaches CloseDialog as null.
            CloseDialog(parameter as Window);
        }
        private void Cancel(object parameter)
        {
            // Cancel has the same effect as Close; nothing on the sensor is changed by this
            // dialog.
            Close(parameter);
        }

        private void Print(object parameter)
        {
            PrintDialog pDialog = new PrintDialog();
            bool? dialogResult = pDialog.ShowDialog();
            // Only an explicit true from the print dialog prints; false and null do nothing.
            if (dialogResult == true)
            {
                // The printout uses _toPrint, the same list the table was filled from.
                FlowDocument doc = CreateDocument(_toPrint);
                // The name must be a valid XAML identifier, or setting it throws.
                doc.Name = "generated_doc";
                IDocumentPaginatorSource idpSource = doc;
                // The title resource also serves as the print job description.
                pDialog.PrintDocument(idpSource.DocumentPaginator, LanguageSupport.Properties.Resources.DEVICE_SETTINGS_TITLE);
            }
        }

        private FlowDocument CreateDocument(List<DeviceSettingModel> toPrint)
        {
            // Erstellt FlowDocument
            FlowDocument doc = new FlowDocument();
            Section section = new Section();
            // The title Run is wrapped in Bold, Italic and Underline, and the font family is set
            // only on the Bold element.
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

            // One paragraph per row: a bold "Parameter: " then the plain detail text, both at size
            // 12, with a 2-unit bottom margin.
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

            doc.Blocks.Add(section);
            return doc;
        }
        #endregion
    }
}
