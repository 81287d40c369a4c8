/*
 * Drives a step-by-step wizard for connecting a raw-data sensor. The wizard moves from a
 * requirements panel to an installation video and then to a connection panel, and each step is
 * shown by toggling bound Visibility properties. A single step marker records the current step.
 * Next and Back move that marker and then reapply the panel and button visibilities for the new
 * step. The connection panel offers Ethernet (IP address and port) or USB (a detected device), and
 * connecting publishes a ConnectSensorEvent on a background task. A status event then either shows
 * a warning or error, or switches the sensor type, navigates the main regions to the raw-data
 * views and closes the dialog.
 */
using GallaVik;
using GallaVik.Connection;
using GallaVik.Converter;
using GallaVik.Enum;
using GallaVik.GlobalVariables;
using GallaVik.Singletons;
using CustomInteractiveMessageBoxPopup.ViewModels;
using DialogWindow;
using DialogWindow.Dialogs;
using DialogWindow.Dialogs.DialogService;
using LoadingSpinner.ViewModels;
using LanguageSupport.Properties;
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
using PelroVo;

namespace NewProductSelection.ViewModels.Rawdata
{
    /// <summary>
    /// Dialog view model whose private CurrentViewVisibility field is the wizard's step marker.
    /// Only Next, Back and InitializePopup change it; the Load…PopupCommand methods read it to
    /// choose which panels and buttons are visible.
    /// </summary>
    public class RawdataViewModel : DialogViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Variable event aggregator
        /// </summary>
        IEventAggregator _eventAggregator;

        /// <summary>
        /// Variable region manager
        /// </summary>
        IRegionManager _regionManager;

        /// <summary>
        /// current in teraction
        /// </summary>
        InteratcionTypes CurrentViewVisibility;




        /// <summary>
        /// Heading text, built once in InitializeUI by inserting the raw-data type name into a
        /// localized format string.
        /// </summary>
        private string _connectSensorText;

