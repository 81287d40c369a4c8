/*
 * Shows a connected sensor's details in a dialog and lets the user change its display settings and
 * logo. The constructor reads the logo and the current display mode, wake-up range and wake-up
 * time from the sensor of the selected product family. After that, selecting a tab sets
 * SelectedIndex, which calls TabIndexChanged; that clears and refills the tab's collection with
 * fresh sensor reads. The logo is read as row segments, rebuilt into a 160 by 80 RGB565 bitmap and
 * turned into a frozen WPF image in ImageSource, which the preview of a picked file also uses.
 * Uploads are requested through SendLogoToDevice, and a SentLogoToDevice event makes the dialog
 * read the logo back. All sensor access goes through the single _sensorWrapper captured at
 * construction.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using WToolboxException;
using GallaVik.Singletons;
using NavigationDeviceConfiguration.Data;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Windows;
using WEnumerations;
using WUtils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Threading;
using NetworkSettings.Models;
using DeviceProperties.Models;
using CustomInteractiveMessageBoxPopup.ViewModels;
using Telerik.Windows.Controls;
using DialogWindow.Dialogs.DialogService;
using ContaminationWindow.ViewModels;
using System.Reflection;
using System.Windows.Controls.Primitives;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using NavigationDeviceConfiguration.ViewModels;
using Bitmap = System.Drawing.Bitmap;
using System.Drawing;
using System.Windows.Media;
using GallaVik.Connection;
using GallaVik.Enum;
using PelroVo;
using Color = System.Windows.Media.Color;
using System.Drawing.Drawing2D;

namespace DeviceDetailsWindow.ViewModels
{
    /// <summary>
    /// Raises PropertyChanged itself and keeps no cached device state beyond what the last tab load
    /// or constructor read put into its collections and properties.
    /// </summary>
    public class DeviceDetailsWindowViewModel : DialogViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Uses the application's UI dispatcher, falling back to the dispatcher of whichever thread
        /// reads the property when no Application object exists.
        /// </summary>
        private Dispatcher AppDispatcher =>
            Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
        /// <summary>
        /// Rows for the network tab, refilled by InitNetworkInfoDataGrid each time tab 3 becomes
        /// selected.
        /// </summary>
        public ObservableCollection<NetworkSettingModel> NetworkSettingsModels { get; set; }
        /// <summary>
        /// Holds two rows, Ethernet then USB, which InitConnectionInfo rebuilds when tab 4 becomes
        /// selected.
        /// </summary>
        public ObservableCollection<ConnectionInfo> ConnectionInfoModels { get; set; }
        /// <summary>
        /// Device property rows filled by InitDeviceStatusTab; left empty while there is no
        /// connected communication.
        /// </summary>
        public ObservableCollection<DevicePropertyModel> PropertyModels { get; set; }
        public ObservableCollection<SystemStatusModel> SystemStatusModels { get; set; }

        public ConnectionInformation connectionInformation { get; set; }
        public DelegateCommand ApplyDisplaySettingsCommand { get; set; }
        public DelegateCommand ApplyLogoSettingsCommand { get; set; }
        public DelegateCommand ResetLogoCommand { get; set; }
        public DelegateCommand<object> CloseButtonCommand { get; set; }
        public DelegateCommand ContaminationWindowCommand { get; set; }
        public DelegateCommand DeviceAddLogoCommand { get; set; }
        public DelegateCommand DeviceResetLogoCommand { get; set; }

        private IRegionManager _regionManager;
        private IEventAggregator _eventAggregator;
        private Random random = new Random();
        /// <summary>
        /// Staging list for the network rows; it is cleared together with NetworkSettingsModels so
        /// that re-entering the tab does not duplicate rows.
        /// </summary>
        private List<NetworkSettingModel> _toPrint = new List<NetworkSettingModel>();
        public string DeviceInfoHeader { get; set; } = LanguageSupport.Properties.Resources.DEVICE_PROPERTIES_DEVICE_INFO.ToUpper();
        public string NetworkInfoHeader { get; set; } = LanguageSupport.Properties.Resources.NAV_DEVICE_DETAILS_NETWORKINFO_HEADER;
        public string ConnInfoHeader { get; set; } = LanguageSupport.Properties.Resources.NAV_DEVICE_DETAILS_CONNINFO_HEADER;
        public string ActivityHeader { get; set; } = LanguageSupport.Properties.Resources.NAV_DEVICE_DETAILS_ACTIVITY_HEADER;
        public string DetailsHeader { get; set; } = LanguageSupport.Properties.Resources.DEVICE_PROPERTIES_DETAILS.ToUpper();
        public string SystemStatusHeader { get; set; } = LanguageSupport.Properties.Resources.DEVICE_PROPERTIES_SYSTEM_STATUS.ToUpper();
        /// <summary>
        /// Each instance builds its own option lists through the static initializers below; these
        /// are the combo box choices, while the Selected... properties hold the value to apply.
        /// </summary>
        private List<ComboPresenter<WEnumerations.DisplayMode>> _oledDisplayMode = InitializeDisplayModes();
        private List<ComboPresenter<WEnumerations.DisplayWakeUpRange>> _activationRange = InitializeActivationRange();
        private List<ComboPresenter<WEnumerations.DisplayWakeUpTime>> _activationTime = InitializeActivationTime();

        private Visibility _logoTabVisibility = Visibility.Visible;
        private Visibility _displaySettingsVisibility = Visibility.Visible;

        /// <summary>
        /// Sensor of the selected product family, taken from its singleton at construction; every
        /// read and write in this class goes through this field, so a different sensor placed in
        /// the singleton later is not used unless the field is reassigned.
        /// </summary>
        public TaltaNia.TaltaNiaSensor _sensorWrapper;

        /// <summary>
        /// The sensor as a navigation sensor, the one with a display and a logo; null for the
        /// other families, whose dialog hides the display and logo tabs.
        /// </summary>
        private WNavigationSensor NavigationSensor => _sensorWrapper as WNavigationSensor;
        private DispatcherTimer timer;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The parameter has no CallerMemberName attribute, so setters that call this without an
        /// argument raise the event with a null name, which WPF bindings treat as every property of
        /// this object having changed.
        /// </summary>
        public void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Constructors
        /// <summary>
        /// Leaves the sensor, the collections and the commands unset; only the injected constructor
        /// produces a usable instance.
        /// </summary>
        public DeviceDetailsWindowViewModel() { }
        /// <summary>
        /// Order matters: the sensor is captured first because the logo read and the three
        /// display-setting reads below use it, and the collections exist before any tab can be
        /// selected.
        /// </summary>
        public DeviceDetailsWindowViewModel(IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
            _sensorWrapper = AppState.SensorOfFamily(AppState.Instance.SelectedDevice.ProductType) ?? NavigationSingleton.Instance.Sensor;

            NetworkSettingsModels = new ObservableCollection<NetworkSettingModel>();
            PropertyModels = new ObservableCollection<DevicePropertyModel>();
            SystemStatusModels = new ObservableCollection<SystemStatusModel>();
            ConnectionInfoModels = new ObservableCollection<ConnectionInfo>();
            // A sensor without a display and logo opens on the device status tab instead.
            if (NavigationSensor == null)
            {
                LogoTabVisibility = Visibility.Collapsed;
                DisplaySettingsVisibility = Visibility.Collapsed;
                SelectedIndex = 1;
            }

            // A failing logo read is swallowed so the dialog still opens; ImageSource then stays
            // null.
            try
            {
                GetImageFromSensor();
            }
            catch (Exception)
            {
            }

            // Get the selected display mode from the sensor; a sensor without a display leaves
            // the first value of each list below, on a tab that is hidden.
            var selectedDisplayModeFromSensor = NavigationSensor?.GetDisplayMode() ?? default;

            // Initialize SelectedOledDisplayMode with the value from the sensor
            SelectedOledDisplayMode = new ComboPresenter<WEnumerations.DisplayMode> { PresenterKey = selectedDisplayModeFromSensor };

            // Get the selected activation range from the sensor
            var selectedActivationRangeFromSensor = NavigationSensor?.GetDisplayWakeUpRange() ?? default;

            // Initialize SelectedActivationRange with the value from the sensor
            SelectedActivationRange = new ComboPresenter<WEnumerations.DisplayWakeUpRange>
            { PresenterKey = selectedActivationRangeFromSensor };

            // Get the selected activation time from the sensor
            var selectedActivationTimeFromSensor = NavigationSensor?.GetDisplayWakeUpTime() ?? default;

            // Initialize SelectedActivationTime with the value from the sensor
            SelectedActivationTime = new ComboPresenter<WEnumerations.DisplayWakeUpTime>
            { PresenterKey = selectedActivationTimeFromSensor };

            // Requires Application.Current.MainWindow to exist; the dialog takes the main window's
            // current rendered size.
            Width = Application.Current.MainWindow.ActualWidth;
            Height = Application.Current.MainWindow.ActualHeight;

            ApplyDisplaySettingsCommand = new DelegateCommand(ApplyDisplaySettings);
            ApplyLogoSettingsCommand = new DelegateCommand(ApplyLogoSettings);
            DeviceAddLogoCommand = new DelegateCommand(DeviceAddLogo);
            CloseButtonCommand = new DelegateCommand<object>(Close);
            ContaminationWindowCommand = new DelegateCommand(ContaminationWindow);
            DeviceResetLogoCommand = new DelegateCommand(DeviceResetLogo);
            // When a logo has been sent to a navigation sensor, it is read back from the sensor,
            // and that replaces any file preview in ImageSource with what the device now holds.
            if (NavigationSensor != null)
            {
                _eventAggregator.GetEvent<SentLogoToDevice>().Subscribe(GetImageFromSensor);
            }
        }
        #endregion
        private void ContaminationWindow()
        {
            // A new contamination view model is created on each invocation and gets this dialog's
            // region manager and event aggregator.
            DialogViewModelBase contaminationWindowViewModel = new ContaminationWindowViewModel(_regionManager, _eventAggregator);
            DialogService.OpenDialog(contaminationWindowViewModel);
        }

        /// <summary>
        /// As async void, the command returns at the first await and callers cannot observe
        /// completion. The work hops from a pool thread back onto the UI dispatcher. There the
        /// sensor writes run in this order: display mode, page direction, wake-up range, wake-up
        /// time. Then come DisplaySettingEvent and the confirmation popup.
        /// </summary>
        private async void ApplyDisplaySettings()
        {
            await Task.Run(() =>
            {
                try
                {
                    // Apply the settings on the UI dispatcher
                    AppDispatcher.BeginInvoke(new Action(() =>
                    {
                        NavigationSensor.SetDisplayMode(SelectedOledDisplayMode.PresenterKey);
                        // The checkbox maps to the only two page directions used here: checked
                        // gives HorizontalFlip, unchecked gives Normal.
                        if (_flipDisplayIsChecked)
                        {
                            NavigationSensor.SetDisplayPageDirection(PageDirection.HorizontalFlip);
                        }
                        else
                        {
                            NavigationSensor.SetDisplayPageDirection(PageDirection.Normal);
                        }

                        NavigationSensor.SetDisplayWakeUpRange(SelectedActivationRange.PresenterKey);
                        NavigationSensor.SetDisplayWakeUpTime(SelectedActivationTime.PresenterKey);

                        // Subscribers receive only the new display mode; range, time and flip are
                        // not part of the payload.
                        _eventAggregator.GetEvent<DisplaySettingEvent>().Publish(SelectedOledDisplayMode.PresenterKey);

                        MessageWindowViewModel.MsgShow(LanguageSupport.Properties.Resources.POPUP_VALUES_APPLIED, GallaVik.Enum.MessagePopupButtonTypes.OK, MessagePopupTypes.NORMAL);

                    }));

                }
                catch (WCommunicationException ex)
                {
                    Console.WriteLine("Error: " + ex.Message);
                    // Shows the exception's translate code and message as an error popup, using an
                    // empty string when the message is null.
                    MessageWindowViewModel.Result = MessageWindowViewModel.MsgShow(ex.TranslateCode, ex.Message ?? "", GallaVik.Enum.MessagePopupButtonTypes.OK, MessagePopupTypes.ERROR);
                }
            });
            // Runs once the delegate has been queued with BeginInvoke, which can be before the
            // sensor writes have finished.
            Console.WriteLine("Apply Command called on the Device Details Window -> Display Settings");
        }


        // Initialize the DevicePropertyModels with the current device information
        private void InitDeviceStatusTab()
        {
            // The status icon is loaded from the application's resources each time the tab is
            // selected.
            DeviceStatusImage = new BitmapImage(new Uri("pack://application:,,,/Images/message_status.png"));

            // Create a list of DevicePropertyModel instances and add them to the collection
            PropertyModels.Clear();
            // Because both lists are cleared first, a null or disconnected Communication leaves
            // the tab empty instead of showing rows from an earlier visit.
            SystemStatusModels.Clear();
            if (_sensorWrapper.Communication != null)
            {
                // All the sensor reads below happen only while the communication reports itself
                // connected.
                if (_sensorWrapper.Communication.IsConnected())
                {
                    WSoftwareVersion version = _sensorWrapper.GetVersion();
                    String name = _sensorWrapper.GetDeviceName();
                    int runtimeHours = _sensorWrapper.GetRuntimeHours();
                    int temp = _sensorWrapper.GetTemperature();
                    WContaminationStatus contaminationStatus = null;
                    // Contamination status is optional: a sensor that throws
                    // NotImplementedException still gets its property rows, and
                    // contaminationStatus stays null.
                    try
                    {
                        contaminationStatus = _sensorWrapper.GetContaminationStatus();
                    }
                    catch (NotImplementedException)
                    {

                    }

                    PropertyModels.Add(new DevicePropertyModel { DeviceInfo = LanguageSupport.Properties.Resources.DEVICE_PROPERTIES_DEVICE_NAME, Detail = name });
                    // The product family row is always shown with a blank detail.
                    PropertyModels.Add(new DevicePropertyModel { DeviceInfo = LanguageSupport.Properties.Resources.DEVICE_PROPERTIES_PRODUCT_FAMILY, Detail = "" });
                    // Firmware text is Version.Revision followed by the prototype number; for
                    // example Version 2, Revision 5 and Prototype 1 give "2.5 (P1)".
                    PropertyModels.Add(new DevicePropertyModel { DeviceInfo = LanguageSupport.Properties.Resources.DEVICE_PROPERTIES_FIRMWARE_VERSION, Detail = version.Version + "." + version.Revision + " (P" + version.Prototype + ")" });
                    PropertyModels.Add(new DevicePropertyModel { DeviceInfo = LanguageSupport.Properties.Resources.DEVICE_PROPERTIES_IDENTIFICATION_NUMBER, Detail = version.CanNumber.ToString() });
                    // Uptime is the whole number of hours followed by the localized hours word;
                    // for example 1234 becomes "1234" then a space and that word.
                    PropertyModels.Add(new DevicePropertyModel { DeviceInfo = LanguageSupport.Properties.Resources.DEVICE_PROPERTIES_UP_TIME, Detail = runtimeHours + " " + LanguageSupport.Properties.Resources.GENERAL_HOURS });
                }
            }
        }

        /// <summary>
        /// Lets the user pick an image file, shows the converted result as a preview and enables
        /// the apply button; cancelling the file dialog changes nothing.
        /// </summary>
        public void DeviceAddLogo()
        {
            // Create and configure the Open File Dialog
            var openFileDialog = new Microsoft.Win32.OpenFileDialog();
            // Offers common raster formats first, with an all-files fallback; Image.FromFile
            // throws for a file it cannot decode.
            openFileDialog.Filter = "Image files|*.png;*.jpg;*.jpeg;*.bmp|All files|*.*";


            // Open the Open File Dialog box
            if (openFileDialog.ShowDialog() == true)
            {
                // ImagePath is stored before the image is decoded, so a file that fails to load
                // still leaves its path set while ApplyLogoIsEnabled keeps its previous value.
                ImagePath = openFileDialog.FileName;
                // Load the image from the selected file
                using System.Drawing.Image image = System.Drawing.Image.FromFile(openFileDialog.FileName);


                // Convert the image to Bitmap
                using Bitmap bitmap = ImageUtilities.ResizeAndConvertToRGB565(image);

                // Call a method to set the image
                SetPreviewImage(bitmap);
                // Reached only after the conversion and the preview both succeeded.
                ApplyLogoIsEnabled = true;
            }


        }
        /// <summary>
        /// Publishes the chosen file path, not the converted preview bitmap, on SendLogoToDevice;
        /// before any file is picked nothing is published. A later SentLogoToDevice event re-reads
        /// the logo through the subscription made in the constructor.
        /// </summary>
        public void ApplyLogoSettings()
        {
            if(ImagePath != null)
            {
                _eventAggregator.GetEvent<SendLogoToDevice>().Publish(ImagePath);
            }
        }

        /// <summary>
        /// Resets and then re-reads the logo. An exception from either call shows the error popup,
        /// so if the reset succeeded but the read-back failed, an error is still reported.
        /// </summary>
        public void DeviceResetLogo()
        {
            try
            {
                NavigationSensor.ResetLogoImage();
                GetImageFromSensor();
                MessageWindowViewModel.Result = MessageWindowViewModel.MsgShow("Device Logo has been reset sucessfully!", MessagePopupButtonTypes.OK, MessagePopupTypes.NORMAL);
            }
            catch (Exception)
            {
                MessageWindowViewModel.Result = MessageWindowViewModel.MsgShow("Error reseting Device logo", MessagePopupButtonTypes.OK, MessagePopupTypes.NORMAL);
            }

        }
        /// <summary>
        /// Rebuilds an RGB565 bitmap from row segments: segment i holds image rows 4i to 4i+3, each
        /// 160 pixels, stored one row after another. Each segment must hold at least 640 values (4
        /// × 160) or BlockCopy throws. Also, segments.Count × 4 must not exceed imageHeight, or
        /// Array.Copy runs past the buffer. For the 160 by 80 logo that allows up to 20 segments.
        /// Missing trailing segments leave black rows, since the buffer starts zeroed and zero is
        /// black in RGB565.
        /// </summary>
        public static Bitmap ReconstructBitmap(List<List<ushort>> segments, int imageWidth, int imageHeight)
        {
            // Calculate the total size of the original image in bytes
            int bytesPerPixel = 2; // RGB 565 format
            // For 160 by 80 the buffer is 160 × 80 × 2 = 25,600 bytes.
            byte[] allSegmentsBytes = new byte[imageWidth * imageHeight * bytesPerPixel];

            // Reconstruct the image from the segments
            int segmentHeight = 4; // Each segment is 4 rows tall
            int segmentWidth = 160; // Each segment's width
            // 4 × 160 × 2 = 1,280 bytes per segment.
            int segmentSize = segmentHeight * segmentWidth * bytesPerPixel; // Size of each segment in bytes

            for (int i = 0; i < segments.Count; i++)
            {
                // Convert the segment back to a byte array
                ushort[] currentSegmentAsUInt16 = segments[i].ToArray();
                byte[] currentSegmentAsBytes = new byte[segmentSize];
                // Copies the raw memory of the ushort values, so each pixel keeps the machine's
                // byte order.
                System.Buffer.BlockCopy(currentSegmentAsUInt16, 0, currentSegmentAsBytes, 0, currentSegmentAsBytes.Length);

                // Calculate where this 4-row segment should be placed in the overall byte array
                int destinationStartIndex = (i * segmentHeight) * imageWidth * bytesPerPixel;

                // Example for the 160-wide logo: segment i = 2 starts at 2 × 4 × 160 × 2 = 2,560
                // bytes. Its row j = 1 is copied from source offset 320 to 2,560 + 320 = 2,880,
                // which is the start of image row 9. For a wider image only the first 160 pixels
                // of each row are filled.
                for (int j = 0; j < segmentHeight; j++)
                {
                    // Calculate the start index within currentSegmentAsBytes for this row
                    int sourceRowStartIndex = j * segmentWidth * bytesPerPixel;

                    // Calculate the destination start index for this row in allSegmentsBytes
                    int rowDestinationStartIndex = destinationStartIndex + (j * imageWidth * bytesPerPixel);

                    // Copy 160 pixels (320 bytes) from currentSegmentAsBytes to allSegmentsBytes
                    Array.Copy(currentSegmentAsBytes, sourceRowStartIndex, allSegmentsBytes, rowDestinationStartIndex, segmentWidth * bytesPerPixel);
                }
            }

            // The image is stored in RGB 565 format
            var bitmap = new System.Drawing.Bitmap(imageWidth, imageHeight, System.Drawing.Imaging.PixelFormat.Format16bppRgb565);
            // The packed buffer is copied in one block, which lines up row for row only while the
            // bitmap's stride equals imageWidth × 2. It does for 160 pixels, because 320 bytes is
            // already a multiple of 4.
            var bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.WriteOnly, bitmap.PixelFormat);
            System.Runtime.InteropServices.Marshal.Copy(allSegmentsBytes, 0, bitmapData.Scan0, allSegmentsBytes.Length);
            // UnlockBits must follow the copy so the written pixels are committed to the bitmap
            // before it is returned.
            bitmap.UnlockBits(bitmapData);
            return bitmap;

        }
        /// <summary>
        /// Converts a GDI+ bitmap to a WPF image by saving it as BMP into memory and decoding that
        /// stream.
        /// </summary>
        public static BitmapImage ConvertBitmapToBitmapImage(Bitmap bitmap)
        {
            using (var memory = new MemoryStream())
            {
                bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Bmp);
                // Save leaves the stream at its end; without rewinding, the decoder would start
                // reading at the end of the data.
                memory.Position = 0;

                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memory;
                // OnLoad makes EndInit read the whole stream, so the image stays valid after the
                // using block disposes the MemoryStream.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                // Freezing makes the image read-only and usable from threads other than the one
                // that created it.
                bitmapImage.Freeze();

                return bitmapImage;
            }
        }

        /// <summary>
        /// Reads the logo segments from the sensor and shows them as a 160 by 80 image. It runs
        /// from the constructor, after a reset, and on every SentLogoToDevice event. Sensor
        /// exceptions propagate to the caller.
        /// </summary>
        public void GetImageFromSensor()
        {
            var name = _sensorWrapper.GetDeviceName();
            var image = NavigationSensor.GetLogoImage();
            // These dimensions must match the layout ReconstructBitmap assumes: 80 rows make 20
            // segments of 4 rows each.
            var bitmap = ReconstructBitmap(image, 160, 80);
            SetImage(bitmap);
        }

        /// <summary>
        /// SetImage and SetPreviewImage both write ImageSource, so the dialog shows whichever ran
        /// last.
        /// </summary>
        public void SetImage(Bitmap bitmap)
        {
            // Call a method to set the image
            ImageSource = ConvertBitmapToBitmapImage(bitmap);
        }

        /// <summary>
        /// A preview of a picked file replaces the device logo in ImageSource until the next read
        /// from the sensor.
        /// </summary>
        public void SetPreviewImage(Bitmap bitmap)
        {
            ImageSource = ConvertBitmapToBitmapImage(bitmap);
        }



        // Takes the sensor's network settings and uses them to populate the network settings
        // data grid
        private void InitNetworkInfoDataGrid()
        {
            // Both lists are cleared so that revisiting the tab does not duplicate rows.
            NetworkSettingsModels.Clear();
            _toPrint.Clear();
            // One sensor read supplies all five values shown below.
            WNetworkInformation netInfo = (_sensorWrapper as Com.AgvSensorWrapper.Sensor.WAgvSensor)?.GetNetworkInformation() ?? ((WRawDataSensor)_sensorWrapper).GetNetworkInformation();

            // The direct cast throws InvalidCastException if the PrimaryTextColor resource exists
            // but is not a SolidColorBrush.
            SolidColorBrush foregroundBrush = (SolidColorBrush)Application.Current.Resources["PrimaryTextColor"];

            _toPrint.Add(new NetworkSettingModel { Parameter = LanguageSupport.Properties.Resources.NETWORK_SETTINGS_MAC_ADDRESS, Detail = netInfo.MacAddress, ForegroundColor = foregroundBrush });
            _toPrint.Add(new NetworkSettingModel { Parameter = LanguageSupport.Properties.Resources.NETWORK_SETTINGS_IP_ADDRESS, Detail = netInfo.IpAddress, ForegroundColor = foregroundBrush });
            _toPrint.Add(new NetworkSettingModel { Parameter = LanguageSupport.Properties.Resources.NETWORK_SETTINGS_SUBNET_MASK, Detail = netInfo.SubnetMask, ForegroundColor = foregroundBrush });
            _toPrint.Add(new NetworkSettingModel { Parameter = LanguageSupport.Properties.Resources.NETWORK_SETTINGS_DEFAULT_GATEWAY, Detail = netInfo.Gateway, ForegroundColor = foregroundBrush });
            // Rows appear in the order MAC, IP, subnet mask, gateway, port; the port is the only
            // non-string value and is converted with ToString.
            _toPrint.Add(new NetworkSettingModel { Parameter = LanguageSupport.Properties.Resources.NETWORK_SETTINGS_PORT, Detail = netInfo.IpPort.ToString(), ForegroundColor = foregroundBrush });

            // Rows are added one at a time, so the ObservableCollection sends a notification for
            // each.
            foreach (var networkSettingModel in _toPrint)
            {
                NetworkSettingsModels.Add(networkSettingModel);
            }
        }

        private int _selectedIndex;
        /// <summary>
        /// Bound to the tab control; a change of value is what loads that tab's data.
        /// </summary>
        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                // Selecting the tab that is already selected does not reload it, so its data stays
                // as it was read on the last change.
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;
                    OnPropertyChanged(nameof(SelectedIndex));

                    TabIndexChanged(_selectedIndex);
                }
            }

        }

        public void InitDeviceInfoDataGrid()
        {

        }

        /// <summary>
        /// Maps the tab index to its loader: 1 loads device status, 2 calls InitWindowsIq, 3 loads
        /// network settings and 4 loads connection info. Index 0 and any other index load nothing.
        /// Each loader reads the sensor at that moment.
        /// </summary>
        private void TabIndexChanged(int index)
        {

            switch (index)
            {
                case 0:
                    break;
                case 1:
                    InitDeviceStatusTab();
                    break;
                case 2:
                    InitWindowsIq();
                    break;
                case 3:
                    InitNetworkInfoDataGrid();
                    break;
                case 4:
                    InitConnectionInfo();
                    break;

            }
        }

        /// <summary>
        /// Builds the Ethernet and USB rows from the communication's type and the MDI transmission
        /// status. _sensorWrapper.Communication must be non-null, because GetType is called on it.
        /// </summary>
        private void InitConnectionInfo()
        {
            ConnectionInfoModels.Clear();
            // This is an exact type comparison: only an object whose runtime type is
            // WEthernetCommunication itself counts as Ethernet. Any other type, a subclass
            // included, takes the USB branch.
            var isEthernetConnected = _sensorWrapper.Communication.GetType() == typeof(WCommunication.WEthernetCommunication);
            string etherConnStr = "";
            string etherConnColor = "";
            string usbConnStr = "";
            string usbConnColor = "";
            string etherActColor = "";
            string usbActColor = "";
            // Activity colours by case: Ethernet with Transmit gives Ethernet green and USB red;
            // Ethernet otherwise gives Ethernet red and USB green. USB with Transmit gives USB
            // green and Ethernet red; USB otherwise gives both red. The link rows are always one
            // Connected with Green and one Not Connected with Red. Only the navigation sensor
            // reports its transmission status; another sensor counts as not transmitting.
            if (isEthernetConnected)
            {
                etherConnStr = "Connected";
                etherConnColor = "Green";
                if (NavigationSensor?.GetMdiTransmissionStatus() == WEnumerations.TransmissionStatus.Transmit)
                {
                    etherActColor = "Green";
                    usbActColor = "Red";
                }
                else
                {
                    etherActColor = "Red";
                    usbActColor = "Green";
                }
                usbConnStr = "Not Connected";
                usbConnColor = "Red";
            }
            else
            {
                etherConnStr = "Not Connected";
                etherConnColor = "Red";
                if (NavigationSensor?.GetMdiTransmissionStatus() == WEnumerations.TransmissionStatus.Transmit)
                {
                    etherActColor = "Red";
                    usbActColor = "Green";
                }
                else
                {
                    etherActColor = "Red";
                    usbActColor = "Red";
                }
                usbConnStr = "Connected";
                usbConnColor = "Green";
            }
            // The Ethernet row is always first and USB second, with colours passed as colour names
            // in strings.
            ConnectionInfoModels.Add(new ConnectionInfo
            {
                Icon = new BitmapImage(new Uri("pack://application:,,,/Images/ethernet_connection.png")), Parameter = "Ethernet", Detail = etherConnStr, ConnectivityColor = etherConnColor,
                ActivityStatus = etherActColor
            });
            ConnectionInfoModels.Add(new ConnectionInfo
            {
                Icon = new BitmapImage(new Uri("pack://application:,,,/Images/usb_connection.png")), Parameter = "USB", Detail = usbConnStr, ConnectivityColor= usbConnColor, 
                ActivityStatus = usbActColor
            });
        }

        private void InitWindowsIq()
        {
        }

        #region UI Displays

        private BitmapImage _imageSource;
        /// <summary>
        /// Shared by the device logo and the file preview; the setter raises a change notification
        /// even when the same image is assigned.
        /// </summary>
        public BitmapImage ImageSource
        {
            get => _imageSource;
            set
            {
                _imageSource = value;
                OnPropertyChanged(nameof(ImageSource));
            }
        }
        private string imagePath;
        /// <summary>
        /// Path of the last file picked in DeviceAddLogo; while it is null, ApplyLogoSettings
        /// publishes nothing.
        /// </summary>
        public string ImagePath
        {
            get
            {
                return imagePath;
            }
            set
            {
                imagePath = value;
                OnPropertyChanged(nameof(imagePath));
            }
        }
        private object deviceStatusImage;
        /// <summary>
        /// Set to the status icon each time the device status tab loads.
        /// </summary>
        public object DeviceStatusImage
        {
            get
            {
                return deviceStatusImage;
            }
            set
            {
                deviceStatusImage = value;
                OnPropertyChanged(nameof(deviceStatusImage));
            }
        }

        private double[] _segmentValues;
        public double[] SegmentValues
        {
            get { return _segmentValues; }
            set
            {
                _segmentValues = value;
                OnPropertyChanged(nameof(_segmentValues));
            }
        }

        private ComboPresenter<WEnumerations.DisplayMode> _selectedOledDisplayMode;
        /// <summary>
        /// Options for the display mode combo box, in the order Normal, On, Off.
        /// </summary>
        public List<ComboPresenter<WEnumerations.DisplayMode>> OledDisplayMode
        {
            get { return _oledDisplayMode; }
            set
            {
                _oledDisplayMode = value;
                OnPropertyChanged(nameof(_oledDisplayMode));
            }
        }

        /// <summary>
        /// Set in the constructor from the sensor's current display mode; ApplyDisplaySettings
        /// writes its PresenterKey back to the sensor.
        /// </summary>
        public ComboPresenter<WEnumerations.DisplayMode> SelectedOledDisplayMode
        {
            get => _selectedOledDisplayMode;
            set
            {
                _selectedOledDisplayMode = value;
                OnPropertyChanged(nameof(_selectedOledDisplayMode));
            }
        }

        private ComboPresenter<WEnumerations.DisplayWakeUpRange> _selectedActivationRange;
        public List<ComboPresenter<WEnumerations.DisplayWakeUpRange>> ActivationRange
        {
            get { return _activationRange; }
            set
            {
                _activationRange = value;
                OnPropertyChanged(nameof(_activationRange));
            }
        }

        /// <summary>
        /// Set in the constructor from the sensor's wake-up range; ApplyDisplaySettings sends its
        /// PresenterKey.
        /// </summary>
        public ComboPresenter<WEnumerations.DisplayWakeUpRange> SelectedActivationRange
        {
            get => _selectedActivationRange;
            set
            {
                _selectedActivationRange = value;
                OnPropertyChanged(nameof(_selectedActivationRange));
            }
        }


        private ComboPresenter<WEnumerations.DisplayWakeUpTime> _selectedActivationTime;
        public List<ComboPresenter<WEnumerations.DisplayWakeUpTime>> ActivationTime
        {
            get { return _activationTime; }
            set
            {
                _activationTime = value;
                OnPropertyChanged(nameof(_activationTime));
            }
        }

        /// <summary>
        /// Set in the constructor from the sensor's wake-up time; ApplyDisplaySettings sends its
        /// PresenterKey.
        /// </summary>
        public ComboPresenter<WEnumerations.DisplayWakeUpTime> SelectedActivationTime
        {
            get => _selectedActivationTime;
            set
            {
                _selectedActivationTime = value;
                OnPropertyChanged(nameof(_selectedActivationTime));
            }
        }

        private bool _flipDisplayIsChecked;
        /// <summary>
        /// Starts false on every open and is not read from the sensor, so applying without ticking
        /// it writes PageDirection.Normal.
        /// </summary>
        public bool FlipDisplayIsChecked
        {
            get => _flipDisplayIsChecked;
            set
            {
                _flipDisplayIsChecked = value;
                OnPropertyChanged(nameof(_flipDisplayIsChecked));
            }
        }

        private bool _applyLogoIsEnabled;
        /// <summary>
        /// Starts false and becomes true after a file has been previewed in DeviceAddLogo; nothing
        /// in this class sets it back.
        /// </summary>
        public bool ApplyLogoIsEnabled
        {
            get => _applyLogoIsEnabled;
            set
            {
                _applyLogoIsEnabled = value;
                OnPropertyChanged();
            }
        }

        private double _width;
        /// <summary>
        /// Initialized from the main window's ActualWidth in the constructor; it notifies only when
        /// the value actually changes.
        /// </summary>
        public double Width
        {
            get => _width;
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
            get => _height;
            set
            {
                if (_height != value)
                {
                    _height = value;
                    OnPropertyChanged();
                }
            }
        }

        public Visibility LogoTabVisibility
        {
            get => _logoTabVisibility;
            set
            {
                _logoTabVisibility = value;
                OnPropertyChanged();
            }
        }

        public Visibility DisplaySettingsVisibility
        {
            get => _displaySettingsVisibility;
            set
            {
                _displaySettingsVisibility = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Display Settings Initializers
        /// <summary>
        /// Called once per instance through a field initializer; each option pairs an enum value
        /// with the label shown in the combo box.
        /// </summary>
        private static List<ComboPresenter<WEnumerations.DisplayMode>> InitializeDisplayModes()
        {
            List<ComboPresenter<WEnumerations.DisplayMode>> oledDisplayMode = new List<ComboPresenter<WEnumerations.DisplayMode>>();

            // Oled Display Mode Options
            oledDisplayMode.Add(new ComboPresenter<WEnumerations.DisplayMode> { PresenterKey = DisplayMode.Normal, Display = "Normal" });
            oledDisplayMode.Add(new ComboPresenter<WEnumerations.DisplayMode> { PresenterKey = DisplayMode.On, Display = "On" });
            oledDisplayMode.Add(new ComboPresenter<WEnumerations.DisplayMode> { PresenterKey = DisplayMode.Off, Display = "Off" });

            return oledDisplayMode;
        }

        // Populates each display mode combo box with string values from the enum
        private static List<ComboPresenter<WEnumerations.DisplayWakeUpRange>> InitializeActivationRange()
        {
            // Activation Range Options
            List<ComboPresenter<WEnumerations.DisplayWakeUpRange>> activationRange = new List<ComboPresenter<WEnumerations.DisplayWakeUpRange>>();
            // Five ranges from 300 mm to 2000 mm, in ascending order, with fixed label text.
            activationRange.Add(new ComboPresenter<WEnumerations.DisplayWakeUpRange> { PresenterKey = DisplayWakeUpRange.R300, Display = "300 mm" });
            activationRange.Add(new ComboPresenter<WEnumerations.DisplayWakeUpRange> { PresenterKey = DisplayWakeUpRange.R500, Display = "500 mm" });
            activationRange.Add(new ComboPresenter<WEnumerations.DisplayWakeUpRange> { PresenterKey = DisplayWakeUpRange.R1000, Display = "1000 mm" });
            activationRange.Add(new ComboPresenter<WEnumerations.DisplayWakeUpRange> { PresenterKey = DisplayWakeUpRange.R1500, Display = "1500 mm" });
            activationRange.Add(new ComboPresenter<WEnumerations.DisplayWakeUpRange> { PresenterKey = DisplayWakeUpRange.R2000, Display = "2000 mm" });

            return activationRange;
        }

        /// <summary>
        /// Four wake-up times of 2, 3, 5 and 10 seconds, in ascending order.
        /// </summary>
        private static List<ComboPresenter<WEnumerations.DisplayWakeUpTime>> InitializeActivationTime()
        {
            List<ComboPresenter<WEnumerations.DisplayWakeUpTime>> activationTime = new List<ComboPresenter<WEnumerations.DisplayWakeUpTime>>();

            // Activation Time Options
            activationTime.Add(new ComboPresenter<WEnumerations.DisplayWakeUpTime> { PresenterKey = DisplayWakeUpTime.T2, Display = "2 sec" });
            activationTime.Add(new ComboPresenter<WEnumerations.DisplayWakeUpTime> { PresenterKey = DisplayWakeUpTime.T3, Display = "3 sec" });
            activationTime.Add(new ComboPresenter<WEnumerations.DisplayWakeUpTime> { PresenterKey = DisplayWakeUpTime.T5, Display = "5 sec" });
            activationTime.Add(new ComboPresenter<WEnumerations.DisplayWakeUpTime> { PresenterKey = DisplayWakeUpTime.T10, Display = "10 sec" });

            return activationTime;
        }
        #endregion

        /// <summary>
        /// Closes the dialog through the base class; because of the as cast, a parameter that is
        /// not a Window reaches CloseDialog as null.
        /// </summary>
        private void Close(object parameter)
        {
            CloseDialog(parameter as Window);
        }
    }
}
