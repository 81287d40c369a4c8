/*
 * Builds a read-only report of the connected sensor's identity and status, shows it in two grids,
 * and can print it or open related dialogs. The constructor picks the sensor source from the
 * selected device's product type, creates the commands and calls InitDataGrid once. InitDataGrid
 * queries the sensor, fills the two private print lists, then copies them into the bound
 * collections. Print later turns those same lists into a FlowDocument through CreateDocument, so
 * the printout matches what the grids show. The error log and contamination commands each open a
 * new dialog view model that shares this instance's region manager and event aggregator.
 */
using GallaVik.Enum;
using GallaVik.Singletons;
using DialogWindow.Dialogs.DialogService;
using ErrorLog.ViewModels;
using LanguageSupport.Properties;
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
using TaltaNia;
using WUtils;

namespace DeviceProperties.ViewModels
{
    public class DevicePropertiesViewModel : DialogViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Source of every sensor query in InitDataGrid; it is set only by the product type switch
        /// in the constructor.
        /// </summary>
        private TaltaNiaSensor _sensorWrapper = null;

        /// <summary>
        /// Not used here except to pass on, unchanged, to the error log and contamination dialog
        /// view models.
        /// </summary>
        private IRegionManager _regionManager;
        private IEventAggregator _eventAggregator;

        private double _width;
        private double _height;

        /// <summary>
        /// Bound to the Visibility of the contamination button in the view.
        /// </summary>
        private Visibility _windowsIQButtonVisibility;