        public string ConnectSensorText
        {
            get
            {
                return _connectSensorText;
            }
            set
            {
                if (_connectSensorText != value)
                {
                    _connectSensorText = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _selectConnectivityText;

        public string SelectConnectivityText
        {
            get
            {
                return _selectConnectivityText;
            }
            set
            {
                if (_selectConnectivityText != value)
                {
                    _selectConnectivityText = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Dialog size, copied once from the main window in the constructor. Later resizes of the
        /// main window do not update it.
        /// </summary>
        private double _width;

        public double Width
        {
            get
            {
                return _width;
            }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    OnPropertyChanged();
                }
            }
        }


        private double _height;

        public double Height
        {
            get
            {
                return _height;
            }
            set
            {
                if (_height != value)
                {
                    _height = value;
                    OnPropertyChanged();
                }
            }
        }


        private Visibility _necessaryViewVisibility;

        public Visibility NecessaryViewVisibility
        {
            get
            {
                return _necessaryViewVisibility;
            }
            set
            {
                if (_necessaryViewVisibility != value)
                {
                    _necessaryViewVisibility = value;
                    OnPropertyChanged();
                }
            }

        }

        private Visibility _videoViewVisibility;

        public Visibility VideoViewVisibility
        {
            get
            {
                return _videoViewVisibility;
            }
            set
            {
                if (_videoViewVisibility != value)
                {
                    _videoViewVisibility = value;
                    OnPropertyChanged();
                    // Showing or hiding the video panel also starts or stops playback. Any step
                    // change that touches VideoViewVisibility therefore plays or stops the video.
                    // Both calls do nothing until the view has assigned InstallProcedureVideo.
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


        private Visibility _iPPortViewVisibility;

        public Visibility IPPortViewVisibility
        {
            get
            {
                return _iPPortViewVisibility;
            }
            set
            {
                if (_iPPortViewVisibility != value)
                {
                    _iPPortViewVisibility = value;
                    OnPropertyChanged();
                }
            }

        }

        private Visibility _animationVisibility;

        public Visibility AnimationVisibility
        {
            get
            {
                return _animationVisibility;
            }
            set
            {
                if (_animationVisibility != value)
                {
                    _animationVisibility = value;
                    OnPropertyChanged();
                }
            }

        }


        private Visibility _backVideoProcedureVisibility;

        public Visibility BackVideoProcedureVisibility
        {
            get
            {
                return _backVideoProcedureVisibility;
            }
            set
            {
                if (_backVideoProcedureVisibility != value)
                {
                    _backVideoProcedureVisibility = value;
                    OnPropertyChanged();
                }
            }

        }

        private Visibility _ethernetProtocolVisibility;

        public Visibility EthernetProtocolVisibility
        {
            get
            {
                return _ethernetProtocolVisibility;
            }
            set
            {
                if (_ethernetProtocolVisibility != value)
                {
                    _ethernetProtocolVisibility = value;
                    OnPropertyChanged();
                }
            }

        }

        private Visibility _USBProtocolVisibility;

        public Visibility USBProtocolVisibility
        {
            get
            {
                return _USBProtocolVisibility;
            }
            set
            {
                if (_USBProtocolVisibility != value)
                {
                    _USBProtocolVisibility = value;
                    OnPropertyChanged();
                }
            }

        }

        private Visibility _backButtonVisibility;

        public Visibility BackButtonVisibility
        {
            get
            {
                return _backButtonVisibility;
            }
            set
            {
                if (_backButtonVisibility != value)
                {
                    _backButtonVisibility = value;
                    OnPropertyChanged();
                }
            }

        }

        private Visibility _nextButtonVisibility;

        public Visibility NextButtonVisibility
        {
            get
            {
                return _nextButtonVisibility;
            }
            set
            {
                if (_nextButtonVisibility != value)
                {
                    _nextButtonVisibility = value;
                    OnPropertyChanged();
                }
            }

        }

        private Visibility _connectButtonVisibility;

        public Visibility ConnectButtonVisibility
        {
            get
            {
                return _connectButtonVisibility;
            }
            set
            {
                if (_connectButtonVisibility != value)
                {
                    _connectButtonVisibility = value;
                    OnPropertyChanged();
                }
            }

        }

        private Visibility _isPlayButtonVisibility;

        public Visibility IsPlayButtonVisibility
        {
            get
            {
                return _isPlayButtonVisibility;
            }
            set
            {
                if (_isPlayButtonVisibility != value)
                {
                    _isPlayButtonVisibility = value;
                    OnPropertyChanged();
                }
            }

        }

        private Visibility _isPauseButtonVisibility;

        public Visibility IsPauseButtonVisibility
        {
            get
            {
                return _isPauseButtonVisibility;
            }
            set
            {
                if (_isPauseButtonVisibility != value)
                {
                    _isPauseButtonVisibility = value;
                    OnPropertyChanged();
                }
            }

        }

        private Visibility _isStopButtonVisibility;

        public Visibility IsStopButtonVisibility
        {
            get
            {
                return _isStopButtonVisibility;
            }
            set
            {
                if (_isStopButtonVisibility != value)
                {
                    _isStopButtonVisibility = value;
                    OnPropertyChanged();
                }
            }

        }

        /// <summary>
        /// Starts Collapsed. The full constructor overwrites it from its isChangeTypeVisible
        /// argument.
        /// </summary>
        private Visibility _changeTypeVisibility = Visibility.Collapsed;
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
        /// Bound to the Connect button's enabled state. ProtocolChange sets it false when USB is
        /// chosen and no matching device is found, and true otherwise.
        /// </summary>
        private bool _isConnectButtonEnabled;

        public bool IsConnectButtonEnabled
        {
            get
            {
                return _isConnectButtonEnabled;
            }
            set
            {
                if (_isConnectButtonEnabled != value)
                {
                    _isConnectButtonEnabled = value;
                    OnPropertyChanged();
                }
            }

        }

        /// <summary>
        /// The command parameter is the dialog window. It is passed on to the status handler so a
        /// successful connection can close the window.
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
        public List<string> ConnectedIpPortData { get; set; }
        /// <summary>
        /// Media element for the installation video, assigned from outside this class. Play, Pause
        /// and Stop check it for null and do nothing while it is unset.
        /// </summary>
        public MediaElement InstallProcedureVideo { get; set; }
        public string _connectionType { get; set; }
        /// <summary>
        /// Vendor id used in two places: to filter enumerated USB devices in ProtocolChange and in
        /// the ConnectionInformation subscription, and as the vendor id in a USB connect request.
        /// </summary>
        private uint defaultVendorId = 8545;


        /// <summary>
        /// Leaves the services, ConnectivityProtocol and every command unassigned. Only the full
        /// constructor builds a usable wizard.
        /// </summary>
        public RawdataViewModel() : base()
        {

        }

        /// <summary>
        /// Stores the services and creates the protocol holder before InitializeUI runs, because
        /// InitializeUI writes ConnectivityProtocol.SelectedConnectivity. connectionType "CONNECT"
        /// skips straight to the connection panel. isChangeTypeVisible controls whether the
        /// change-sensor-type option is shown.
        /// </summary>
        public RawdataViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, string connectionType = null, bool isChangeTypeVisible = false)
        {
            _eventAggregator = eventAggregator;
            _regionManager = regionManager;
            _connectionType = connectionType;
            ConnectivityProtocol = new ConnectivityProtocol();
            ConnectedIpPortData = new List<string>();


            // Must run after ConnectivityProtocol is created and before the "CONNECT" check, so
            // that DisplayOnlyConnectPanel can override the default first-step panels set here.
            InitializeUI();

            // Only the exact string "CONNECT" matters. Any other value, including null, leaves the
            // wizard on its first step. CurrentViewVisibility stays RequireForDemo even though the
            // connection panel is shown.
            if (connectionType == "CONNECT")
            {
                DisplayOnlyConnectPanel();
            }
            ChangeTypeVisibility = isChangeTypeVisible ? Visibility.Visible : Visibility.Collapsed;
            ClosePopup = new DelegateCommand<Object>(CloseCurrentPopup);
            ProtocolChangeCommand = new DelegateCommand(ProtocolChange);
            ConnectToDeviceCommand = new DelegateCommand<Object>(ConnectToDevice);
            BackCommand = new DelegateCommand(Back);
            NextCommand = new DelegateCommand(Next);
            PlayCommand = new DelegateCommand(Play);
            PauseCommand = new DelegateCommand(Pause);
            StopCommand = new DelegateCommand(Stop);
            ChangeSensorTypeCommand = new DelegateCommand<object>(ChangeSensorType);
            Width = Application.Current.MainWindow.Width;
            Height = Application.Current.MainWindow.Height;

            // Prefills the connection panel when a ConnectionInformationEvent arrives. For
            // Ethernet it copies the IP and port and shows the Ethernet panel. Any other
            // connection type is treated as USB: connected devices are enumerated again and the
            // published product id is selected.
            _eventAggregator.GetEvent<ConnectionInformationEvent>().Subscribe((connectionInformation) =>
            {
                if (connectionInformation.ConnectionInformation.ConnectionType == ProjectConnectionType.Ethernet)
                {
                    ConnectivityProtocol.SelectedConnectivity = EnumDescConverter.GetDescription(ImperialEnum.Ethernet);
                    IPAddress = connectionInformation.ConnectionInformation.EthernetConnectionInfo.Ip;
                    PortNumber = connectionInformation.ConnectionInformation.EthernetConnectionInfo.Port.ToString();
                    DisplayEthernetPanel();
                }
                else
                {
                    // Same filter as in ProtocolChange: only devices with the default vendor id
                    // whose product id maps to a label are kept. This handler does not update
                    // IsConnectButtonEnabled.
                    List<WUsbInformation> usbDev = WUsbCommunication.GetDeviceList();

                    ProductItems = usbDev.Where(d => d.VendorId == defaultVendorId).Select(d => GetProductLabelFromId(d.ProductId)).Where(d => d != null).ToList();

                    ConnectivityProtocol.SelectedConnectivity = EnumDescConverter.GetDescription(ImperialEnum.USB);
                    // Yields null when the published product id has no label. In that case no
                    // product is selected.
                    SelectedProductId = GetProductLabelFromId(connectionInformation.ConnectionInformation.UsbConnectionInfo.ProductId);
                    DisplayUSBPanel();
                }
            });
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setters call this without an argument, so propertyName is null. WPF treats a null name
        /// as "all properties changed" and refreshes every binding on this object.
        /// </summary>
        public void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private ConnectivityProtocol _connectivityProtocol;

        /// <summary>
        /// Holds the selected connectivity as the description string of an ImperialEnum value.
        /// Every protocol decision in this class compares against the Ethernet description, and any
        /// other value is handled as USB.
        /// </summary>
        public ConnectivityProtocol ConnectivityProtocol
        {
            get
            {
                return _connectivityProtocol;
            }
            set
            {
                if (_connectivityProtocol != value)
                {
                    _connectivityProtocol = value;
                    OnPropertyChanged();
                }

            }

        }
        private bool _connectButtonEnabledDisabled;

        public bool ConnectButtonEnabledDisabled
        {
            get
            {
                return _connectButtonEnabledDisabled;
            }
            set
            {
                if (_connectButtonEnabledDisabled != value)
                {
                    _connectButtonEnabledDisabled = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Bindable stop, data and parity bit selections. Nothing in this class reads or writes
        /// them.
        /// </summary>
        int Selected_StopBit_input;
        public int Selected_StopBit
        {
            get
            {
                return Selected_StopBit_input;
            }
            set
            {
                if (Selected_StopBit_input != value)
                {
                    Selected_StopBit_input = value;
                    OnPropertyChanged();
                }
            }
        }

        int Selected_DataBit_input;
        public int Selected_DataBit
        {
            get
            {
                return Selected_DataBit_input;
            }
            set
            {
                if (Selected_DataBit_input != value)
                {
                    Selected_DataBit_input = value;
                    OnPropertyChanged();
                }
            }
        }
        int Selected_ParityBit_input;
        public int Selected_ParityBit
        {
            get
            {
                return Selected_ParityBit_input;
            }
            set
            {
                if (Selected_ParityBit_input != value)
                {
                    Selected_ParityBit_input = value;
                    OnPropertyChanged();
                }
            }
        }

        private object _dC_AdapterImage;

        public object DC_AdapterImage
        {
            get
            {
                return _dC_AdapterImage;
            }
            set
            {
                if (_dC_AdapterImage != value)
                {
                    _dC_AdapterImage = value;
                    OnPropertyChanged();
                }
            }

        }

        private object _b_USB_ConnectorImage;

        public object B_USB_ConnectorImage
        {
            get
            {
                return _b_USB_ConnectorImage;
            }
            set
            {
                if (_b_USB_ConnectorImage != value)
                {
                    _b_USB_ConnectorImage = value;
                    OnPropertyChanged();
                }
            }
        }

        private Uri _installProcedureVideoUri;

        /// <summary>
        /// Absolute file URI of the installation video under the application's base directory, set
        /// in InitializeUI.
        /// </summary>
        public Uri InstallProcedureVideoUri
        {
            get
            {
                return _installProcedureVideoUri;
            }
            set
            {
                if (InstallProcedureVideoUri != value)
                {
                    _installProcedureVideoUri = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _iPAddress;

        public string IPAddress
        {
            get
            {
                return _iPAddress;
            }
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
        /// Kept as text for the text box. It is checked to parse as a number, and it is converted
        /// to an integer, only when an Ethernet connection is made.
        /// </summary>
        private string _portNumber;

        public string PortNumber
        {
            get
            {
                return _portNumber;
            }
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
        /// Replaced with a new list on every enumeration. The reference change is what raises the
        /// change notification, so the list is never changed in place.
        /// </summary>
        private List<string> _productsItems;

        public List<string> ProductItems
        {
            get
            {
                return _productsItems;
            }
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
        /// Holds a product label, not a numeric id. GetPrductIdFromLabel turns it back into a
        /// product id when a USB connection is made.
        /// </summary>
        private string _selectedProductId;

        public string SelectedProductId
        {
            get
            {
                return _selectedProductId;
            }
            set
            {
                if (_selectedProductId != value)
                {
                    _selectedProductId = value;
                    OnPropertyChanged();
                }
            }

        }

        private SolidColorBrush _backgroundColor;

        public SolidColorBrush BackgroundColor
        {
            get
            {
                return _backgroundColor;
            }
            set
            {
                if (_backgroundColor != value)
                {
                    _backgroundColor = value;
                    OnPropertyChanged();
                }
            }

        }

        /// <summary>
        /// Method to initalize all UI elements
        /// </summary>
        private void InitializeUI()
        {
            // Prefills IP and port with the last raw-data values stored in ImperialGlobalVar and
            // starts in Ethernet mode.
            IPAddress = ImperialGlobalVar.LastRDIp;
            PortNumber = ImperialGlobalVar.LastRDPort;
            ConnectivityProtocol.SelectedConnectivity = EnumDescConverter.GetDescription(ImperialEnum.Ethernet);
            DC_AdapterImage = new BitmapImage(new Uri("pack://application:,,,/Images/Ethernet_cable.png"));
            B_USB_ConnectorImage = new BitmapImage(new Uri("pack://application:,,,/Images/Power_cable.png"));
            InstallProcedureVideoUri = new Uri(AppDomain.CurrentDomain.BaseDirectory + "/Medias/tuto-visioscan-connect.mp4");
            // These three assignments are overwritten a few lines below. The state that remains
            // after initialization is Play visible with Stop and Pause collapsed.
            IsPlayButtonVisibility = Visibility.Collapsed;
            IsStopButtonVisibility = Visibility.Visible;
            IsPauseButtonVisibility = Visibility.Visible;

            // InitializePopup sets the first wizard step. DisplayEthernetPanel then matches the
            // USB/Ethernet sub-panel to the Ethernet default chosen above.
            InitializePopup();
            DisplayEthernetPanel();
            IsConnectButtonEnabled = true;
            // Looks up a brush in the application resources. The cast requires the resource to be
            // a SolidColorBrush if it exists.
            BackgroundColor = (SolidColorBrush)Application.Current.Resources["PopupDisabledBackgroundColor"];

            IsStopButtonVisibility = Visibility.Collapsed;
            IsPlayButtonVisibility = Visibility.Visible;
            IsPauseButtonVisibility = Visibility.Collapsed;

            ConnectSensorText = string.Format(LanguageSupport.Properties.Resources.NEW_PRODUCT_NAVIGATION_CONNECT_SENSOR, LanguageSupport.Properties.Resources.GENERAL_TYPE_RAWDATA);
            SelectConnectivityText = string.Format(LanguageSupport.Properties.Resources.NEW_PRODUCT_SELECT_CONNECTIVITY, LanguageSupport.Properties.Resources.GENERAL_TYPE_RAWDATA);
        }

        /// <summary>
        /// Popup UI initializes
        /// </summary>
        private void InitializePopup()
        {
            // Resets the wizard to its first step. Collapsing VideoViewVisibility here changes it
            // from its default of Visible, so the setter calls Stop, which returns immediately
            // during construction because no media element is assigned yet.
            CurrentViewVisibility = InteratcionTypes.RequireForDemo;
            NecessaryViewVisibility = Visibility.Visible;
            VideoViewVisibility = Visibility.Collapsed;
            IPPortViewVisibility = Visibility.Collapsed;
            AnimationVisibility = Visibility.Collapsed;
            BackButtonVisibility = Visibility.Collapsed;
            NextButtonVisibility = Visibility.Visible;
            ConnectButtonVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Display connect panel only
        /// </summary>
        private void DisplayOnlyConnectPanel()
        {
            // Shows only the connection panel and its Connect button, with Next and Back hidden.
            // BackVideoProcedureVisibility is Hidden rather than Collapsed, so it still reserves
            // layout space.
            NecessaryViewVisibility = Visibility.Collapsed;
            VideoViewVisibility = Visibility.Collapsed;
            IPPortViewVisibility = Visibility.Visible;
            BackVideoProcedureVisibility = Visibility.Hidden;
            NextButtonVisibility = Visibility.Collapsed;
            BackButtonVisibility = Visibility.Collapsed;
            ConnectButtonVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Display USB connect panel
        /// </summary>
        private void DisplayUSBPanel()
        {
            // Only swaps the Ethernet and USB sub-panels. The outer panel and buttons are left as
            // they are.
            EthernetProtocolVisibility = Visibility.Collapsed;
            USBProtocolVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Display Ethernet connect panel
        /// </summary>
        private void DisplayEthernetPanel()
        {
            EthernetProtocolVisibility = Visibility.Visible;
            USBProtocolVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Change to current assitant visibility
        /// </summary>
        private void LoadNextPopupCommand()
        {
            // Applies the panel and button visibilities for the step already stored in
            // CurrentViewVisibility. Next and Back both change the marker first and then call
            // this. The assignments of CurrentViewVisibility inside the cases write back the same
            // value. None and unknown steps leave the UI unchanged.
            switch (CurrentViewVisibility)
            {
                case InteratcionTypes.None:

                    break;
                case InteratcionTypes.RequireForDemo:
                    CurrentViewVisibility = InteratcionTypes.RequireForDemo;

                    NecessaryViewVisibility = Visibility.Visible;
                    VideoViewVisibility = Visibility.Collapsed;
                    IPPortViewVisibility = Visibility.Collapsed;
                    ConnectButtonVisibility = Visibility.Collapsed;
                    BackButtonVisibility = Visibility.Collapsed;
                    NextButtonVisibility = Visibility.Visible;

                    break;
                // Making the video panel visible starts playback through the VideoViewVisibility
                // setter. Leaving this step collapses the panel and stops playback.
                case InteratcionTypes.VideoProcedure:
                    CurrentViewVisibility = InteratcionTypes.VideoProcedure;

                    NecessaryViewVisibility = Visibility.Collapsed;
                    VideoViewVisibility = Visibility.Visible;
                    IPPortViewVisibility = Visibility.Collapsed;
                    ConnectButtonVisibility = Visibility.Collapsed;
                    BackButtonVisibility = Visibility.Visible;
                    NextButtonVisibility = Visibility.Visible;

                    break;
                // Last step: Connect replaces Next, and Back stays available to return to the
                // video.
                case InteratcionTypes.IPAddressEntry:
                    CurrentViewVisibility = InteratcionTypes.IPAddressEntry;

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
        /// Change to previous assitant visibility
        /// </summary>
        private void LoadPreviousPopupCommand()
        {
            // Applies only the three panel visibilities for the stored step and leaves the Back,
            // Next and Connect buttons untouched, unlike LoadNextPopupCommand.
            switch (CurrentViewVisibility)
            {
                case InteratcionTypes.None:
                    break;
                case InteratcionTypes.RequireForDemo:
                    CurrentViewVisibility = InteratcionTypes.RequireForDemo;

                    NecessaryViewVisibility = Visibility.Visible;
                    VideoViewVisibility = Visibility.Collapsed;
                    IPPortViewVisibility = Visibility.Collapsed;

                    break;
                case InteratcionTypes.IPAddressEntry:
                    CurrentViewVisibility = InteratcionTypes.IPAddressEntry;

                    NecessaryViewVisibility = Visibility.Collapsed;
                    VideoViewVisibility = Visibility.Collapsed;
                    IPPortViewVisibility = Visibility.Visible;

                    break;
                case InteratcionTypes.VideoProcedure:
                    CurrentViewVisibility = InteratcionTypes.VideoProcedure;

                    NecessaryViewVisibility = Visibility.Collapsed;
                    VideoViewVisibility = Visibility.Visible;
                    IPPortViewVisibility = Visibility.Collapsed;

                    break;
                default:

                    break;
            }

        }

        /// <summary>
        /// Method to close popup
        /// </summary>
        /// <param name="parameter"></param>
        private void CloseCurrentPopup(object parameter)
        {
            // The parameter is cast to Window. The dialog closes with the Connect result whether
            // or not a connection was made.
            CloseDialogWithResult(parameter as Window, DialogResult.Connect);
        }

        /// <summary>
        /// Method to change HSL/RD from popup
        /// </summary>
        /// <param name="parameter"></param>
        private void ChangeSensorType(object parameter)
        {
            // Closes this dialog first, then opens the product-selection dialog preset to
            // RINFPointCloud so the user can pick a different sensor type.
            CloseDialogWithResult(parameter as Window, DialogResult.Connect);
            DialogService.OpenDialog(new NewProductSelectionPopupViewModel(_eventAggregator, _regionManager, ProductConnectionTypeEnum.RINFPointCloud));
        }

        /// <summary>
        /// Method to select connectivity protocol
        /// </summary>
        private void ProtocolChange()
        {
            // Called when the protocol selection changes. Ethernet always enables Connect. For
            // USB, connected devices are enumerated and Connect is enabled only if at least one
            // usable device is found.
            if (ConnectivityProtocol.SelectedConnectivity == EnumDescConverter.GetDescription(ImperialEnum.Ethernet))
            {
                DisplayEthernetPanel();
                IsConnectButtonEnabled = true;
            }
            else
            {
                List<WUsbInformation> usbDev = WUsbCommunication.GetDeviceList();

                // Keeps devices with the default vendor id and maps each product id to a label.
                // Ids without a label map to null and are dropped. Example: devices with product
                // ids 1029, 1028 and 1029 from vendor 8545 yield two copies of the raw-data label,
                // and 1028 is dropped.
                ProductItems = usbDev.Where(d => d.VendorId == defaultVendorId).Select(d => GetProductLabelFromId(d.ProductId)).Where(d => d != null).ToList();

                DisplayUSBPanel();

                // The null check cannot trigger after ToList, which never returns null. An empty
                // list disables Connect.
                if (ProductItems == null || ProductItems.Count == 0)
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
        ///  Event when the device connection status is received
        /// </summary>
        /// <param name="bStatus"></param>
        private void ConnectDeviceStatusEventHandler(ConnectionStatus bStatus, Object window)
        {
            // Handles the status reported after a connect request. Failure and SocketException
            // close the spinner and show a warning or error popup, and the dialog stays open for
            // another attempt. Any status other than the three handled here changes nothing, and
            // the spinner stays open.
            if (bStatus == ConnectionStatus.Failure)
            {
                LoadingSpinnerViewModel.CloseSpinnerView();
                MessageWindowViewModel.MsgShow(
                      LanguageSupport.Properties.Resources.POPUP_CORRECT_IP_AND_PORT,
                      MessagePopupButtonTypes.Ok,
                      MessagePopupTypes.Warning
                  );
            }
            else if (bStatus == ConnectionStatus.SocketException)
            {
                LoadingSpinnerViewModel.CloseSpinnerView();
                MessageWindowViewModel.MsgShow(
                       LanguageSupport.Properties.Resources.POPUP_SOCKET_ERROR,
                       MessagePopupButtonTypes.Ok,
                       MessagePopupTypes.Error
                   );
            }
            else if (bStatus == ConnectionStatus.Success)
            {
                // On success the rest of the application is told to switch to the raw-data sensor
                // type, the menu is updated, and the side and content regions navigate to the
                // raw-data configuration and visualization views.
                _eventAggregator.GetEvent<SensorTypeChangeEvent>().Publish(ProjectModel.RD);
                _eventAggregator.GetEvent<MenuVisibilityEvent>().Publish();
                _regionManager.Regions["SideMainViewRegion"].RequestNavigate(new Uri("RawDataDeviceConfigurationView", UriKind.Relative));
                _regionManager.Regions["ContentMainViewRegion"].RequestNavigate(new Uri("RawdataDataVisualizationView", UriKind.Relative));
                // Prefix used for error-log reports from the connected device type.
                ImperialGlobalVar.ConnectedDeviceTypeForErrorLogReport = "RawData_";
                LoadingSpinnerViewModel.CloseSpinnerView();
                // Closes with Yes, unlike the Connect result used by the close and change-type
                // commands. The window is the command parameter passed through from
                // ConnectToDevice.
                CloseDialogWithResult(window as Window, DialogResult.Yes);
            }
        }

        /// <summary>
        /// Method to connect with RD device
        /// </summary>
        /// <param name="parameter"></param>
        private void ConnectToDevice(Object parameter)
        {
            // The spinner opens before validation so every path must close it. The invalid-input
            // path closes it here, and the status handler closes it later.
            LoadingSpinnerViewModel.OpenSpinnerView();
            // Ethernet needs both IP and port. An empty IP or a port that does not parse as a
            // number stops the request with the IP/port warning; USB needs neither.
            if (ConnectivityProtocol.SelectedConnectivity == EnumDescConverter.GetDescription(ImperialEnum.Ethernet)
                && (string.IsNullOrEmpty(IPAddress) || !int.TryParse(PortNumber, out _)))
            {
                LoadingSpinnerViewModel.CloseSpinnerView();
                MessageWindowViewModel.MsgShow(
                    LanguageSupport.Properties.Resources.POPUP_CORRECT_IP_AND_PORT,
                    MessagePopupButtonTypes.Ok,
                    MessagePopupTypes.Warning
                );
                return;
            }

            // Runs the request on a background task. The status handler is attached before the
            // request is published and detached once Publish returns, so it receives only status
            // events raised while this block runs; it runs on the UI thread, which owns the regions
            // and the window.
            Task.Run(() =>
            {
                //subscribing to the connect device configure observer 
                SubscriptionToken deviceObserver = _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Subscribe((status) =>
                {
                    Application.Current.Dispatcher.Invoke(() => ConnectDeviceStatusEventHandler(status.Status, parameter as Window));
                });

                ConnectionInformation info = new ConnectionInformation();

                // The protocol is chosen by comparing the stored description with the Ethernet
                // description. Any other value builds a USB request.
                if (ConnectivityProtocol.SelectedConnectivity == EnumDescConverter.GetDescription(ImperialEnum.Ethernet))
                {
                    info.ConnectionType = ProjectConnectionType.Ethernet;
                    info.EthernetConnectionInfo.Ip = IPAddress;
                    // The port was checked to parse before the task, so this does not throw.
                    info.EthernetConnectionInfo.Port = Convert.ToInt32(PortNumber);
                }
                else
                {
                    info.ConnectionType = ProjectConnectionType.USB;
                    info.UsbConnectionInfo.VendorId = defaultVendorId;
                    // Converts the selected label back to a product id. A null or unknown label
                    // produces the fallback id from GetPrductIdFromLabel.
                    info.UsbConnectionInfo.ProductId = GetPrductIdFromLabel(SelectedProductId);
                }

                info.ProductType = ProjectModel.RD;

                // Stored as the selected device before the connect event is published, so handlers
                // of that event can read it from AppState.
                AppState.Instance.SelectedDevice = info;
                _eventAggregator.GetEvent<ConnectSensorEvent>().Publish(info);

                _eventAggregator.GetEvent<ConnectSensorStatusEvent>().Unsubscribe(deviceObserver);
            });
        }

        /// <summary>
        /// Method to load upcoming assitant visibility
        /// </summary>
        private void Next()
        {
            // Moves the step marker forward: RequireForDemo becomes VideoProcedure, and
            // VideoProcedure becomes IPAddressEntry. IPAddressEntry and None stay where they are.
            // The visibilities for the resulting step are then applied.
            switch (CurrentViewVisibility)
            {
                case InteratcionTypes.RequireForDemo:
                    CurrentViewVisibility = InteratcionTypes.VideoProcedure;

                    break;
                case InteratcionTypes.VideoProcedure:
                    CurrentViewVisibility = InteratcionTypes.IPAddressEntry;
                    break;
                default:

                    break;
            }

            LoadNextPopupCommand();
        }

        /// <summary>
        /// Method to load previous assitant visibility
        /// </summary>
        private void Back()
        {
            // Moves the step marker back: IPAddressEntry becomes VideoProcedure, and
            // VideoProcedure becomes RequireForDemo. Other steps stay where they are.
            switch (CurrentViewVisibility)
            {
                case InteratcionTypes.VideoProcedure:
                    CurrentViewVisibility = InteratcionTypes.RequireForDemo;

                    break;
                case InteratcionTypes.IPAddressEntry:
                    CurrentViewVisibility = InteratcionTypes.VideoProcedure;
                    break;
                default:

                    break;
            }

            // Uses LoadNextPopupCommand because it sets the buttons as well as the panels. For
            // example, going back from IPAddressEntry shows the video again with Next visible and
            // Connect hidden.
            LoadNextPopupCommand();
        }

        /// <summary>
        /// Play installation video 
        /// </summary>
        public void Play()
        {
            // Playing shows Stop and Pause and hides Play.
            if (InstallProcedureVideo == null) return;
            InstallProcedureVideo.Play();
            IsStopButtonVisibility = Visibility.Visible;
            IsPlayButtonVisibility = Visibility.Collapsed;
            IsPauseButtonVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Stop installation video 
        /// </summary>
        public void Stop()
        {
            // Stopping leaves only Play visible.
            if (InstallProcedureVideo == null) return;
            InstallProcedureVideo.Stop();
            IsStopButtonVisibility = Visibility.Collapsed;
            IsPlayButtonVisibility = Visibility.Visible;
            IsPauseButtonVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Pause installation video 
        /// </summary>
        public void Pause()
        {
            // Pausing shows Play to resume and keeps Stop visible.
            if (InstallProcedureVideo == null) return;
            InstallProcedureVideo.Pause();
            IsStopButtonVisibility = Visibility.Visible;
            IsPlayButtonVisibility = Visibility.Visible;
            IsPauseButtonVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Only product id 1029 has a label, the localized raw-data label. Every other id returns
        /// null, which the device filters use to drop that device.
        /// </summary>
        private string GetProductLabelFromId(uint productId)
        {
            if (productId == 1029u)
            {
                return LanguageSupport.Properties.Resources.CONNECTION_USB_VISIOSCAN_RD;
            }

            return null;
        }

        /// <summary>
        /// Reverse of the label mapping. The NAV label gives 1028 and the raw-data label gives
        /// 1029. Any other string, including null, falls through to 1030.
        /// </summary>
        private uint GetPrductIdFromLabel(string label)
        {
            if (label == LanguageSupport.Properties.Resources.CONNECTION_USB_VISIOSCAN_NAV)
            {
                return 1028u;
            }
            if (label == LanguageSupport.Properties.Resources.CONNECTION_USB_VISIOSCAN_RD)
            {
                return 1029u;
            }
            return 1030u;
        }
    }
}
