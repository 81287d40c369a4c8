/*
 * A view model for the sensor connection dialog, walking the user through three steps (NECESSARY,
 * VIDEO, SENSOR_INSPECTION) that are tracked in one step field and rendered by toggling Visibility
 * properties bound by the view. The constructor fills defaults from global state, then listens for
 * pushed connection information that can switch the form between Ethernet and USB and prefill it.
 * ConnectToDevice builds a ConnectionInformation on a worker task and publishes it through the
 * event aggregator. A status event comes back during that publish, and its handler either shows a
 * message or navigates two Prism regions and closes the dialog. Product ids and display labels
 * convert both ways through the two helpers at the end, and only devices whose vendor id matches
 * the stored default are offered.
 */
using Com.AgvSensorWrapper.Sensor;
using CustomInteractiveMessageBoxPopup.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.AccessControl;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GallaVik;
using GallaVik.Connection;
using GallaVik.Converter;
using GallaVik.Enum;
using GallaVik.GlobalVariables;
using GallaVik.Singletons;
using PelroVo;
using DialogWindow.Dialogs.DialogService;
using LanguageSupport.Properties;
using LoadingSpinner;
using LoadingSpinner.ViewModels;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;

namespace NewProductSelection.ViewModels.AntiCollision
{
    /// <summary>
    /// Dialog view model that raises its own PropertyChanged; every bound setter skips the
    /// notification when the new value equals the stored one.
    /// </summary>
    public class AntiCollisionViewModel : DialogWindow.Dialogs.DialogService.DialogViewModelBase, INotifyPropertyChanged
    {
        private IEventAggregator _eventAggregator;
        private IRegionManager _regionManager;
        public WAgvSensor _sensorWrapper;
        /// <summary>
        /// Current wizard step; Next and Back change it, and LoadNextPopupCommand then shows the
        /// panels and buttons that belong to it.
        /// </summary>
        private GallaVik.Enum.InteratcionTypes CurrentViewVisibility;
        private SubscriptionToken _subscriptionToken;
        private string _ConnectSensorText;
        private string _SelectConnectivityText;
        /// <summary>
        /// Starts collapsed; the constructor sets it from its isChangeTypeVisible argument.
        /// </summary>
        private Visibility _ChangeTypeVisibility = Visibility.Collapsed;
        /// <summary>
        /// Media element assigned from outside; while it is null, Play, Pause and Stop return
        /// without touching the button visibilities.
        /// </summary>
        public MediaElement InstallProcedureVideo { get; set; }
        private Uri _InstallProcedureVideoUri;
        private Visibility _IsPlayButtonVisibility;
        private Visibility _IsPauseButtonVisibility;
        private Visibility _IsStopButtonVisibility;
        private double _Width;
        private double _Height;
        private Visibility _NecessaryViewVisibility;
        private Visibility _VideoViewVisibility;
        private Visibility _IPPortViewVisibility;
        private Visibility _AnimationVisibility;
        private Visibility _BackVideoProcedureVisibility;
        private Visibility _EthernetProtocolVisibility;
        private Visibility _USBProtocolVisibility;
        private Visibility _BackButtonVisibility;
        private Visibility _NextButtonVisibility;
        private Visibility _ConnectButtonVisibility;
        private bool _isConnectButtonEnabled;
        public List<string> ConnectedIpPortData { get; set; }
        /// <summary>
        /// Only the value "CONNECT" has an effect: it makes the constructor switch to the
        /// connect-only layout.
        /// </summary>
        public string _connectionType { get; set; }

