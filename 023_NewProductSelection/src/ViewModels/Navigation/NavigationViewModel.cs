/*
 * Runs a sensor connection dialog that moves between three steps (a preparation panel, an
 * installation video and the IP/port or USB form) and starts the connection request. The
 * constructor creates the protocol object, fills the remembered address for the product type and
 * shows the Ethernet form at the connection step. It then subscribes to ConnectionInformationEvent
 * so that connection data published elsewhere can refill the form. ProtocolChange swaps the
 * Ethernet and USB panels and rescans USB devices. ConnectToDevice builds a ConnectionInformation
 * on a worker task and publishes it. ConnectDeviceStatusEventHandler turns the returned status
 * into a warning, or into navigation and closing of the dialog.
 */
using GallaVik;
using GallaVik.Connection;
using GallaVik.Converter;
using GallaVik.Enum;
using GallaVik.GlobalVariables;
using GallaVik.SerialPort;
using GallaVik.Singletons;
using PelroVo;
using CustomInteractiveMessageBoxPopup.ViewModels;
using DialogWindow.Dialogs.DialogService;
using LanguageSupport.Properties;
using LoadingSpinner.ViewModels;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WCommunication;
 
 
namespace NewProductSelection.ViewModels.Navigation
{
    public class NavigationViewModel : DialogViewModelBase, INotifyPropertyChanged
    {
        #region global-variable
        /// <summary>
        /// Both services are injected by the main constructor. They publish and subscribe Prism
        /// events and navigate the shell regions once a connection succeeds.
        /// </summary>
        private IEventAggregator _eventAggregator;
        private IRegionManager _regionManager;
        public WNavigationSensor _sensorWrapper;
        /// <summary>
        /// Holds the wizard step. Next and Back change it, and LoadNextPopupCommand reads it to
        /// decide which panels and buttons are shown.
        /// </summary>
        private InteratcionTypes CurrentViewVisibility;
        private SubscriptionToken _subscriptionToken;
        private Uri _installProcedureVideoUri;
        private double _width;
        private double _height;
        /// <summary>
        /// This USB vendor id is used in two places: to filter the detected devices in the product
        /// list, and as UsbConnectionInfo.VendorId in the connect request. Changing it affects
        /// both.
        /// </summary>
        private UInt32 defaultVendorId = 6525;
        /// <summary>
        /// Each Visibility field starts at the enum default, Visible, until a setter assigns it.
        /// For example, the play, pause and stop buttons all stay visible until Play, Pause or Stop
        /// runs with a video attached.
        /// </summary>
        private Visibility _necessaryViewVisibility;
        private Visibility _videoViewVisibility;
        private Visibility _iPPortViewVisibility;
        private Visibility _animationVisibility;
        private Visibility _backVideoProcedureVisibility;
        private Visibility _ethernetProtocolVisibility;
        private Visibility _USBProtocolVisibility;
        private Visibility _backButtonVisibility;
        private Visibility _nextButtonVisibility;
        private Visibility _connectButtonVisibility;
        private Visibility _isPlayButtonVisibility;
        private Visibility _isPauseButtonVisibility;
        private Visibility _isStopButtonVisibility;
        private Visibility _installVideoVisibility;
        private bool _isConnectButtonEnabled = false;
        private string _connectSensorText;
        private string _selectConnectivityText;
        private ConnectivityProtocol _connectivityProtocol;
        private bool _connectButtonEnabledDisabled = false;
        private int Selected_StopBit_input;
        private int Selected_DataBit_input;
        private int Selected_ParityBit_input;
        /// <summary>
        /// This field starts Collapsed, unlike the other Visibility fields. The constructor then
        /// sets it from isChangeTypeVisible.
        /// </summary>
        private Visibility _changeTypeVisibility = Visibility.Collapsed;
        private object _dC_AdapterImage;
        private object _b_USB_ConnectorImage;
        private object _playVideoImage;
        private string _iPAddress;
        private string _portNumber;
        private List<string> _productsItems;
        private string _selectedProductId;
        private SolidColorBrush _backgroundColor;
        /// <summary>
        /// The view assigns this element. Play, Pause and Stop return at once while it is null, so
        /// visibility changes made before the view is attached control no playback.
        /// </summary>
        public MediaElement InstallProcedureVideo { get; set; }
        public List<string> ConnectedIpPortData { get; set; }
        /// <summary>
        /// Only the exact, case-sensitive value "CONNECT" changes the layout. It makes the
        /// constructor call DisplayOnlyConnectPanel. Null or any other string keeps the layout set
        /// by InitializePopup.
        /// </summary>
        public string _connectionType { get; set; }
        /// <summary>
        /// Selects the remembered address and the prompt texts in InitializeUI. It is copied into
        /// ConnectionInformation.ProductType and published with SensorTypeChangeEvent when the
        /// connection succeeds.
        /// </summary>
        private ProjectModel _productType { get; set; }
        public Uri InstallProcedureVideoUri
        {
            get { return _installProcedureVideoUri; }
            set
            {
                // Compares through the getter, so assigning the same Uri instance or an equal Uri
                // raises no change.
                if (InstallProcedureVideoUri != value)
                {
                    _installProcedureVideoUri = value;
                    OnPropertyChanged();
                }
            }
        }
 
