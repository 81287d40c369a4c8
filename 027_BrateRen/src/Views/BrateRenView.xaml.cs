/*
 * Main window, resolved by the bootstrapper with a region manager and an event aggregator. The
 * constructor creates the view model, sizes the main window to two-thirds of the primary screen,
 * keeps menus at standard drop alignment, and subscribes to events that move the graph region or
 * refresh the background. The window handlers keep the main window size in step with its state and
 * publish that state to other modules. They also remove the system menu once the window is loaded
 * and publish a disconnect request on close.
 */
using System;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using Prism.Regions;
using BrateRen.ViewModels;
using GallaVik.Enum;
using System.Windows.Automation;
using GallaVik.GlobalVariables;
using System.Windows.Media;
using Application = System.Windows.Application;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Runtime.CompilerServices;
using Prism.Events;
using PelroVo;
using System.Reflection;
using BrateRen.Helpers;

namespace BrateRen.Views
{
    /// <summary>
    /// Interaction logic for BrateRenView.xaml
    /// </summary>
    public partial class BrateRenView : Window
    {
        IEventAggregator _eventAggregator;
        IRegionManager _regionManager;

        #region Win32 API
        /// <summary>
        /// Win32 calls used by ToolWindow_Loaded to read the window style and clear its WS_SYSMENU
        /// bit.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x00080000;
        #endregion

        /// <summary>
        /// A private static field of SystemParameters, found by reflection. It is null if no field
        /// has that name, and then EnsureStandardPopupAlignment changes nothing.
        /// </summary>
        private FieldInfo _menuDropAlignmentField;
        
        public BrateRenView(IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            AppIconHelper.InitAppIcon(this);

            // Created directly instead of resolved, and given the same aggregator and region
            // manager the window receives.
            BrateRenViewModel vm = new BrateRenViewModel(eventAggregator, regionManager);
            this.DataContext = vm;

            InitializeComponent();

            _regionManager = regionManager;
            _eventAggregator = eventAggregator;

            // Dividing by 1.5 gives two-thirds of the primary screen: a 1920×1080 screen yields
            // 1280×720.
            Application.Current.MainWindow.Width = System.Windows.SystemParameters.PrimaryScreenWidth / 1.5;
            Application.Current.MainWindow.Height = System.Windows.SystemParameters.PrimaryScreenHeight / 1.5;
            this.Loaded += ToolWindow_Loaded;

            _menuDropAlignmentField = typeof(SystemParameters).GetField("_menuDropAlignment", BindingFlags.NonPublic | BindingFlags.Static);
            // Applied now and again on every SystemParameters change, because the system can
            // switch back to right-aligned menu drops while the application runs.
            EnsureStandardPopupAlignment();
            SystemParameters.StaticPropertyChanged += SystemParameters_StaticPropertyChanged;

            // In full screen the graph region moves to column 0 and spans five of the six equal
            // columns, covering the configuration region, which is hidden meanwhile so that it
            // neither shows through the graph nor takes its clicks. Otherwise it returns to
            // columns 3 to 5, as in the XAML.
            _eventAggregator.GetEvent<FullScreenEvent>().Subscribe(isFullScreen =>
            {
                ConfigRegion.Visibility = isFullScreen ? Visibility.Hidden : Visibility.Visible;
                if (isFullScreen)
                {
                    Grid.SetColumn(GraphRegion, 0);
                    Grid.SetColumnSpan(GraphRegion, 5);
                }
                else
                {
                    Grid.SetColumn(GraphRegion, 3);
                    Grid.SetColumnSpan(GraphRegion, 3);
                }
            });

            // The sensor type is ignored; the event only re-reads PrimaryBackgroundColor. A
            // resource of another type makes the cast throw, and a missing key leaves the
            // background null.
            _eventAggregator.GetEvent<SensorTypeChangeEvent>().Subscribe(sensorType =>
            {
                MainGrid.Background = (SolidColorBrush)Application.Current.Resources["PrimaryBackgroundColor"];
            });
        }

        private void SystemParameters_StaticPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            EnsureStandardPopupAlignment();
        }

        private void EnsureStandardPopupAlignment()
        {
            // Writes only when the system reports right-aligned drops. Setting the cached field to
            // false makes MenuDropAlignment report standard alignment.
            if ((SystemParameters.MenuDropAlignment) && (_menuDropAlignmentField != null))
            {
                _menuDropAlignmentField.SetValue(null, false);
            }
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var window = (Window)sender;

            if (window.WindowState == WindowState.Maximized)
            {
                // Adds a 7-unit border only while maximized; every other state gets none.
                BorderThickness = new Thickness(7);
            }
            else
            {
                BorderThickness = new Thickness(0);
            }

            Size size = e.NewSize;

            // Runs on every resize, so subscribers to WindowStateEvent receive repeated publishes
            // even when the state has not changed.
            Application.Current.MainWindow.Width = size.Width;
            Application.Current.MainWindow.Height = size.Height;

            _eventAggregator.GetEvent<WindowStateEvent>().Publish(window.WindowState);
        }

        void ToolWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var hwnd = new WindowInteropHelper(this).Handle;
            // The handle exists only after the window is loaded. Clearing WS_SYSMENU removes the
            // system menu and, with it, the title bar's minimize, maximize and close buttons.
            SetWindowLong(hwnd, GWL_STYLE, (int)GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {
            // Maximized takes the working-area size, Normal goes back to two-thirds of the screen,
            // and Minimized changes nothing.
            if (Application.Current.MainWindow.WindowState == WindowState.Maximized)
            {
                Application.Current.MainWindow.Width = SystemParameters.MaximizedPrimaryScreenWidth;
                Application.Current.MainWindow.Height = SystemParameters.MaximizedPrimaryScreenHeight;
            }
            else if (Application.Current.MainWindow.WindowState == WindowState.Normal)
            {
                Application.Current.MainWindow.Width = SystemParameters.PrimaryScreenWidth / 1.5;
                Application.Current.MainWindow.Height = SystemParameters.PrimaryScreenHeight / 1.5;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Published before the window closes so that subscribed modules can disconnect; the
            // close is never cancelled here.
            _eventAggregator.GetEvent<DisconnectEvent>().Publish();
        }
    }
}