        public string ConnectSensorText
        {
            get { return _ConnectSensorText; }
            set { if (_ConnectSensorText != value) { _ConnectSensorText = value; OnPropertyChanged(); } }
        }
        public string SelectConnectivityText
        {
            get { return _SelectConnectivityText; }
            set { if (_SelectConnectivityText != value) { _SelectConnectivityText = value; OnPropertyChanged(); } }
        }
        public Visibility ChangeTypeVisibility
        {
            get { return _ChangeTypeVisibility; }
            set { if (_ChangeTypeVisibility != value) { _ChangeTypeVisibility = value; OnPropertyChanged(); } }
        }
        public Uri InstallProcedureVideoUri
        {
            get { return _InstallProcedureVideoUri; }
            set { if (InstallProcedureVideoUri != value) { _InstallProcedureVideoUri = value; OnPropertyChanged(); } }
        }
        public Visibility IsPlayButtonVisibility
        {
            get { return _IsPlayButtonVisibility; }
            set { if (_IsPlayButtonVisibility != value) { _IsPlayButtonVisibility = value; OnPropertyChanged(); } }
        }
        public Visibility IsPauseButtonVisibility
        {
            get { return _IsPauseButtonVisibility; }
            set { if (_IsPauseButtonVisibility != value) { _IsPauseButtonVisibility = value; OnPropertyChanged(); } }
        }
        public Visibility IsStopButtonVisibility
        {
            get { return _IsStopButtonVisibility; }
            set { if (_IsStopButtonVisibility != value) { _IsStopButtonVisibility = value; OnPropertyChanged(); } }
        }
        public double Width
        {
            get { return _Width; }
            set { if (_Width != value) { _Width = value; OnPropertyChanged(); } }
        }
        public double Height
        {
            get { return _Height; }
            set { if (_Height != value) { _Height = value; OnPropertyChanged(); } }
        }
        public Visibility NecessaryViewVisibility
        {
            get { return _NecessaryViewVisibility; }
            set { if (_NecessaryViewVisibility != value) { _NecessaryViewVisibility = value; OnPropertyChanged(); } }
        }
        /// <summary>
        /// Showing or hiding this panel also drives playback, so any code that changes the step
        /// starts or stops the video as a side effect.
        /// </summary>
        public Visibility VideoViewVisibility
        {
            get { return _VideoViewVisibility; }
            set { if (_VideoViewVisibility != value) { _VideoViewVisibility = value; OnPropertyChanged();
                    // The unset field holds Visible (the enum's zero value), so the first
                    // assignment of Collapsed in InitializePopup counts as a change and calls
                    // Stop, which does nothing while no media element is attached.
                    if (value == Visibility.Collapsed) { Stop(); } else { Play(); }
                }
            }
        }
        public Visibility IPPortViewVisibility
        {
            get { return _IPPortViewVisibility; }
            set { if (_IPPortViewVisibility != value) { _IPPortViewVisibility = value; OnPropertyChanged(); } }
        }
        public Visibility AnimationVisibility
        {
            get { return _AnimationVisibility; }
            set { if (_AnimationVisibility != value) { _AnimationVisibility = value; OnPropertyChanged(); } }
        }
        public Visibility BackVideoProcedureVisibility
        {
            get { return _BackVideoProcedureVisibility; }
            set { if (_BackVideoProcedureVisibility != value) { _BackVideoProcedureVisibility = value; OnPropertyChanged(); } }
        }
        public Visibility EthernetProtocolVisibility
        {
            get { return _EthernetProtocolVisibility; }
            set { if (_EthernetProtocolVisibility != value) { _EthernetProtocolVisibility = value; OnPropertyChanged(); } }
        }
        public Visibility USBProtocolVisibility
        {
            get { return _USBProtocolVisibility; }
            set { if (_USBProtocolVisibility != value) { _USBProtocolVisibility = value; OnPropertyChanged(); } }
        }
        public Visibility BackButtonVisibility
        {
            get { return _BackButtonVisibility; }
            set { if (_BackButtonVisibility != value) { _BackButtonVisibility = value; OnPropertyChanged(); } }
        }
        public Visibility NextButtonVisibility
        {
            get { return _NextButtonVisibility; }
            set { if (_NextButtonVisibility != value) { _NextButtonVisibility = value; OnPropertyChanged(); } }
        }
        public Visibility ConnectButtonVisibility
        {
            get { return _ConnectButtonVisibility; }
            set { if (_ConnectButtonVisibility != value) { _ConnectButtonVisibility = value; OnPropertyChanged(); } }
        }

        public bool IsConnectButtonEnabled
        {
            get { return _isConnectButtonEnabled; }
            set { if (_isConnectButtonEnabled != value) { _isConnectButtonEnabled = value; OnPropertyChanged(); } }
        }

        /// <summary>
        /// The commands exist only after the parameterised constructor runs; the parameterless
        /// constructor leaves them all null.
        /// </summary>
        public DelegateCommand<object> ConnectToDeviceCommand { get; set; }
        public DelegateCommand ProtocolChangeCommand { get; set; }
        public DelegateCommand BackCommand { get; set; }
        public DelegateCommand NextCommand { get; set; }
        public DelegateCommand PlayCommand { get; set; }
        public DelegateCommand PauseCommand { get; set; }
        public DelegateCommand StopCommand { get; set; }
        public DelegateCommand<object> ClosePopup { get; private set; }
        public DelegateCommand<object> ChangeSensorTypeCommand { get; private set; }
        
