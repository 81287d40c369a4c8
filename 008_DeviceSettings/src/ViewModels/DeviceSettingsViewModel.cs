/*
 * Reads the current configuration from the raw data sensor held by RawDataSingleton and shows it
 * as localized parameter and detail rows, on the pattern of NDeviceSettingsViewModel: the
 * constructor fetches the sensor, records the main window size, wires the commands and calls
 * InitGrid once; Print builds a FlowDocument from the same rows. The scanning frequency and the
 * texts of the other values are the ones the raw data configuration panel (025) shows.
 */
using GallaVik.Enum;
using GallaVik.Extensions;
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
using WEnumerations;
using LanguageSupport.Properties;

namespace DeviceSettings.ViewModels
{
    public class DeviceSettingsViewModel : DialogViewModelBase, INotifyPropertyChanged
    {
        private IRegionManager _regionManager;
        private IEventAggregator _eventAggregator;
        private WRawDataSensor _sensorWrapper;
        private double _width;
        private double _height;

        /// <summary>
        /// Rows of both the table and the printout, in the order InitGrid adds them.
        /// </summary>
        private List<DeviceSettingModel> _toPrint = new List<DeviceSettingModel>();

        public DeviceSettingsViewModel(IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
            _sensorWrapper = RawDataSingleton.Instance.Sensor;

            Width = Application.Current.MainWindow.ActualWidth;
            Height = Application.Current.MainWindow.ActualHeight;

            DeviceSettingsModels = new ObservableCollection<DeviceSettingModel>();

            CancelCommand = new DelegateCommand<object>(Close);
            CloseCommand = new DelegateCommand<object>(Close);
            PrintCommand = new DelegateCommand<object>(Print);
            InitGrid();
        }

        public ObservableCollection<DeviceSettingModel> DeviceSettingsModels { get; set; }
        public DelegateCommand<object> CancelCommand { get; set; }
        public DelegateCommand<object> CloseCommand { get; set; }
        public DelegateCommand<object> PrintCommand { get; set; }
        public string DeviceParameterHeader { get; set; } = Resources.NETWORK_SETTINGS_PARAMETER.ToUpper();
        public string DeviceDetailsHeader { get; set; } = Resources.DEVICE_PROPERTIES_DETAILS.ToUpper();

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
            WSensorLeds leds = _sensorWrapper.GetSensorLeds();
            WContaminationThreshold threshold = _sensorWrapper.GetContaminationThreshold();
            WAngleRange range = _sensorWrapper.GetAngleRange();
            string angle = string.Format(Resources.DEVICE_SETTINGS_ANGLE_STRING, Math.Round((double)range.Start / 100, 1).ToString(), Math.Round((double)range.Stop / 100, 1).ToString());
            string hz = _sensorWrapper.GetAngularResolution() == AngularResolution.x013 ? ScanFrequencys.x013.GetDescription() : ScanFrequencys.x025.GetDescription();

            _toPrint.Add(new DeviceSettingModel { Parameter = Resources.DEVICE_SETTINGS_DEVICE_NAME, Detail = _sensorWrapper.GetDeviceName() });
            _toPrint.Add(new DeviceSettingModel { Parameter = Resources.DEVICE_SETTINGS_SCANNING_ANGLE, Detail = angle });
            _toPrint.Add(new DeviceSettingModel { Parameter = Resources.DEVICE_SETTINGS_SCANNING_FREQUENCY, Detail = hz });
            _toPrint.Add(new DeviceSettingModel { Parameter = Resources.DEVICE_SETTINGS_SKIP_SCAN, Detail = _sensorWrapper.GetSkipScan().ToString() });
            _toPrint.Add(new DeviceSettingModel { Parameter = Resources.DEVICE_SETTINGS_FILTER, Detail = _sensorWrapper.GetFilterStatus().ToString().ToUpper() });
            _toPrint.Add(new DeviceSettingModel { Parameter = Resources.DEVICE_SETTINGS_CONTAMINATION_THRESHOLD, Detail = string.Format(Resources.DEVICE_SETTINGS_THRESHOLD_STRING, threshold.Warning.ToString(), threshold.Error.ToString()) });
            _toPrint.Add(new DeviceSettingModel { Parameter = Resources.DEVICE_SETTINGS_DATA_PACKET_TYPE, Detail = _sensorWrapper.GetDataPacketType() == ScanPacketType.DataPacketDistance ? Resources.RAWDATA_CONFIG_DISTANCE : Resources.RAWDATA_CONFIG_DISTANCE_AMPLITUDE });
            _toPrint.Add(new DeviceSettingModel { Parameter = Resources.DEVICE_SETTINGS_SCAN_DIRECTION, Detail = _sensorWrapper.GetScanningDirection() == ScanningDirection.ClockWise ? Resources.RAWDATA_CONFIG_CLOCKWISE : Resources.RAWDATA_CONFIG_COUNTER_CLOCKWISE });
            _toPrint.Add(new DeviceSettingModel { Parameter = Resources.DEVICE_SETTINGS_PROTOCOL, Detail = _sensorWrapper.GetRawDataExchangeMode().ToString().ToUpper() });
            _toPrint.Add(new DeviceSettingModel { Parameter = Resources.DEVICE_SETTINGS_STATUS_LED, Detail = (leds.StatusLed ? Resources.GENERAL_ON : Resources.GENERAL_OFF).ToUpper() });
            _toPrint.Add(new DeviceSettingModel { Parameter = Resources.DEVICE_SETTINGS_LOGO_LED, Detail = (leds.LogoLed ? Resources.GENERAL_ON : Resources.GENERAL_OFF).ToUpper() });

            foreach (var property in _toPrint)
            {
                DeviceSettingsModels.Add(property);
            }
        }

        private void Close(object parameter)
        {
            CloseDialog(parameter as Window);
        }

        private void Print(object parameter)
        {
            PrintDialog pDialog = new PrintDialog();
            if (pDialog.ShowDialog() == true)
            {
                FlowDocument doc = CreateDocument(_toPrint);
                doc.Name = "generated_doc";
                IDocumentPaginatorSource idpSource = doc;
                pDialog.PrintDocument(idpSource.DocumentPaginator, Resources.DEVICE_SETTINGS_TITLE);
            }
        }

        /// <summary>
        /// The title, then one paragraph per row with the parameter in bold, as the N dialog prints.
        /// </summary>
        private FlowDocument CreateDocument(List<DeviceSettingModel> toPrint)
        {
            FlowDocument doc = new FlowDocument();
            Section section = new Section();
            Bold boldTitle = new Bold { FontFamily = new FontFamily("Avenir") };
            boldTitle.Inlines.Add(new Run(Resources.DEVICE_SETTINGS_TITLE));
            Italic italicTitle = new Italic();
            italicTitle.Inlines.Add(boldTitle);
            Underline underlineTitle = new Underline();
            underlineTitle.Inlines.Add(italicTitle);
            section.Blocks.Add(new Paragraph(underlineTitle));

            foreach (var item in toPrint)
            {
                Paragraph p = new Paragraph { Margin = new Thickness(0, 0, 0, 2) };
                Bold bold = new Bold { FontFamily = new FontFamily("Avenir"), FontSize = 12 };
                bold.Inlines.Add(new Run(item.Parameter + ": "));
                p.Inlines.Add(bold);
                p.Inlines.Add(new Run(item.Detail) { FontFamily = new FontFamily("Avenir"), FontSize = 12 });
                section.Blocks.Add(p);
            }

            doc.Blocks.Add(section);
            return doc;
        }
    }
}