        /// <summary>
        /// Bound to the upper grid; InitDataGrid fills it from _propertiesToPrint.
        /// </summary>
        public ObservableCollection<Models.DevicePropertyModel> PropertyModels { get; set; }
        /// <summary>
        /// Bound to the lower grid; InitDataGrid fills it from _systemStatusToPrint.
        /// </summary>
        public ObservableCollection<Models.SystemStatusModel> SystemStatusModels { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// A null property name tells WPF bindings that every property of this object may have
        /// changed, which is what the setters below send.
        /// </summary>
        public void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Bound to the Close button, whose CommandParameter is the Window that hosts the view.
        /// </summary>
        public DelegateCommand<object> CloseButtonCommand { get; set; }
        public DelegateCommand<object> CancelCommand { get; set; }
        public DelegateCommand ErrorLogCommand { get; set; }
        public DelegateCommand<object> PrintCommand { get; set; }
        public DelegateCommand WindowsIQCommand { get; set; }

        /// <summary>
        /// Set once from the main window in the constructor; like the other setters, it raises a
        /// notice only when the value really changes.
        /// </summary>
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

        public Visibility WindowsIQButtonVisibility
        {
            get => _windowsIQButtonVisibility;
            set
            {
                if (_windowsIQButtonVisibility != value)
                {
                    _windowsIQButtonVisibility = value;
                    OnPropertyChanged(null);
                }
            }
        }

        /// <summary>
        /// DataGrid columns are not in the visual tree, so the XAML binds their headers through the
        /// DataContext of collapsed named elements. These strings are upper-cased with the current
        /// culture once, when the instance is created.
        /// </summary>
        public string DeviceInfoHeader { get; set; } = Resources.DEVICE_PROPERTIES_DEVICE_INFO.ToUpper();
        public string DetailsHeader { get; set; } = Resources.DEVICE_PROPERTIES_DETAILS.ToUpper();
        public string SystemStatusHeader { get; set; } = Resources.DEVICE_PROPERTIES_SYSTEM_STATUS.ToUpper();


        /// <summary>
        /// Appended to by InitDataGrid and never cleared, so InitDataGrid must run only once per
        /// instance or rows would repeat. Print reads these lists, not the bound collections.
        /// </summary>
        List<Models.DevicePropertyModel> _propertiesToPrint = new List<Models.DevicePropertyModel>();
        List<Models.SystemStatusModel> _systemStatusToPrint = new List<Models.SystemStatusModel>();

        /// <summary>
        /// Leaves the collections, commands and sensor unset; only the two-argument constructor
        /// prepares a usable instance.
        /// </summary>
        public DevicePropertiesViewModel() {
            
        }

        public DevicePropertiesViewModel(IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;

            // Takes the main window's size at the moment this dialog is created; later resizing of
            // the main window is not followed.
            Width = Application.Current.MainWindow.ActualWidth;
            Height = Application.Current.MainWindow.ActualHeight;

            PropertyModels = new ObservableCollection<Models.DevicePropertyModel>();
            SystemStatusModels = new ObservableCollection<Models.SystemStatusModel>();

            // Each product family reads from its own singleton's Sensor. The anticollision types
            // leave WindowsIQButtonVisibility at its default value, Visibility.Visible, so only
            // the raw data sensor hides the contamination button.
            switch (AppState.Instance.SelectedDevice.ProductType)
            {
                case ProjectModel.RAW_DATA_SENSOR:
                    _sensorWrapper = RawDataSingleton.Instance.Sensor;
                    WindowsIQButtonVisibility = Visibility.Collapsed;
                    break;
                //Navigation-Sensor
                case ProjectModel.NAVIGATION_SENSOR:
                case ProjectModel.SAFETY_NAVIGATION_SENSOR:
                case ProjectModel.AGV_SENSOR:
                    _sensorWrapper = NavigationSingleton.Instance.Sensor;
                    WindowsIQButtonVisibility = Visibility.Visible;
                    break;
                //Anticollision-Sensor
                case ProjectModel.ANTICOLLISION:
                case ProjectModel.SAFETY_ANTICOLLISION:
                case ProjectModel.SAFETY_MODULE:
                    _sensorWrapper = AnticollisionSingleton.Instance.Sensor;
                    break;
            }

            // Close and Cancel take the window as a parameter; the other commands need none except
            // Print, which ignores its argument.
            CloseButtonCommand = new DelegateCommand<object>(Close);
            CancelCommand = new DelegateCommand<object>(Cancel);
            ErrorLogCommand = new DelegateCommand(ErrorLog);
            PrintCommand = new DelegateCommand<object>(Print);
            WindowsIQCommand = new DelegateCommand(WindowsIQ);

            // Must run last, because it needs _sensorWrapper and both collections set above.
            InitDataGrid();
        }
    
        /// <summary>
        /// Queries the sensor only when a communication object exists and reports itself connected;
        /// otherwise both grids and both print lists stay empty, and a printout carries only the
        /// headings. All values are read before any row is built.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        private void InitDataGrid()
        {
            PropertyModels.Clear();
            SystemStatusModels.Clear();

            if (_sensorWrapper.Communication != null && _sensorWrapper.Communication.IsConnected())
            {
                WSoftwareVersion softwareVersion = _sensorWrapper.GetVersion();
                string deviceName = _sensorWrapper.GetDeviceName();
                uint hardwareVersion = _sensorWrapper.GetPlatformVersion();

                int uptime = _sensorWrapper.GetRuntimeHours();
                int temperature = _sensorWrapper.GetTemperature();

                // A sensor that throws NotImplementedException leaves this null, and the
                // contamination row is then left out.
                WContaminationStatus contaminationStatus = null;
                try
                {
                    contaminationStatus = _sensorWrapper.GetContaminationStatus();
                }
                catch (NotImplementedException)
                {
                    //ignore
                }

                _propertiesToPrint.Add(new Models.DevicePropertyModel()
                {
                    DeviceInfo = Resources.DEVICE_PROPERTIES_DEVICE_NAME,
                    Detail = deviceName
                });

                // The hardware row is skipped when the value equals ushort.MaxValue (65535).
                // Otherwise integer division by 100 drops the remainder: 250 shows as "V2".
                if(hardwareVersion != ushort.MaxValue)
                    _propertiesToPrint.Add(new Models.DevicePropertyModel()
                    {
                        DeviceInfo = Resources.DEVICE_PROPERTIES_HARDWARE_VERSION,
                        Detail = string.Format("V{0}", hardwareVersion / 100)
                    });

                // Version and revision are padded to two digits and the prototype number to three:
                // 1, 5 and 7 give "01.05.007".
                _propertiesToPrint.Add(new Models.DevicePropertyModel()
                {
                    DeviceInfo = Resources.DEVICE_PROPERTIES_SOFTWARE_VERSION,
                    Detail = string.Format("{0}.{1}.{2}",
                    softwareVersion.Version.ToString("D2"),
                    softwareVersion.Revision.ToString("D2"),
                    softwareVersion.Prototype.ToString("D3"))
                });

                _propertiesToPrint.Add(new Models.DevicePropertyModel()
                {
                    DeviceInfo = Resources.DEVICE_PROPERTIES_IDENTIFICATION_NUMBER,
                    Detail = softwareVersion.CanNumber.ToString()
                });

                // Rows reach the grid in the order added above: name, hardware version if present,
                // software version, identification number.
                foreach (var item in _propertiesToPrint)
                {
                    PropertyModels.Add(item);
                }

                // The hour count is shown as a whole number, followed by a space and the localized
                // hours word.
                _systemStatusToPrint.Add(new Models.SystemStatusModel()
                {
                    Status = Resources.DEVICE_PROPERTIES_UP_TIME,
                    Detail = uptime.ToString() + " " + Resources.GENERAL_HOURS
                });

                // Dividing by 100.0 keeps the fraction: 2350 shows as "23.5" plus the degree
                // resource. The number is formatted with the current culture, so the decimal
                // separator follows the user's settings.
                _systemStatusToPrint.Add(new Models.SystemStatusModel()
                {
                    Status = Resources.DEVICE_PROPERTIES_TEMPERATURE,
                    Detail = (temperature / 100.0).ToString() + Resources.GENERAL_DEGREE_CELCIUS
                });

                // The format resource receives the right, middle and left values as {0}, {1} and
                // {2}, in that order.
                if (contaminationStatus != null)
                {
                    _systemStatusToPrint.Add(new Models.SystemStatusModel()
                    {
                        Status = Resources.DEVICE_PROPERTIES_CONTAMINATION_STATUS,
                        Detail = string.Format(Resources.DEVICE_PROPERTIES_CONTAMINATION_DETAIL_FORMAT,
                        contaminationStatus.DataRight, contaminationStatus.DataMiddle, contaminationStatus.DataLeft)
                    });
                }

                foreach (var item in _systemStatusToPrint)
                {
                    SystemStatusModels.Add(item);
                }
            }
        }

        /// <summary>
        /// The Close button passes its hosting Window; any other parameter turns into null through
        /// the as cast.
        /// </summary>
        private void Close(object parameter)
        {
            CloseDialog(parameter as Window);
        }

        /// <summary>
        /// Cancel behaves exactly like Close.
        /// </summary>
        private void Cancel(object parameter)
        {
            Close(parameter);
        }

        /// <summary>
        /// Builds a new error log view model on every click and shows it through DialogService.
        /// </summary>
        private void ErrorLog()
        {
            DialogViewModelBase viewModelBase = new ErrorLogViewModel(_regionManager, _eventAggregator);
            DialogService.OpenDialog(viewModelBase);
        }

        /// <summary>
        /// Prints only when the user confirms the dialog; a cancel or a null result does nothing.
        /// The document is rebuilt on each call from the same print lists.
        /// </summary>
        private void Print(object parameter)
        {
            PrintDialog printDialog = new PrintDialog();

            bool? printOk = printDialog.ShowDialog();
            if (printOk.HasValue)
            {
                if (printOk.Value)
                {
                    FlowDocument doc = CreateDocument(_propertiesToPrint, _systemStatusToPrint);
                    IDocumentPaginatorSource dps = doc;
                    doc.Name = "generated_doc";
                    // The second argument is the job description that the print queue shows.
                    printDialog.PrintDocument(dps.DocumentPaginator, Resources.DEVICE_SETTINGS_TITLE);
                }
            }
        }
        /// <summary>
        /// Builds a new contamination view model on every click and shows it through DialogService.
        /// </summary>
        private void WindowsIQ()
        {
            var viewModel = new ContaminationWindow.ViewModels.ContaminationWindowViewModel(_regionManager, _eventAggregator);
            DialogService.OpenDialog(viewModel);
        }

        /// <summary>
        /// Lays out the report as one Section. It holds an underlined, italic, bold title, then for
        /// each list an underlined heading and one "label: value" paragraph per entry, with the
        /// label in bold. Entries and headings use Avenir at size 12; the main title sets the font
        /// but keeps the default size.
        /// </summary>
        private FlowDocument CreateDocument(List<Models.DevicePropertyModel> propertiesToPrint, List<Models.SystemStatusModel> systemStatusToPrint)
        {
            FlowDocument doc = new FlowDocument();
            Section secDevicePropertiesTitle = new Section();
            Paragraph paragraphDevicePropertiesTitle = new Paragraph();

            Bold devicePropertiesTitleBold = new Bold();
            devicePropertiesTitleBold.FontFamily = new FontFamily("Avenir");
            devicePropertiesTitleBold.Inlines.Add(new Run(Resources.DEVICE_PROPERTIES_TITLE));

            Italic devicePropertiesTitleItalic = new Italic();
            devicePropertiesTitleItalic.Inlines.Add(devicePropertiesTitleBold);

            Underline devicePropertiesTitleUnderline = new Underline();
            devicePropertiesTitleUnderline.Inlines.Add(devicePropertiesTitleItalic);

            paragraphDevicePropertiesTitle.Inlines.Add(devicePropertiesTitleUnderline);
            secDevicePropertiesTitle.Blocks.Add(paragraphDevicePropertiesTitle);

            Paragraph paragraphDeviceInformationTitle = new Paragraph();
            paragraphDeviceInformationTitle.Margin = new Thickness(0, 0, 0, 2);

            Bold deviceInformationTitleBold = new Bold();
            deviceInformationTitleBold.FontFamily = new FontFamily("Avenir");
            deviceInformationTitleBold.FontSize = 12;
            deviceInformationTitleBold.Inlines.Add(new Run(Resources.DEVICE_PROPERTIES_DEVICE_INFO));
            
            Underline deviceInformationTitleUnderline = new Underline();
            deviceInformationTitleUnderline.Inlines.Add(deviceInformationTitleBold);

            paragraphDeviceInformationTitle.Inlines.Add(deviceInformationTitleUnderline);
            secDevicePropertiesTitle.Blocks.Add(paragraphDeviceInformationTitle);

            // Uses the same label and value split as the grid's two columns.
            foreach (var item in propertiesToPrint)
            {
                Paragraph paragraphDeviceProperties = new Paragraph();
                paragraphDeviceProperties.Margin = new Thickness(0, 0, 0, 2);

                Bold deviceInformationNameBold = new Bold();
                deviceInformationNameBold.FontFamily = new FontFamily("Avenir");
                deviceInformationNameBold.FontSize = 12;
                deviceInformationNameBold.Inlines.Add(new Run(item.DeviceInfo + ": "));
                paragraphDeviceProperties.Inlines.Add(deviceInformationNameBold);

                Run  deviceInformationNameNormal = new Run(item.Detail);
                deviceInformationNameNormal.FontFamily = new FontFamily("Avenir");
                deviceInformationNameNormal.FontSize = 12;
                paragraphDeviceProperties.Inlines.Add(deviceInformationNameNormal);

                secDevicePropertiesTitle.Blocks.Add(paragraphDeviceProperties);
            }

            Paragraph paragraphSystemStatus = new Paragraph();
            // The top margin of 10 sets the status block apart from the device entries above it.
            paragraphSystemStatus.Margin = new Thickness(0, 10, 0, 2);

            Bold systemStatusTitleBold = new Bold();
            systemStatusTitleBold.FontFamily = new FontFamily("Avenir");
            systemStatusTitleBold.FontSize = 12;
            systemStatusTitleBold.Inlines.Add(new Run(Resources.DEVICE_PROPERTIES_SYSTEM_STATUS));
            
            Underline systemStatusTitleUnderline = new Underline();
            systemStatusTitleUnderline.Inlines.Add(systemStatusTitleBold);

            paragraphSystemStatus.Inlines.Add(systemStatusTitleUnderline);
            secDevicePropertiesTitle.Blocks.Add(paragraphSystemStatus);

            // Works like the device loop above but takes the label from Status.
            foreach (var item in systemStatusToPrint)
            {
                Paragraph paragraphDeviceProperties = new Paragraph();
                paragraphDeviceProperties.Margin = new Thickness(0, 0, 0, 2);

                Bold deviceInformationNameBold = new Bold();
                deviceInformationNameBold.FontFamily = new FontFamily("Avenir");
                deviceInformationNameBold.FontSize = 12;
                deviceInformationNameBold.Inlines.Add(new Run(item.Status + ": "));
                paragraphDeviceProperties.Inlines.Add(deviceInformationNameBold);

                Run deviceInformationNameNormal = new Run(item.Detail);
                deviceInformationNameNormal.FontFamily = new FontFamily("Avenir");
                deviceInformationNameNormal.FontSize = 12;
                paragraphDeviceProperties.Inlines.Add(deviceInformationNameNormal);

                secDevicePropertiesTitle.Blocks.Add(paragraphDeviceProperties);
            }

            // The Section goes into the document only after all of its blocks have been added.
            doc.Blocks.Add(secDevicePropertiesTitle);

            return doc;
        }
    }
}