        /// <summary>
        /// Product type copied into every outgoing ConnectionInformation and published as the new
        /// sensor type once a connection succeeds.
        /// </summary>
        private ProjectModel _productType { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Vendor id used both to filter the USB device scan and as the vendor of an outgoing USB
        /// connection.
        /// </summary>
        private uint defaultVendorId = 6525;
        /// <summary>
        /// Raises PropertyChanged for the given name when anyone is subscribed; every setter in the
        /// class goes through here.
        /// </summary>
        public void OnPropertyChanged(string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Leaves every dependency, command and collection unset, so the dialog logic can't run on
        /// an instance built this way.
        /// </summary>
        public AntiCollisionViewModel()
        {

        }

        #region Anticollision popup view model

        /// <summary>
        /// Order matters: ConnectivityProtocol must exist before InitializeUI writes its
        /// SelectedConnectivity. The connect-only layout is applied after InitializeUI so it
        /// overrides the default panel state. The window size is read from
        /// Application.Current.MainWindow, which must already exist.
        /// </summary>
        public AntiCollisionViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, ProjectModel productType = ProjectModel.ROD_100, string connectionType = null, bool isChangeTypeVisible = false)
        {
            _eventAggregator = eventAggregator;
            _regionManager = regionManager;
            _connectionType = connectionType;
            _productType = productType;
            ConnectivityProtocol = new ConnectivityProtocol();
            ConnectedIpPortData = new List<string>();
            // The video path is built from the application base directory, so the media file must
            // ship in a Medias folder beside the executable.
            InstallProcedureVideoUri = new Uri(AppDomain.CurrentDomain.BaseDirectory + "/Medias/tuto-visioscan-connect.mp4");
            InitializeUI();            
            if (connectionType == "CONNECT")
            {
                // Shows the IP/port panel with the connect button and hides back/next, the same
                // layout InitializePopup already set, and additionally hides the back-to-video
                // control.
                DisplayOnlyConnectPanel();
            }
            // Leaves the change-type control hidden unless the caller asks for it.
            ChangeTypeVisibility = isChangeTypeVisible ? Visibility.Visible : Visibility.Collapsed;
            ClosePopup = new DelegateCommand<object>(CloseCurrentPopup);
            ProtocolChangeCommand = new DelegateCommand(ProtocolChange);
            ConnectToDeviceCommand = new DelegateCommand<object>(ConnectToDevice);
            BackCommand = new DelegateCommand(Back);
            NextCommand = new DelegateCommand(Next);
            ChangeSensorTypeCommand = new DelegateCommand<object>(ChangeSensorType);
            PlayCommand = new DelegateCommand(Play);
            PauseCommand = new DelegateCommand(Pause);
            StopCommand = new DelegateCommand(Stop);
            // Copied once, so later resizing of the main window does not reach these properties.
            Width = Application.Current.MainWindow.Width;
            Height = Application.Current.MainWindow.Height;
            // The subscription is kept for the life of the view model, so every later
            // ConnectionInformationEvent rewrites the form, including the chosen protocol.
            _eventAggregator.GetEvent<ConnectionInformationEvent>().Subscribe(connectionInformation =>
            {
                // Connectability tab update according to project settings
                if (connectionInformation.ConnectionInformation.ConnectionType == ProjectConnectionType.ETH)
                {
                    ConnectivityProtocol.SelectedConnectivity = EnumDescConverter.GetDescription(ImperialEnum.Ethernet);
                    // Prefills the Ethernet fields with the published address and port; the port
                    // number becomes text to match the text box binding.
                    IPAddress = connectionInformation.ConnectionInformation.EthernetConnectionInfo.Ip;
                    PortNumber = connectionInformation.ConnectionInformation.EthernetConnectionInfo.Port.ToString();
                    DisplayEthernetPanel();
                }
                else
                {
                    var allDevices = WCommunication.WUsbCommunication.GetDeviceList();
                    // Scans USB devices, keeps those from the default vendor, turns each product
                    // id into a label and drops ids without one. For example, with devices 0x331
                    // and 0x999 from that vendor, the list holds one label, the one for 0x331.
                    ProductItems = allDevices.Where(d => d.VendorId == defaultVendorId).Select(d => GetProductLabelFromId(d.ProductId)).Where(d => d != null).ToList();
                    ConnectivityProtocol.SelectedConnectivity = EnumDescConverter.GetDescription(ImperialEnum.Usb);
                    // If the published product id has no known label, the selection becomes null.
                    SelectedProductId = GetProductLabelFromId(connectionInformation.ConnectionInformation.UsbConnectionInfo.ProductId);                    
                    DisplayUSBPanel();
                }
            });
        }
        #endregion
        public ConnectivityProtocol ConnectivityProtocol
        {
            get { return _connectivityProtocol; }
            set { if (_connectivityProtocol != value) { _connectivityProtocol = value; OnPropertyChanged(); } }
        }
        public bool ConnectButtonEnabledDisabled
        {
            get { return _connectButtonEnabledDisabled; }
            set { if (_connectButtonEnabledDisabled != value) { _connectButtonEnabledDisabled = value; OnPropertyChanged(); } }
        }
        public int Selected_StopBit
        {
            get { return Selected_StopBit_input; }
            set { if (Selected_StopBit_input != value) { Selected_StopBit_input = value; OnPropertyChanged(); } }
        }
        public int Selected_DataBit
        {
            get { return Selected_DataBit_input; }
            set { if (Selected_DataBit_input != value) { Selected_DataBit_input = value; OnPropertyChanged(); } }
        }
        public int Selected_ParityBit
        {
            get { return Selected_ParityBit_input; }
            set { if (Selected_ParityBit_input != value) { Selected_ParityBit_input = value; OnPropertyChanged(); } }
        }
        /// <summary>
        /// Typed as object so the view can bind any image source; InitializeUI fills these three
        /// with BitmapImage instances from pack URIs.
        /// </summary>
        public object DC_AdapterImage
        {
            get { return _DC_AdapterImage; }
            set { if (_DC_AdapterImage != value) { _DC_AdapterImage = value; OnPropertyChanged(); } }
        }
        public object B_USB_ConnectorImage
        {
            get { return _B_USB_ConnectorImage; }
            set { if (_B_USB_ConnectorImage != value) { _B_USB_ConnectorImage = value; OnPropertyChanged(); } }
        }
        public object PlayVideoImage
        {
            get { return _PlayVideoImage; }
            set { if (_PlayVideoImage != value) { _PlayVideoImage = value; OnPropertyChanged(); } }
        }
        public string IPAddress
        {
            get { return _IPAddress; }
            set { if (_IPAddress != value) { _IPAddress = value; OnPropertyChanged(); } }
        }
        public string PortNumber
        {
            get { return _PortNumber; }
            set { if (_PortNumber != value) { _PortNumber = value; OnPropertyChanged(); } }
        }
        /// <summary>
        /// Display labels, not numeric ids; rebuilt on every USB scan, either in ProtocolChange or
        /// from a pushed connection event.
        /// </summary>
        public List<string> ProductItems
        {
            get { return _productsItems; }
            set { if (_productsItems != value) { _productsItems = value; OnPropertyChanged(); } }
        }
        /// <summary>
        /// Holds a label from ProductItems; ConnectToDevice turns it back into a product id with
        /// GetPrductIdFromLabel.
        /// </summary>
        public string SelectedProductId
        {
            get { return _selectedProductId; }
            set { if (_selectedProductId != value) { _selectedProductId = value; OnPropertyChanged(); } }
        }
        public SolidColorBrush BackgroundColor
        {
            get { return _backgroundColor; }
            set { if (_backgroundColor != value) { _backgroundColor = value; OnPropertyChanged(); } }
        }
        private ConnectivityProtocol _connectivityProtocol;
        private bool _connectButtonEnabledDisabled;
        private int Selected_StopBit_input;
        private int Selected_DataBit_input;
        private int Selected_ParityBit_input;
        private object _DC_AdapterImage;
        private object _B_USB_ConnectorImage;
        private object _PlayVideoImage;
        private string _IPAddress;
        private string _PortNumber;
        private List<string> _productsItems;
        private string _selectedProductId;
        private SolidColorBrush _backgroundColor;

        /// <summary>
        /// Restores the last used IP and port from global state, formats the header texts, selects
        /// Ethernet, loads images, puts the dialog at the connection step and enables the connect
        /// button. It needs ConnectivityProtocol to be non-null.
        /// </summary>
        private void InitializeUI()
        {
            IPAddress = ImperialGlobalVar.LastROD100Ip;
            PortNumber = ImperialGlobalVar.LastROD100Port;
            ConnectSensorText = string.Format(Resources.NEW_PRODUCT_NAVIGATION_CONNECT_SENSOR, Resources.GENERAL_IXMERIX_ROD_100);
            SelectConnectivityText = string.Format(Resources.NEW_PRODUCT_SELECT_CONNECTIVITY, Resources.GENERAL_IXMERIX_ROD_100);
            // Ethernet is the default protocol until the user or a connection event switches it.
            ConnectivityProtocol.SelectedConnectivity = EnumDescConverter.GetDescription(ImperialEnum.Ethernet);
            DC_AdapterImage = new BitmapImage(new Uri("pack://application:,,,/Images/Ethernet_cable.png"));
            B_USB_ConnectorImage = new BitmapImage(new Uri("pack://application:,,,/Images/Power_cable.png"));
            PlayVideoImage = new BitmapImage(new Uri("pack://application:,,,/Images/DeviceConnection.png"));
            InitializePopup();
            DisplayEthernetPanel();
            IsConnectButtonEnabled = true;
            BackgroundColor = (SolidColorBrush)Application.Current.Resources["PopupDisabledBackgroundColor"];
        }

        /// <summary>
        /// The dialog opens at the SENSOR_INSPECTION step, showing only the IP/port panel and
        /// connect button; back and next are hidden, so the earlier steps are not reachable from
        /// here.
        /// </summary>
        private void InitializePopup()
        {
            CurrentViewVisibility = GallaVik.Enum.InteratcionTypes.SENSOR_INSPECTION;
            NecessaryViewVisibility = Visibility.Collapsed;
            VideoViewVisibility = Visibility.Collapsed;
            IPPortViewVisibility = Visibility.Visible;
            ConnectButtonVisibility = Visibility.Visible;
            BackButtonVisibility = Visibility.Collapsed;
            NextButtonVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Hidden, unlike Collapsed, keeps the back-to-video control's layout space so the panel
        /// does not shift.
        /// </summary>
        private void DisplayOnlyConnectPanel()
        {
            NecessaryViewVisibility = Visibility.Collapsed;
            VideoViewVisibility = Visibility.Collapsed;
            IPPortViewVisibility = Visibility.Visible;
            BackVideoProcedureVisibility = Visibility.Hidden;
            NextButtonVisibility = Visibility.Collapsed;
            BackButtonVisibility = Visibility.Collapsed;
            ConnectButtonVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Exactly one protocol panel is visible at a time; this method and DisplayEthernetPanel
        /// are the only places that set both.
        /// </summary>
        private void DisplayUSBPanel()
        {
            EthernetProtocolVisibility = Visibility.Collapsed;
            USBProtocolVisibility = Visibility.Visible;
        }

        private void DisplayEthernetPanel()
        {
            EthernetProtocolVisibility = Visibility.Visible;
            USBProtocolVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Despite the name, this does not advance: it draws whatever step CurrentViewVisibility
        /// already holds, so Next and Back both change the step first and then call it. The
        /// assignment in each branch stores the value it already has. Steps other than these three
        /// leave the view unchanged.
        /// </summary>
        private void LoadNextPopupCommand()
        {
            switch (CurrentViewVisibility)
            {
                case GallaVik.Enum.InteratcionTypes.NECESSARY:
                    CurrentViewVisibility = GallaVik.Enum.InteratcionTypes.NECESSARY;
                    NecessaryViewVisibility = Visibility.Visible;
                    VideoViewVisibility = Visibility.Collapsed;
                    IPPortViewVisibility = Visibility.Collapsed;
                    ConnectButtonVisibility = Visibility.Collapsed;
                    BackButtonVisibility = Visibility.Collapsed;
                    // The first step offers only Next; there is no way back from it.
                    NextButtonVisibility = Visibility.Visible;
                    break;
                case GallaVik.Enum.InteratcionTypes.VIDEO:
                    CurrentViewVisibility = GallaVik.Enum.InteratcionTypes.VIDEO;
                    NecessaryViewVisibility = Visibility.Collapsed;
                    // Making the video panel visible here starts playback through the
                    // VideoViewVisibility setter.
                    VideoViewVisibility = Visibility.Visible;
                    IPPortViewVisibility = Visibility.Collapsed;
                    ConnectButtonVisibility = Visibility.Collapsed;
                    BackButtonVisibility = Visibility.Collapsed;
                    NextButtonVisibility = Visibility.Visible;
                    break;
                case GallaVik.Enum.InteratcionTypes.SENSOR_INSPECTION:
                    CurrentViewVisibility = GallaVik.Enum.InteratcionTypes.SENSOR_INSPECTION;
                    NecessaryViewVisibility = Visibility.Collapsed;
                    VideoViewVisibility = Visibility.Collapsed;
                    IPPortViewVisibility = Visibility.Visible;
                    ConnectButtonVisibility = Visibility.Visible;
                    // Reached through Next, the connection step shows Back, unlike the initial
                    // layout from InitializePopup.
                    BackButtonVisibility = Visibility.Visible;
                    NextButtonVisibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }
        }
        
        private void LoadPreviousPopupCommand()
        {
            switch (CurrentViewVisibility)
            {
                case GallaVik.Enum.InteratcionTypes.NECESSARY:
                    CurrentViewVisibility = GallaVik.Enum.InteratcionTypes.NECESSARY;
                    NecessaryViewVisibility = Visibility.Visible;
                    VideoViewVisibility = Visibility.Collapsed;
                    IPPortViewVisibility = Visibility.Collapsed;
                    break;
                case GallaVik.Enum.InteratcionTypes.SENSOR_INSPECTION:
                    CurrentViewVisibility = GallaVik.Enum.InteratcionTypes.SENSOR_INSPECTION;
                    NecessaryViewVisibility = Visibility.Collapsed;
                    VideoViewVisibility = Visibility.Collapsed;
                    IPPortViewVisibility = Visibility.Visible;
                    break;
                case GallaVik.Enum.InteratcionTypes.VIDEO:
                    CurrentViewVisibility = GallaVik.Enum.InteratcionTypes.VIDEO;
                    NecessaryViewVisibility = Visibility.Collapsed;
                    VideoViewVisibility = Visibility.Visible;
                    IPPortViewVisibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }
        }

        private void CloseCurrentPopup(object parameter)
        {
            // The command parameter is expected to be the dialog Window; any other value becomes
            // null through the as-cast before CloseDialog.
            CloseDialog(parameter as Window);
        }

        private void ChangeSensorType(object parameter)
        {
            // The dialog closes with OK before the product selection dialog opens, so the two are
            // never shown together.
            CloseDialogWithResult(parameter as Window, DialogResult.OK);
            DialogService.OpenDialog(new NewProductSelectionPopupViewModel(_eventAggregator, _regionManager, ProductConnectionTypeEnum.NEW));
        }

        /// <summary>
        /// Compares the selected description with Ethernet's description; any other selection is
        /// handled as USB.
        /// </summary>
        private void ProtocolChange()
        {
            if (ConnectivityProtocol.SelectedConnectivity == EnumDescConverter.GetDescription(GallaVik.Enum.ImperialEnum.Ethernet))
            {
                DisplayEthernetPanel();
                IsConnectButtonEnabled = true;
            }
            else
            {
                // Rescans USB devices each time USB is chosen, using the same vendor filter and
                // label mapping as the constructor's event handler.
                var allDevices = WCommunication.WUsbCommunication.GetDeviceList();
                ProductItems = allDevices.Where(d => d.VendorId == defaultVendorId).Select(d => GetProductLabelFromId(d.ProductId)).Where(d => d != null).ToList();
                DisplayUSBPanel();
                // With no recognised device the connect button is disabled and stays so until the
                // protocol is changed again and a scan finds one.
                if (ProductItems == null || ProductItems.Count == 0)
                {
                    IsConnectButtonEnabled = false;
                    return;
                }
                IsConnectButtonEnabled = true;
            }
        }

        /// <summary>
        /// Handles the status published back while a connection is attempted. The two failure
        /// statuses close the spinner and show a warning or error; Success switches the application
        /// to this product and opens its views. Other statuses do nothing.
        /// </summary>
        private void ConnectDeviceStatusEventHandler(GallaVik.Enum.ConnectionStatus bStatus, object window)
        {
            if (bStatus == GallaVik.Enum.ConnectionStatus.IpCheckFailed)
            {
                LoadingSpinnerViewModel.CloseSpinnerView();
                MessageWindowViewModel.MsgShow(Resources.POPUP_CORRECT_IP_AND_PORT, MessagePopupButtonTypes.OK, MessagePopupTypes.Warning);
            }
            else if (bStatus == GallaVik.Enum.ConnectionStatus.BadTcpSocket)
            {
                LoadingSpinnerViewModel.CloseSpinnerView();
                MessageWindowViewModel.MsgShow(Resources.POPUP_SOCKET_ERROR, MessagePopupButtonTypes.OK, MessagePopupTypes.Error);
            }
            else if (bStatus == GallaVik.Enum.ConnectionStatus.Success)
            {
                // ProductType selection changed
                _eventAggregator.GetEvent<SensorTypeChangeEvent>().Publish(_productType);
                // The sensor type is published before navigation so views that load afterwards see
                // the new product type.
                _eventAggregator.GetEvent<MenuVisibilityEvent>().Publish();

                var region = _regionManager.Regions["SideMainViewRegion"];
                var activeView = region.ActiveViews.FirstOrDefault();
                // Navigates the side region only when the configuration view isn't already active,
                // so an already-shown configuration view is kept as it is.
                if (activeView == null || activeView.GetType().Name != "AnticollisionDeviceConfigurationView")
                {
                    _regionManager.Regions["SideMainViewRegion"].RequestNavigate("AnticollisionDeviceConfigurationView");
                }

                region = _regionManager.Regions["ContentMainViewRegion"];
                activeView = region.ActiveViews.FirstOrDefault();
                
                // Any of these four views counts as already on this product's content, so a user
                // who is already on one of them stays there instead of being sent back to data
                // visualisation.
                var regionViews = new[] { "AnticollisionDataVisualizationView", "AnticollisionFieldmonitoringView", "AnticollisionFieldsettingView", "AnticollisionOutputsettingView" };
                if (activeView == null || !regionViews.Contains(activeView.GetType().Name))
                {
                    _regionManager.Regions["ContentMainViewRegion"].RequestNavigate("AnticollisionDataVisualizationView");
                }

                // Global prefix for the error log report, set only after a successful connection.
                ImperialGlobalVar.ConnectedDeviceTypeForErrorLogReport = "Anticollision_";
                LoadingSpinnerViewModel.CloseSpinnerView();
                // Closing the dialog comes last, after the spinner is closed and navigation has
                // been requested.
                CloseCurrentPopup(window as Window);
            }
        }

        /// <summary>
        /// Runs on the UI thread up to Task.Run. The spinner opens first, so every exit before the
        /// task must close it again.
        /// </summary>
        private void ConnectToDevice(object parameter)
        {
            // Open spinner
            LoadingSpinnerViewModel.OpenSpinnerView();
            // Only Ethernet needs the IP and a port that parses as a number; USB needs neither.
            if (ConnectivityProtocol.SelectedConnectivity == EnumDescConverter.GetDescription(ImperialEnum.Ethernet)
                && (string.IsNullOrEmpty(IPAddress) || !int.TryParse(PortNumber, out _)))
            {
                LoadingSpinnerViewModel.CloseSpinnerView();
                MessageWindowViewModel.MsgShow(Resources.POPUP_CORRECT_IP_AND_PORT, MessagePopupButtonTypes.OK, MessagePopupTypes.Warning);
                return;
            }
            Task.Run(() =>
            {
                // The status listener is registered before the connect event is published and
                // removed right after Publish returns, so only a status raised during that publish
                // reaches ConnectDeviceStatusEventHandler with the window passed as the parameter,
                // on the UI thread, which owns the regions and the window.
                var statusSubscription = _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Subscribe(status =>
                {
                    Application.Current.Dispatcher.Invoke(() => ConnectDeviceStatusEventHandler(status.Status, parameter));
                });
                var connectionInformation = new GallaVik.Connection.ConnectionInformation();
                if (ConnectivityProtocol.SelectedConnectivity == EnumDescConverter.GetDescription(GallaVik.Enum.ImperialEnum.Ethernet))
                {
                    connectionInformation.ConnectionType = ProjectConnectionType.ETH;
                    connectionInformation.EthernetConnectionInfo.Ip = IPAddress;
                    // The port text is parsed here, so "502" becomes 502.
                    connectionInformation.EthernetConnectionInfo.Port = Convert.ToInt32(PortNumber);
                }
                else
                {
                    connectionInformation.ConnectionType = ProjectConnectionType.USB;
                    connectionInformation.UsbConnectionInfo.VendorId = defaultVendorId;
                    // The vendor is always the default vendor id; the product id comes back from
                    // the selected label.
                    connectionInformation.UsbConnectionInfo.ProductId = GetPrductIdFromLabel(SelectedProductId);
                }
                connectionInformation.ProductType = _productType;
                // Stored as the application's selected device before publishing, so listeners
                // handling the connect event can read it.
                AppState.Instance.SelectedDevice = connectionInformation;
                _eventAggregator.GetEvent<ConnectSensorEvent>().Publish(connectionInformation);
                _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Unsubscribe(statusSubscription);
            });
        }               

        #region Command button for popup
        /// <summary>
        /// Moves forward through NECESSARY, VIDEO, SENSOR_INSPECTION; at the last step the step
        /// stays the same and the view is only redrawn.
        /// </summary>
        private void Next()
        {
            switch (CurrentViewVisibility)
            {
                case GallaVik.Enum.InteratcionTypes.NECESSARY:
                    CurrentViewVisibility = GallaVik.Enum.InteratcionTypes.VIDEO;
                    break;
                case GallaVik.Enum.InteratcionTypes.VIDEO:
                    CurrentViewVisibility = GallaVik.Enum.InteratcionTypes.SENSOR_INSPECTION;
                    break;
            }
            LoadNextPopupCommand();
        }
        /// <summary>
        /// Moves backward through the same three steps; from NECESSARY the step stays the same. It
        /// redraws through LoadNextPopupCommand because that method renders the current step rather
        /// than advancing it.
        /// </summary>
        private void Back()
        {
            switch (CurrentViewVisibility)
            {
                case GallaVik.Enum.InteratcionTypes.VIDEO:
                    CurrentViewVisibility = GallaVik.Enum.InteratcionTypes.NECESSARY;
                    break;
                case GallaVik.Enum.InteratcionTypes.SENSOR_INSPECTION:
                    CurrentViewVisibility = GallaVik.Enum.InteratcionTypes.VIDEO;
                    break;
            }
            LoadNextPopupCommand();
        }
        /// <summary>
        /// While playing, Stop and Pause are offered and Play is hidden.
        /// </summary>
        public void Play()
        {
            if (InstallProcedureVideo == null)
                return;
            InstallProcedureVideo.Play();
            IsStopButtonVisibility = Visibility.Visible;
            IsPlayButtonVisibility = Visibility.Collapsed;
            IsPauseButtonVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Stop offers only Play, since the video is back at its start.
        /// </summary>
        public void Stop()
        {
            if (InstallProcedureVideo == null)
                return;
            InstallProcedureVideo.Stop();
            IsStopButtonVisibility = Visibility.Collapsed;
            IsPlayButtonVisibility = Visibility.Visible;
            IsPauseButtonVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// A paused video offers Play to resume and Stop to rewind; Pause itself is hidden.
        /// </summary>
        public void Pause()
        {
            if (InstallProcedureVideo == null)
                return;
            InstallProcedureVideo.Pause();
            IsStopButtonVisibility = Visibility.Visible;
            IsPlayButtonVisibility = Visibility.Visible;
            IsPauseButtonVisibility = Visibility.Collapsed;
        }
        #endregion

        /// <summary>
        /// Maps the two recognised product ids to their display labels and returns null for any
        /// other id; the callers drop or store that null.
        /// </summary>
        private string GetProductLabelFromId(uint productId)
        {
            switch (productId)
            {
                case 0x331: return Resources.CONNECTION_USB_ROD_100;
                case 0x406: return Resources.CONNECTION_USB_VISIOSCAN_AC;
                default: return null;
            }
        }

        /// <summary>
        /// Inverse of GetProductLabelFromId: only the label for 0x331 maps back to 0x331, and every
        /// other value, a null label included, yields 0x406.
        /// </summary>
        private uint GetPrductIdFromLabel(string label)
        {
            if(label == Resources.CONNECTION_USB_ROD_100)
            {
                return 0x331;
            }
            else
            {
                return 0x406;
            }
        }
    }
}
