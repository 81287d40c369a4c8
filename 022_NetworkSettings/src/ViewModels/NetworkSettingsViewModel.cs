/*
 * Loads the sensor's network settings into editable grid rows and, after confirmation, writes the
 * edited values back to the sensor. The constructor takes the sensor wrapper from a singleton
 * chosen by the selected device's product type. InitDataGrid then fills both the bound collection
 * and the print list with the same row objects. Save runs the sensor calls that come before the
 * write on a background task, then builds a WNetworkInformation from the rows and sends it while a
 * spinner and LED status events show progress, and publishes the new address with
 * NetworkSettingsChangeEvent. Every sensor call switches on product type to cast the wrapper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Runtime.Remoting.Channels;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CustomInteractiveMessageBoxPopup.ViewModels;
using DialogWindow.Dialogs.DialogService;
using System.ComponentModel;
using GallaVik.Singletons;
using Prism.Commands;
using Prism.Regions;
using Prism.Events;
using TaltaNia;
using GallaVik.Enum;
using GallaVik.Validation;
using LoadingSpinner.ViewModels;
using PelroVo;
using Com.AgvSensorWrapper;
using Com.AgvSensorWrapper.Sensor;
using GallaVik.Configuration;
using GallaVik.Wizard;
using GallaVik.Connection;
using LanguageSupport.Properties;
using NetworkSettings.Models;

namespace NetworkSettings.ViewModels
{
    public class NetworkSettingsViewModel : DialogViewModelBase, INotifyPropertyChanged
    {
        // Global variables
        private IRegionManager _regionManager;
        private IEventAggregator _eventAggregator;
        private ConfigurationHelper _configHelper;
        /// <summary>
        /// Taken from a singleton in the constructor; each use casts it to WRawDataSensor,
        /// WNavigationSensor or WAgvSensor by product type, so the cast must match the case that
        /// assigned it.
        /// </summary>
        private TaltaNiaSensor _sensorWrapper;

        // General
        private double _width;
        private double _height;
        /// <summary>
        /// Bound as the view's Width; passing null to OnPropertyChanged tells WPF that every
        /// property changed, so each set refreshes all bindings on this view model.
        /// </summary>
        public double Width
        {
            get { return _width; }
            set
            {
                if (_width == value)
                    return;
                _width = value; OnPropertyChanged(null);
            }
        } 
        public double Height
        {
            get { return _height; }
            set
            {
                if (_height == value)
                    return;
                _height = value; OnPropertyChanged(null);
            }
        }

        /// <summary>
        /// Rows bound to the grid; they are the same instances as in _toPrint, so edits made in the
        /// grid also appear in printed output.
        /// </summary>
        public ObservableCollection<NetworkSettingModel> NetworkSettingsModels { get; set; }


        private bool _isSaveButtonEnabled;
        /// <summary>
        /// Bound to the Save button's IsEnabled; InitDataGrid turns it on and CheckChange turns it
        /// off while any row is invalid.
        /// </summary>
        public bool IsSaveButtonEnabled
        {
            get => _isSaveButtonEnabled;
            set
            {
                if (_isSaveButtonEnabled == value)
                    return;
                _isSaveButtonEnabled = value;
                OnPropertyChanged(null);
            }
        }

        /// <summary>
        /// Column headers reach these through the collapsed DataGridHeaderName element, because
        /// DataGrid columns are not in the visual tree and don't inherit the DataContext.
        /// </summary>
        public string ParameterHeader { get; set; } = Resources.NETWORK_SETTINGS_PARAMETER.ToUpper();
        public string DetailsHeader { get; set; } = Resources.NETWORK_SETTINGS_DETAIL.ToUpper();

        public DelegateCommand<object> CloseButtonCommand { get; set; }
        public DelegateCommand<object> SaveCommand { get; set; }
        public DelegateCommand CheckChangeCommand { get; set; }
        public DelegateCommand<object> PrintCommand { get; set; }


        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public NetworkSettingsViewModel() { }

        /// <summary>
        /// Source list for both the grid rows and printing, filled in InitDataGrid.
        /// </summary>
        private List<NetworkSettingModel> _toPrint = new List<NetworkSettingModel>();

        /// <summary>
        /// Chooses the sensor wrapper, sizes the dialog, wires the commands and loads the rows;
        /// product types not listed in the switch leave _sensorWrapper null.
        /// </summary>
        public NetworkSettingsViewModel(IRegionManager regionManager, IEventAggregator eventAggregator, ConfigurationHelper pConfigHelper)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
            _configHelper = pConfigHelper;

            // The switches in InitDataGrid and Save must list the same cases as this one, because
            // each casts _sensorWrapper to the type of the singleton picked here.
            switch (AppState.Instance.SelectedDevice.ProductType)
            {
                case ProjectModel.Perceiver4:
                    _sensorWrapper = RawDataSingleton.Instance.Sensor;
                    break;
                case ProjectModel.WMOptimNX2:
                case ProjectModel.WMOptlmNV:
                case ProjectModel.RASTERE3:
                    _sensorWrapper = NavigationSingleton.Instance.Sensor;
                    break;
                case ProjectModel.SZ_R5:
                case ProjectModel.SZ_TV:
                case ProjectModel.NTDF:
                    _sensorWrapper = AnticollisionSingleton.Instance.Sensor;
                    break;
            }

            NetworkSettingsModels = new ObservableCollection<NetworkSettingModel>();


            // Copies the main window's current size into the bound Width and Height, so the dialog
            // opens at that size.
            Width = Application.Current.MainWindow.ActualWidth; ;
            Height = Application.Current.MainWindow.ActualHeight;

            CloseButtonCommand = new DelegateCommand<object>(Close);
            SaveCommand = new DelegateCommand<object>(Save);
            CheckChangeCommand = new DelegateCommand(CheckChange);
            PrintCommand = new DelegateCommand<object>(Print);

            InitDataGrid();
        }

        /// <summary>
        /// Reads the sensor's network information and builds five rows: MAC address, IP address,
        /// subnet mask, gateway and port.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        void InitDataGrid()
        {
            IsSaveButtonEnabled = true;
            WNetworkInformation netInfo = null;

            NetworkSettingsModels.Clear();

            switch (AppState.Instance.SelectedDevice.ProductType)
            {
                case ProjectModel.Perceiver4:
                    netInfo = ((WRawDataSensor)_sensorWrapper).GetNetworkInformation();
                    break;
                case ProjectModel.WMOptimNX2:
                case ProjectModel.WMOptlmNV:
                case ProjectModel.RASTERE3:
                    netInfo = ((WNavigationSensor)_sensorWrapper).GetNetworkInformation();
                    break;
                case ProjectModel.SZ_R5:
                case ProjectModel.SZ_TV:
                case ProjectModel.NTDF:
                    netInfo = ((WAgvSensor)_sensorWrapper).GetNetworkInformation();
                    break;
            }

            // Brush for the text of every valid row; the Detail setter of NetworkSettingModel
            // switches back to the same resource after a valid edit.
            var ForecolorBrush = (SolidColorBrush)Application.Current.Resources["PrimaryTextColor"];

            // Initializers assign in written order, so Detail is set while Validation is still
            // null and the sensor's values are stored without being checked; the rule applies only
            // to later edits. The MAC row is read-only, and Save never copies it back.
            _toPrint.Add(new NetworkSettingModel { Parameter = Resources.NETWORK_SETTINGS_MAC_ADDRESS, Detail = netInfo.MacAddress, Validation = new IP_Address_Validation(), ForegroundColor = ForecolorBrush, IsReadOnly = true });
            _toPrint.Add(new NetworkSettingModel { Parameter = Resources.NETWORK_SETTINGS_IP_ADDRESS, Detail = netInfo.IpAddress, Validation = new IP_Address_Validation(), ForegroundColor = ForecolorBrush });
            _toPrint.Add(new NetworkSettingModel { Parameter = Resources.NETWORK_SETTINGS_SUBNET_MASK, Detail = netInfo.SubnetMask, Validation = new IP_Address_Validation(), ForegroundColor = ForecolorBrush });
            _toPrint.Add(new NetworkSettingModel { Parameter = Resources.NETWORK_SETTINGS_DEFAULT_GATEWAY, Detail = netInfo.Gateway, Validation = new IP_Address_Validation(), ForegroundColor = ForecolorBrush });
            // The port arrives as a number, is turned into text for the grid, and is parsed back
            // with Int32.Parse in Save.
            _toPrint.Add(new NetworkSettingModel { Parameter = Resources.NETWORK_SETTINGS_PORT, Detail = netInfo.IpPort.ToString(), Validation = new PortValidationRule(), ForegroundColor = ForecolorBrush });

            foreach (var item in _toPrint)
            {
                NetworkSettingsModels.Add(item);
            }
        }

        /// <summary>
        /// The view passes the hosting Window; anything else becomes null through the as cast.
        /// </summary>
        private void Close(object parameter)
        {
            CloseDialog(parameter as Window);
        }

        /// <summary>
        /// Enables Save only when no row has IsValid false, and an empty collection counts as all
        /// valid. For example, after a rejected gateway edit the gateway row is invalid, and Save
        /// stays off until a valid value is typed.
        /// </summary>
        private void CheckChange()
        {
            var isValid = NetworkSettingsModels.Where(p => p.IsValid == false).FirstOrDefault();
            if (isValid == null)
            {
                IsSaveButtonEnabled = true;
            }
            else
                IsSaveButtonEnabled = false;
        }

        /// <summary>
        /// Asks for confirmation and, only on Yes, calls StopMdi, reads the version, writes the
        /// edited settings and closes the dialog, showing the spinner throughout.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private async void Save(object parameter)
        {
            MessageWindowViewModel.Result = MessageWindowViewModel.MsgShow(Resources.NETWORK_SETTINGS_SAVE_CONFIRMATION_MESSAGE,
            MessagePopupButtonTypes.YesNo, MessagePopupTypes.Warning);

            if (MessageWindowViewModel.Result == MessagePopupResultTypes.Yes)
            {
                var sensorIdentifier = -1;

                LoadingSpinnerViewModel.OpenSpinnerView();

                var processStartedAt = DateTime.UtcNow;

                // Sensor calls before the write run on a thread-pool thread so the UI stays
                // responsive; the await resumes on the calling UI thread, where the rows are read.
                try
                {
                    await Task.Run(async () =>
                    {
                        _eventAggregator.GetEvent<LEDStatusTaskChangeEvent>().Publish(TaskStatusEnum.TaskOngoing);

                        // Calls StopMdi until one call returns without an exception or ten calls have
                        // thrown. For example, if the first two calls throw and the third succeeds, i
                        // ends at 2 and retry is false. After ten failures the loop just ends and the
                        // save goes on.
                        bool retry = true;
                        int i = 0;
                        while (retry && i < 10)
                        {
                            try
                            {
                                switch (AppState.Instance.SelectedDevice.ProductType)
                                {
                                    case ProjectModel.Perceiver4:
                                        ((WRawDataSensor)_sensorWrapper).StopMdi();
                                        break;
                                    case ProjectModel.WMOptimNX2:
                                    case ProjectModel.WMOptlmNV:
                                    case ProjectModel.RASTERE3:
                                        ((WNavigationSensor)_sensorWrapper).StopMdi();
                                        break;
                                    case ProjectModel.SZ_R5:
                                    case ProjectModel.SZ_TV:
                                    case ProjectModel.NTDF:
                                        ((WAgvSensor)_sensorWrapper).StopMdi();
                                        break;
                                }
                                retry = false;
                            }
                            catch (Exception)
                            {
                                i++;
                                retry = true;
                            }
                        }
                        // Reads the CAN number from the sensor's version; an exception here faults the
                        // background task, and the await rethrows it in Save, which resets the LED
                        // and closes the spinner before passing it on.
                        switch (AppState.Instance.SelectedDevice.ProductType)
                        {
                            case ProjectModel.Perceiver4:
                                sensorIdentifier = (int)((WRawDataSensor)_sensorWrapper).GetVersion().CanNumber;
                                break;
                            case ProjectModel.WMOptimNX2:
                            case ProjectModel.WMOptlmNV:
                            case ProjectModel.RASTERE3:
                                sensorIdentifier = (int)((WNavigationSensor)_sensorWrapper).GetVersion().CanNumber;
                                break;
                            case ProjectModel.SZ_R5:
                            case ProjectModel.SZ_TV:
                            case ProjectModel.NTDF:
                                sensorIdentifier = (int)((WAgvSensor)_sensorWrapper).GetVersion().CanNumber;
                                break;
                        }
                    });
                }
                catch (Exception)
                {
                    _eventAggregator.GetEvent<LEDStatusTaskChangeEvent>().Publish(TaskStatusEnum.TaskPending);
                    LoadingSpinnerViewModel.CloseSpinnerView();
                    throw;
                }

                // Rows are found by matching Parameter with the localized resource text, so those
                // texts must match what InitDataGrid set, and First throws if a row is missing.
                // Only IP address, subnet mask, gateway and port are set; MacAddress is not
                // assigned.
                var netInfo = new WNetworkInformation();
                netInfo.IpAddress = NetworkSettingsModels.Where(p => p.Parameter == Resources.NETWORK_SETTINGS_IP_ADDRESS).Select(p => p.Detail).First();
                netInfo.SubnetMask = NetworkSettingsModels.Where(p => p.Parameter == Resources.NETWORK_SETTINGS_SUBNET_MASK).Select(p => p.Detail).First();
                netInfo.Gateway = NetworkSettingsModels.Where(p => p.Parameter == Resources.NETWORK_SETTINGS_DEFAULT_GATEWAY).Select(p => p.Detail).First();
                // Detail holds the last value the port rule accepted, because a rejected edit
                // throws before _detail changes.
                netInfo.IpPort = Int32.Parse(NetworkSettingsModels.Where(p => p.Parameter == Resources.NETWORK_SETTINGS_PORT).Select(p => p.Detail).First());

                // Any exception from SetNetworkInformation is caught and dropped, so the spinner
                // and the dialog are closed whether or not the write succeeded; only a write that
                // returns publishes the new settings.
                try
                {
                    switch (AppState.Instance.SelectedDevice.ProductType)
                    {
                        case ProjectModel.Perceiver4:
                            ((WRawDataSensor)_sensorWrapper).SetNetworkInformation(netInfo);
                            break;
                        case ProjectModel.WMOptimNX2:
                        case ProjectModel.WMOptlmNV:
                        case ProjectModel.RASTERE3:
                            ((WNavigationSensor)_sensorWrapper).SetNetworkInformation(netInfo);
                            break;
                        case ProjectModel.SZ_R5:
                        case ProjectModel.SZ_TV:
                        case ProjectModel.NTDF:
                            ((WAgvSensor)_sensorWrapper).SetNetworkInformation(netInfo);
                            break;
                    }
                    // The device panels (021, 025) show the new address in their footers.
                    var settings = AppState.Instance.SelectedDevice;
                    _eventAggregator.GetEvent<NetworkSettingsChangeEvent>().Publish(new ConnectionInformation
                    {
                        ProductType = settings.ProductType,
                        Status = settings.Status,
                        ConnectionType = settings.ConnectionType,
                        EthernetConnectionInfo = new EthernetConnectionInfo { Ip = netInfo.IpAddress, Port = netInfo.IpPort },
                        UsbConnectionInfo = settings.UsbConnectionInfo
                    });
                    }
                catch { 
                }

                // Publishes TaskPending, replacing the TaskOngoing status set before the sensor
                // calls.
                await Task.Run(async () =>
                {
                    _eventAggregator.GetEvent<LEDStatusTaskChangeEvent>().Publish(TaskStatusEnum.TaskPending);
                });
                
                LoadingSpinnerViewModel.CloseSpinnerView();

                // Closes the dialog on the UI thread with the Window received as the command
                // parameter.
                System.Windows.Application.Current.Dispatcher.Invoke(() => { Close(parameter); });
            }
        }

        /// <summary>
        /// Tries TCP connections to ipAddress:port up to maxAttempts times, each with a new
        /// TcpClient and a one-second limit. It returns true as soon as successCount of them have
        /// connected, and the successes need not be consecutive. For example, with the defaults,
        /// connects at attempts 2, 7 and 11 return true at attempt 11, while forty timeouts return
        /// false after about forty seconds.
        /// </summary>
        public static async Task<bool> PingIpAddressAsync(string ipAddress, int port, int maxAttempts = 40, int successCount = 3)
        {
            int successfulConnections = 0;
            int attempts = 0;

            while (attempts < maxAttempts)
            {
                attempts++;
                try
                {
                    Console.WriteLine($"Attempt {attempts}: Checking connection to {ipAddress}:{port}...");

                    using (TcpClient tcpClient = new TcpClient())
                    {
                        // Asynchronously attempt to connect with a 1-second timeout
                        var connectTask = tcpClient.ConnectAsync(ipAddress, port);
                        var timeoutTask = Task.Delay(1000); // 1-second timeout

                        // Wait for either the connection or the timeout
                        var completedTask = await Task.WhenAny(connectTask, timeoutTask);

                        if (completedTask == connectTask)
                        {
                            // Connection succeeded within the timeout
                            if (tcpClient.Connected)
                            {
                                Console.WriteLine("Connection succeeded!");
                                successfulConnections++;

                                // Stop early if the required number of successful connections is met
                                if (successfulConnections >= successCount)
                                {
                                    return true;
                                }
                            }
                        }
                        else
                        {
                            // Connection attempt timed out
                            Console.WriteLine("Connection attempt timed out.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Connection failed: {ex.Message}");
                }
            }

            return false;
        }




        /// <summary>
        /// Prints _toPrint, whose rows are the grid's own objects, so the current Detail values are
        /// printed. ShowDialog returns a nullable bool, and a null result counts as cancel.
        /// </summary>
        private void Print(object parameter)
        {
            System.Windows.Controls.PrintDialog pd = new System.Windows.Controls.PrintDialog();
            if ((bool)pd.ShowDialog().GetValueOrDefault())
            {
                var doc = CreateDocument(_toPrint);
                doc.Name = "generated_doc";
                IDocumentPaginatorSource document = doc;
                // The title resource also names the print job.
                pd.PrintDocument(document.DocumentPaginator, Resources.DEVICE_SETTINGS_TITLE);
            }
        }
        /// <summary>
        /// Builds a document with an underlined, italic, bold title paragraph, then one "Parameter:
        /// Detail" paragraph per row with a bold label; an empty list gives the title alone.
        /// </summary>
        private FlowDocument CreateDocument(List<NetworkSettingModel> toPrint)
        {
            var doc = new FlowDocument();

            var section = new Section();

            var paragraph = new Paragraph();
            var bold = new Bold();

            bold.FontFamily = new FontFamily("Avenir");
            bold.Inlines.Add(new Run(Resources.DEVICE_SETTINGS_TITLE));

            Italic italic = new Italic();
            italic.Inlines.Add(bold);

            Underline singleUnderLine = new Underline();
            singleUnderLine.Inlines.Add(italic);

            paragraph.Inlines.Add(singleUnderLine);

            section.Blocks.Add(paragraph);

            foreach (var item in toPrint)
            {
                Paragraph paragraph2 = new Paragraph();
                paragraph2.Margin = new Thickness(0, 0, 0, 2);
                var boldText = new Bold();
                boldText.FontFamily = new FontFamily("Avenir");
                boldText.FontSize = 12;
                boldText.Inlines.Add(new Run(item.Parameter + ": "));
                paragraph2.Inlines.Add(boldText);

                var runtText = new Run(item.Detail);
                runtText.FontFamily = new FontFamily("Avenir");
                runtText.FontSize = 12;
                paragraph2.Inlines.Add(runtText);
                section.Blocks.Add(paragraph2);
            }

            doc.Blocks.Add(section);

            return doc;
        }
    }

}