        public double Width
        {
            get { return _width; }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    OnPropertyChanged();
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
                    OnPropertyChanged();
                }
            }
        }
 
        public Visibility NecessaryViewVisibility
        {
            get { return _necessaryViewVisibility; }
            set
            {
                if (_necessaryViewVisibility != value)
                {
                    _necessaryViewVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
 
        public Visibility VideoViewVisibility
        {
            get { return _videoViewVisibility; }
            set
            {
                if (_videoViewVisibility != value)
                {
                    _videoViewVisibility = value;
                    OnPropertyChanged();
                    // Showing the video panel also drives playback. Collapsed stops the video, and
                    // Visible or Hidden starts it. For example, InitializePopup changes the field
                    // from its default Visible to Collapsed, which calls Stop; Stop returns early
                    // because no video is attached yet.
                    if (value == Visibility.Collapsed)
                    {
                        Stop();
                    }
                    else
                    {
                        Play();
                    }
                }
            }
        }
 
        public Visibility IPPortViewVisibility
        {
            get { return _iPPortViewVisibility; }
            set
            {
                if (_iPPortViewVisibility != value)
                {
                    _iPPortViewVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
 
        public Visibility AnimationVisibility
        {
            get { return _animationVisibility; }
            set
            {
                if (_animationVisibility != value)
                {
                    _animationVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
 
        public Visibility BackVideoProcedureVisibility
        {
            get { return _backVideoProcedureVisibility; }
            set
            {
                if (_backVideoProcedureVisibility != value)
                {
                    _backVideoProcedureVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
 
        public Visibility EthernetProtocolVisibility
        {
            get { return _ethernetProtocolVisibility; }
            set
            {
                if (_ethernetProtocolVisibility != value)
                {
                    _ethernetProtocolVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
 
        public Visibility USBProtocolVisibility
        {
            get { return _USBProtocolVisibility; }
            set
            {
                if (_USBProtocolVisibility != value)
                {
                    _USBProtocolVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
 
        public Visibility BackButtonVisibility
        {
            get { return _backButtonVisibility; }
            set
            {
                if (_backButtonVisibility != value)
                {
                    _backButtonVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
 
        public Visibility NextButtonVisibility
        {
            get { return _nextButtonVisibility; }
            set
            {
                if (_nextButtonVisibility != value)
                {
                    _nextButtonVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
 
        public Visibility ConnectButtonVisibility
        {
            get { return _connectButtonVisibility; }
            set
            {
                if (_connectButtonVisibility != value)
                {
                    _connectButtonVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
 
        public Visibility IsPlayButtonVisibility
        {
            get { return _isPlayButtonVisibility; }
            set
            {
                if (_isPlayButtonVisibility != value)
                {
                    _isPlayButtonVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
 
        public Visibility IsPauseButtonVisibility
        {
            get { return _isPauseButtonVisibility; }
            set
            {
                if (_isPauseButtonVisibility != value)
                {
                    _isPauseButtonVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
 
        public Visibility IsStopButtonVisibility
        {
            get { return _isStopButtonVisibility; }
            set
            {
                if (_isStopButtonVisibility != value)
                {
                    _isStopButtonVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
 
        public Visibility InstallVideoVisibility
        {
            get { return _installVideoVisibility; }
            set
            {
                if (_installVideoVisibility != value)
                {
                    _installVideoVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
        public Visibility ChangeTypeVisibility
        {
            get
            {
                return _changeTypeVisibility;
            }
            set
            {
                if (_changeTypeVisibility != value)
                {
                    _changeTypeVisibility = value;
                    OnPropertyChanged();
                }
            }
        }
 
        /// <summary>
        /// InitializeUI and the Ethernet branch of ProtocolChange set this to true. The USB branch
        /// clears it when no product from the vendor is detected.
        /// </summary>
        public bool IsConnectButtonEnabled
        {
            get { return _isConnectButtonEnabled; }
            set
            {
                if (_isConnectButtonEnabled != value)
                {
                    _isConnectButtonEnabled = value;
                    OnPropertyChanged();
                }
            }
        }
 
        public DelegateCommand<object> ConnectToDeviceCommand { get; set; }
        public DelegateCommand ProtocolChangeCommand { get; set; }
        public DelegateCommand BackCommand { get; set; }
        public DelegateCommand NextCommand { get; set; }
        public DelegateCommand PlayCommand { get; set; }
        public DelegateCommand PauseCommand { get; set; }
        public DelegateCommand StopCommand { get; set; }
        public DelegateCommand<object> ClosePopup { get; private set; }
        public DelegateCommand<object> ChangeSensorTypeCommand { get; private set; }

        #endregion
        #region Constructor
        /// <summary>
        /// Creates an instance without services, commands, protocol object or video Uri. Only the
        /// other constructor prepares the view model for use.
        /// </summary>
        public NavigationViewModel()
        {
        }
        /// <summary>
        /// The steps run in a set order. ConnectivityProtocol must exist before InitializeUI writes
        /// SelectedConnectivity, and DisplayOnlyConnectPanel must run after InitializeUI so that it
        /// overrides the layout set by InitializePopup.
        /// </summary>
        public NavigationViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, ProjectModel productType = ProjectModel.NAVIGATION, string connectionType = null, bool isChangeTypeVisible = false)
        {
            this._eventAggregator = eventAggregator;
            this._regionManager = regionManager;
            this._connectionType = connectionType;
            this._productType = productType;
            ConnectivityProtocol = new ConnectivityProtocol();
            ConnectedIpPortData = new List<string>();
            // The Uri is built from the application base directory plus a relative media path, so
            // the video file must be deployed next to the executable.
            InstallProcedureVideoUri = new Uri(AppDomain.CurrentDomain.BaseDirectory + "/" + "Medias/tuto-visioscan-connect.mp4");
            InitializeUI();
            if (connectionType == "CONNECT")
            {
                DisplayOnlyConnectPanel();
            }
            ChangeTypeVisibility = isChangeTypeVisible ? Visibility.Visible : Visibility.Collapsed;
            ClosePopup = new DelegateCommand<object>(CloseCurrentPopup);
            ChangeSensorTypeCommand = new DelegateCommand<object>(ChangeSensorType);
            ProtocolChangeCommand = new DelegateCommand(ProtocolChange);
            ConnectToDeviceCommand = new DelegateCommand<object>(ConnectToDevice);
            BackCommand = new DelegateCommand(Back);
            NextCommand = new DelegateCommand(Next);
            PlayCommand = new DelegateCommand(Play);
            PauseCommand = new DelegateCommand(Pause);
            StopCommand = new DelegateCommand(Stop);
            // Copies the main window size once. Later resizes of the main window are not followed,
            // and Application.Current.MainWindow must already exist at this point.
            Width = System.Windows.Application.Current.MainWindow.Width;
            Height = System.Windows.Application.Current.MainWindow.Height;
            // Refills the form from connection data published by other components. The Ethernet
            // type fills the IP and port and shows the Ethernet panel. Any other type is handled
            // as USB: it rescans the devices and selects the published product.
            _eventAggregator.GetEvent<ConnectionInformationEvent>().Subscribe((connectionInformation) =>
            {
                if (connectionInformation.ConnectionInformation.ConnectionType == ProjectConnectionType.Ethernet)
                {
                    ConnectivityProtocol.SelectedConnectivity = EnumDescConverter.GetDescription(ImperialEnum.Ethernet);
                    IPAddress = connectionInformation.ConnectionInformation.EthernetConnectionInfo.Ip;
                    // The Port value is turned into text here because PortNumber is stored as a
                    // string and converted back to an integer only in ConnectToDevice.
                    PortNumber = connectionInformation.ConnectionInformation.EthernetConnectionInfo.Port.ToString();
                    DisplayEthernetPanel();
                }
                else
                {
                    List<WUsbInformation> usbDevice = WUsbCommunication.GetDeviceList();
                    // Keeps only devices with the vendor id and maps their product ids to labels.
                    // Ids that map to null are dropped. For example, two devices with ids
                    // NAVIGATION and RAWDATA give a list holding only the navigation label.
                    this.ProductItems = usbDevice.Where((d) => d.VendorId == defaultVendorId).Select((d) => GetProductLabelFromId(d.ProductId)).Where((d) => d != null).ToList();
                    ConnectivityProtocol.SelectedConnectivity = EnumDescConverter.GetDescription(ImperialEnum.USB);
                    // When the published product id has no label, this becomes null and no product
                    // is selected in the list.
                    SelectedProductId = GetProductLabelFromId(connectionInformation.ConnectionInformation.UsbConnectionInfo.ProductId);
                    DisplayUSBPanel();
                }
            });
        }
        #endregion

        #region Properties
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Setters call this without a name, and there is no CallerMemberName attribute, so the
        /// event carries a null property name. WPF treats a null name as all properties changed, so
        /// every setter refreshes every binding on this view model.
        /// </summary>
        public void OnPropertyChanged(string propertyName = null)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public string ConnectSensorText
        {
            get => _connectSensorText;
            set
            {
                if (_connectSensorText != value)
                {
                    _connectSensorText = value;
                    OnPropertyChanged();
                }
            }
        }
        public string SelectConnectivityText
        {
            get => _selectConnectivityText;
            set
            {
                if (_selectConnectivityText != value)
                {
                    _selectConnectivityText = value;
                    OnPropertyChanged();
                }
            }
        }
        public ConnectivityProtocol ConnectivityProtocol
        {
            get => _connectivityProtocol;
            set
            {
                if (_connectivityProtocol != value)
                {
                    _connectivityProtocol = value;
                    OnPropertyChanged();
                }
            }
        }
        public bool ConnectButtonEnabledDisabled
        {
            get { return _connectButtonEnabledDisabled; }
            set
            {
                if (_connectButtonEnabledDisabled != value)
                {
                    _connectButtonEnabledDisabled = value;
                    OnPropertyChanged();
                }
            }
        }
        public int Selected_StopBit
        {
            get { return Selected_StopBit_input; }
            set
            {
                if (Selected_StopBit_input != value)
                {
                    Selected_StopBit_input = value;
                    OnPropertyChanged();
                }
            }
        }
        public int Selected_DataBit
        {
            get { return Selected_DataBit_input; }
            set
            {
                if (Selected_DataBit_input != value)
                {
                    Selected_DataBit_input = value;
                    OnPropertyChanged();
                }
            }
        }
        public int Selected_ParityBit
        {
            get { return Selected_ParityBit_input; }
            set
            {
                if (Selected_ParityBit_input != value)
                {
                    Selected_ParityBit_input = value;
                    OnPropertyChanged();
                }
            }
        }
        public object DC_AdapterImage
        {
            get => _dC_AdapterImage;
            set
            {
                if (_dC_AdapterImage != value)
                {
                    _dC_AdapterImage = value;
                    OnPropertyChanged();
                }
            }
        }
        public object B_USB_ConnectorImage
        {
            get => _b_USB_ConnectorImage;
            set
            {
                if (_b_USB_ConnectorImage != value)
                {
                    _b_USB_ConnectorImage = value;
                    OnPropertyChanged();
                }
            }
        }
        public object PlayVideoImage
        {
            get => _playVideoImage;
            set
            {
                if (_playVideoImage != value)
                {
                    _playVideoImage = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// The raw text is stored without validation. ConnectToDevice rejects only a null or empty
        /// value.
        /// </summary>
        public string IPAddress
        {
            get => _iPAddress;
            set
            {
                if (_iPAddress != value)
                {
                    _iPAddress = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Kept as text for the input box. ConnectToDevice rejects text that is not a number and
        /// converts the value with Convert.ToInt32 when it builds the request.
        /// </summary>
        public string PortNumber
        {
            get => _portNumber;
            set
            {
                if (_portNumber != value)
                {
                    _portNumber = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Compared by reference. Each rescan builds a new list, so every rescan raises a change
        /// even when the items are the same.
        /// </summary>
        public List<string> ProductItems
        {
            get => _productsItems;
            set
            {
                if (_productsItems != value)
                {
                    _productsItems = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Holds a display label produced by GetProductLabelFromId, not a numeric id.
        /// GetPrductIdFromLabel maps it back to an id when the connect request is built.
        /// </summary>
        public string SelectedProductId
        {
            get => _selectedProductId;
            set
            {
                if (_selectedProductId != value)
                {
                    _selectedProductId = value;
                    OnPropertyChanged();
                }
            }
        }
        public SolidColorBrush BackgroundColor
        {
            get => _backgroundColor;
            set
            {
                if (_backgroundColor != value)
                {
                    _backgroundColor = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Resets the form to its starting state. Ethernet is selected, and for ROD300 or ROD500
        /// the IP, port and prompt texts are taken from the last-used global values. Any other
        /// product type, including the NAVIGATION default, matches neither branch and leaves those
        /// four properties null.
        /// </summary>
        private void InitializeUI()
        {
            ConnectivityProtocol.SelectedConnectivity = EnumDescConverter.GetDescription(ImperialEnum.Ethernet);
            if (_productType == ProjectModel.ROD300)
            {
                IPAddress = ImperialGlobalVar.LastROD300Ip;
                PortNumber = ImperialGlobalVar.LastROD300Port;
                // Inserts the product name into the localized templates for the heading and the
                // connectivity prompt.
                ConnectSensorText = string.Format(Resources.NEW_PRODUCT_NAVIGATION_CONNECT_SENSOR, Resources.GENERAL_IXMERIX_ROD_300);
                SelectConnectivityText = string.Format(Resources.NEW_PRODUCT_SELECT_CONNECTIVITY, Resources.GENERAL_IXMERIX_ROD_300);
            }
            else if (_productType == ProjectModel.ROD500)
            {
                IPAddress = ImperialGlobalVar.LastROD500Ip;
                PortNumber = ImperialGlobalVar.LastRod500Port;
                ConnectSensorText = string.Format(Resources.NEW_PRODUCT_NAVIGATION_CONNECT_SENSOR, Resources.GENERAL_IXMERIX_ROD_500);
                SelectConnectivityText = string.Format(Resources.NEW_PRODUCT_SELECT_CONNECTIVITY, Resources.GENERAL_IXMERIX_ROD_500);
            }
            InstallVideoVisibility = Visibility.Collapsed;
            // Pack URIs load images compiled as resources into the application assembly. A missing
            // resource fails when the bitmap is created.
            DC_AdapterImage = new BitmapImage(new Uri("pack://application:,,,/Images/Ethernet_cable.png"));
            B_USB_ConnectorImage = new BitmapImage(new Uri("pack://application:,,,/Images/Power_cable.png"));
            PlayVideoImage = new BitmapImage(new Uri("pack://application:,,,/Images/DeviceConnection.png"));
            // Runs before DisplayEthernetPanel, so the dialog opens on the connection step with
            // the Ethernet form visible.
            InitializePopup();
            DisplayEthernetPanel();
            IsConnectButtonEnabled = true;
            // The brush is read from application resources by key. The key must name a
            // SolidColorBrush, or the cast throws.
            BackgroundColor = (SolidColorBrush)System.Windows.Application.Current.Resources["PopupDisabledBackgroundColor"];
        }

        /// <summary>
        /// Sets the step to PerformConnection, so the dialog skips the preparation and video steps
        /// on open. The Back and Next buttons stay hidden.
        /// </summary>
        private void InitializePopup()
        {
            CurrentViewVisibility = InteratcionTypes.PerformConnection;
            NecessaryViewVisibility = Visibility.Collapsed;
            VideoViewVisibility = Visibility.Collapsed;
            IPPortViewVisibility = Visibility.Visible;
            ConnectButtonVisibility = Visibility.Visible;
            BackButtonVisibility = Visibility.Collapsed;
            NextButtonVisibility = Visibility.Collapsed;
        }
        #endregion

        #region Helper
        /// <summary>
        /// Shows the same panels and buttons as InitializePopup and leaves the step unchanged. It
        /// also sets the video-procedure back link to Hidden, which keeps its layout space but
        /// shows nothing.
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
        /// The USB and Ethernet panels are always set as a pair, so only one protocol form is
        /// visible at a time.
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
        /// Applies the full layout of panels and buttons for the step already stored, and reassigns
        /// the same step. Next and Back both call it after they move the step. For example, Next
        /// from NecessaryViewRequest gives RealistaionDisplayed, and this method then shows the
        /// video panel, whose setter starts playback.
        /// </summary>
        private void LoadNextPopupCommand()
        {
            switch (CurrentViewVisibility)
            {
                case InteratcionTypes.NecessaryViewRequest:
                    CurrentViewVisibility = InteratcionTypes.NecessaryViewRequest;
                    NecessaryViewVisibility = Visibility.Visible;
                    VideoViewVisibility = Visibility.Collapsed;
                    IPPortViewVisibility = Visibility.Collapsed;
                    ConnectButtonVisibility = Visibility.Collapsed;
                    BackButtonVisibility = Visibility.Collapsed;
                    NextButtonVisibility = Visibility.Visible;
                    break;
                case InteratcionTypes.RealistaionDisplayed:
                    CurrentViewVisibility = InteratcionTypes.RealistaionDisplayed;
                    NecessaryViewVisibility = Visibility.Collapsed;
                    VideoViewVisibility = Visibility.Visible;
                    IPPortViewVisibility = Visibility.Collapsed;
                    ConnectButtonVisibility = Visibility.Collapsed;
                    BackButtonVisibility = Visibility.Visible;
                    NextButtonVisibility = Visibility.Visible;
                    break;
                case InteratcionTypes.PerformConnection:
                    CurrentViewVisibility = InteratcionTypes.PerformConnection;
                    NecessaryViewVisibility = Visibility.Collapsed;
                    VideoViewVisibility = Visibility.Collapsed;
                    IPPortViewVisibility = Visibility.Visible;
                    ConnectButtonVisibility = Visibility.Visible;
                    BackButtonVisibility = Visibility.Visible;
                    NextButtonVisibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Unlike LoadNextPopupCommand, this sets only the three content panels for the current
        /// step and leaves the button visibility as it is.
        /// </summary>
        private void LoadPreviousPopupCommand()
        {
            switch (CurrentViewVisibility)
            {
                case InteratcionTypes.NecessaryViewRequest:
                    CurrentViewVisibility = InteratcionTypes.NecessaryViewRequest;
                    NecessaryViewVisibility = Visibility.Visible;
                    VideoViewVisibility = Visibility.Collapsed;
                    IPPortViewVisibility = Visibility.Collapsed;
                    break;
                case InteratcionTypes.PerformConnection:
                    CurrentViewVisibility = InteratcionTypes.PerformConnection;
                    NecessaryViewVisibility = Visibility.Collapsed;
                    VideoViewVisibility = Visibility.Collapsed;
                    IPPortViewVisibility = Visibility.Visible;
                    break;
                case InteratcionTypes.RealistaionDisplayed:
                    CurrentViewVisibility = InteratcionTypes.RealistaionDisplayed;
                    NecessaryViewVisibility = Visibility.Collapsed;
                    VideoViewVisibility = Visibility.Visible;
                    IPPortViewVisibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The command parameter is expected to be the dialog Window. Any other object is passed on
        /// as null by the as cast.
        /// </summary>
        private void CloseCurrentPopup(object parameter)
        {
            CloseDialogWithResult(parameter as Window, DialogResult.APPLIED);
        }
        /// <summary>
        /// Closes this dialog first, then opens a new product selection dialog in Connect mode with
        /// the same event aggregator and region manager.
        /// </summary>
        private void ChangeSensorType(object parameter)
        {
            CloseDialogWithResult(parameter as Window, DialogResult.APPLIED);
            DialogService.OpenDialog(new NewProductSelectionPopupViewModel(_eventAggregator, _regionManager, ProductConnectionTypeEnum.Connect));
        }
        /// <summary>
        /// The selection is compared as a description string. Anything other than the Ethernet
        /// description is handled as USB, which rescans the devices on every switch. For example,
        /// with no detected product from the vendor the list is empty and Connect is disabled.
        /// </summary>
        private void ProtocolChange()
        {
            if (ConnectivityProtocol.SelectedConnectivity == EnumDescConverter.GetDescription(ImperialEnum.Ethernet))
            {
                DisplayEthernetPanel();
                IsConnectButtonEnabled = true;
            }
            else
            {
                List<WUsbInformation> usbDevice = WUsbCommunication.GetDeviceList();
                ProductItems = usbDevice.Where((d) => d.VendorId == defaultVendorId).Select((d) => GetProductLabelFromId(d.ProductId)).Where((d) => d != null).ToList();
                DisplayUSBPanel();
                if (this.ProductItems == null || this.ProductItems.Count == 0)
                {
                    IsConnectButtonEnabled = false;
                }
                else
                {
                    IsConnectButtonEnabled = true;
                }
            }
        }
        /// <summary>
        /// Only three statuses are handled; any other value falls through with no action. Both
        /// error statuses close the spinner before showing their message box.
        /// </summary>
        private void ConnectDeviceStatusEventHandler(ConnectionStatus bStatus, object window)
        {
            if (bStatus == ConnectionStatus.ConnectionError)
            {
                LoadingSpinnerViewModel.CloseSpinnerView();
                MessageWindowViewModel.MsgShow(Resources.POPUP_CORRECT_IP_AND_PORT, MessagePopupButtonTypes.OK, MessagePopupTypes.Warning);
            }
            else if (bStatus == ConnectionStatus.SocketInUse)
            {
                LoadingSpinnerViewModel.CloseSpinnerView();
                MessageWindowViewModel.MsgShow(Resources.POPUP_SOCKET_ERROR, MessagePopupButtonTypes.OK, MessagePopupTypes.ConnectionFailure);
            }
            else if (bStatus == ConnectionStatus.Connected)
            {
                // On success, the sensor type and menu events are published first. Then the side
                // and content regions are navigated by name, and those names must match regions
                // registered in the shell. The dialog closes last with OPENED.
                _eventAggregator.GetEvent<SensorTypeChangeEvent>().Publish(_productType);
                _eventAggregator.GetEvent<MenuVisibilityEvent>().Publish();
                _regionManager.Regions["SideMainViewRegion"].RequestNavigate(new Uri("NavigationDeviceConfigurationView", UriKind.Relative));
                _regionManager.Regions["ContentMainViewRegion"].RequestNavigate(new Uri("RawdataDataVisualizationView", UriKind.Relative));
                ImperialGlobalVar.ConnectedDeviceTypeForErrorLogReport = "Navigation_";
                LoadingSpinnerViewModel.CloseSpinnerView();
                CloseDialogWithResult(window as Window, DialogResult.OPENED);
            }
        }
        /// <summary>
        /// Opens the spinner first. Each exit path closes it: here on a validation failure, or
        /// later in ConnectDeviceStatusEventHandler. Only Ethernet needs a non-empty IPAddress and
        /// a PortNumber that parses as a number; USB needs neither.
        /// </summary>
        private void ConnectToDevice(object parameter)
        {
            LoadingSpinnerViewModel.OpenSpinnerView();
            if (ConnectivityProtocol.SelectedConnectivity == EnumDescConverter.GetDescription(ImperialEnum.Ethernet)
                && (string.IsNullOrEmpty(IPAddress) || !int.TryParse(PortNumber, out _)))
            {
                LoadingSpinnerViewModel.CloseSpinnerView();
                MessageWindowViewModel.MsgShow(Resources.POPUP_CORRECT_IP_AND_PORT, MessagePopupButtonTypes.OK, MessagePopupTypes.Warning);
                return;
            }
            // Runs on a thread-pool task. The status subscription is registered before
            // ConnectSensorEvent is published, so a status published while that event is being
            // handled reaches ConnectDeviceStatusEventHandler, on the UI thread, which owns the
            // regions and the window. The subscription is removed as soon as Publish returns.
            Task.Run(() =>
            {
                SubscriptionToken subscriptionToken = _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Subscribe((status) =>
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() => ConnectDeviceStatusEventHandler(status.Status, parameter as Window));
                });
                ConnectionInformation connectionInformation = new ConnectionInformation();
                if (ConnectivityProtocol.SelectedConnectivity == EnumDescConverter.GetDescription(ImperialEnum.Ethernet))
                {
                    connectionInformation.ConnectionType = ProjectConnectionType.Ethernet;
                    connectionInformation.EthernetConnectionInfo.Ip = IPAddress;
                    // Convert.ToInt32 accepts surrounding whitespace, so " 502 " gives 502.
                    // Text such as "80a" was already refused before the task.
                    connectionInformation.EthernetConnectionInfo.Port = Convert.ToInt32(PortNumber);
                }
                else
                {
                    connectionInformation.ConnectionType = ProjectConnectionType.USB;
                    connectionInformation.UsbConnectionInfo.VendorId = defaultVendorId;
                    // Turns the selected label back into a product id. A null or unknown label
                    // gives the fixed fallback value returned by GetPrductIdFromLabel.
                    connectionInformation.UsbConnectionInfo.ProductId = GetPrductIdFromLabel(SelectedProductId);
                }
                connectionInformation.ProductType = _productType;
                // Stored in the shared application state before publishing, so subscribers of
                // ConnectSensorEvent can read the selected device.
                AppState.Instance.SelectedDevice = connectionInformation;
                _eventAggregator.GetEvent<ConnectSensorEvent>().Publish(connectionInformation);
                _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Unsubscribe(subscriptionToken);
            });
        }
        /// <summary>
        /// Moves forward through NecessaryViewRequest, RealistaionDisplayed and PerformConnection.
        /// At PerformConnection the step stays the same, and the layout is only reapplied.
        /// </summary>
        private void Next()
        {
            switch (CurrentViewVisibility)
            {
                case InteratcionTypes.NecessaryViewRequest:
                    CurrentViewVisibility = InteratcionTypes.RealistaionDisplayed;
                    break;
                case InteratcionTypes.RealistaionDisplayed:
                    CurrentViewVisibility = InteratcionTypes.PerformConnection;
                    break;
                default:
                    break;
            }
            LoadNextPopupCommand();
        }
        /// <summary>
        /// Moves one step backward and stays at NecessaryViewRequest. It reuses
        /// LoadNextPopupCommand because that method sets the complete layout for whatever step is
        /// stored.
        /// </summary>
        private void Back()
        {
            switch (CurrentViewVisibility)
            {
                case InteratcionTypes.RealistaionDisplayed:
                    CurrentViewVisibility = InteratcionTypes.NecessaryViewRequest;
                    break;
                case InteratcionTypes.PerformConnection:
                    CurrentViewVisibility = InteratcionTypes.RealistaionDisplayed;
                    break;
                default:
                    break;
            }
            LoadNextPopupCommand();
        }
        /// <summary>
        /// Playing shows Pause and Stop and hides Play. Stop below is the reverse, and Pause shows
        /// both Play and Stop.
        /// </summary>
        public void Play()
        {
            if (InstallProcedureVideo is null)
            {
                return;
            }
            InstallProcedureVideo.Play();
            IsStopButtonVisibility = Visibility.Visible;
            IsPlayButtonVisibility = Visibility.Collapsed;
            IsPauseButtonVisibility = Visibility.Visible;
        }
        public void Stop()
        {
            if (InstallProcedureVideo is null)
            {
                return;
            }
            InstallProcedureVideo.Stop();
            IsStopButtonVisibility = Visibility.Collapsed;
            IsPlayButtonVisibility = Visibility.Visible;
            IsPauseButtonVisibility = Visibility.Collapsed;
        }
        public void Pause()
        {
            if (InstallProcedureVideo is null)
            {
                return;
            }
            InstallProcedureVideo.Pause();
            IsStopButtonVisibility = Visibility.Visible;
            IsPlayButtonVisibility = Visibility.Visible;
            IsPauseButtonVisibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Returns a localized label only for NAVIGATION, ROD300 and ROD500. RAWDATA, ROD100 and
        /// unknown ids give null, which the device lists filter out.
        /// </summary>
        private string GetProductLabelFromId(UInt32 productId)
        {
            switch (productId)
            {
                case (UInt32)ProductId.NAVIGATION: return Resources.GENERAL_TYPE_NAVIGATION;
                case (UInt32)ProductId.RAWDATA: return null;
                case (UInt32)ProductId.ROD100: return null;
                case (UInt32)ProductId.ROD300: return Resources.GENERAL_IXMERIX_ROD_300;
                case (UInt32)ProductId.ROD500: return Resources.GENERAL_IXMERIX_ROD_500;
            };

            return null;
        }
        /// <summary>
        /// Compares the label with each localized name in turn, and the first match wins. A label
        /// that matches none, including null, returns 1030.
        /// </summary>
        private UInt32 GetPrductIdFromLabel(string label)
        {
            if (label == Resources.GENERAL_TYPE_NAVIGATION)
            {
                return (UInt32)ProductId.NAVIGATION;
            }

            if (label == Resources.GENERAL_TYPE_RAWDATA)
            {
                return (UInt32)ProductId.RAWDATA;
            }

            if (label == Resources.GENERAL_IXMERIX_ROD_100)
            {
                return (UInt32)ProductId.ROD100;
            }

            if (label == Resources.GENERAL_IXMERIX_ROD_300)
            {
                return (UInt32)ProductId.ROD300;
            }

            if (label == Resources.GENERAL_IXMERIX_ROD_500)
            {
                return (UInt32)ProductId.ROD500;
            }

            return 1030;
        }
        #endregion
    }
}
