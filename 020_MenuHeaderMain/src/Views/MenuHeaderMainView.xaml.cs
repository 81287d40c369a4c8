using AnticollisionDataModel;
using AnticollisionDataModel.TeachInModel;
using PelroVo;
using MenuHeaderMain.ViewModels;
using Prism.Events;
using Prism.Regions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WEnumerations;
using GallaVik.Configuration;

namespace MenuHeaderMain.Views
{
    public partial class MenuHeaderMainView : UserControl
    {
        bool mouseDown = false;
        bool restoreIfMove = false;
        public MenuHeaderMainView(IRegionManager regionManager, IEventAggregator eventAggregator, ConfigurationHelper configHelper)
        {
            InitializeComponent();
            this.DataContext = new MenuHeaderMainViewModel(regionManager, eventAggregator, configHelper);

            // Only InProgress and Completed change the menu; any other status leaves it as it is,
            // so a teach-in that ends another way keeps the menu disabled.
            eventAggregator.GetEvent<TeachInStatusEvent>().Subscribe((teachInDto) =>
            {
                if (teachInDto.LearningStatus == FieldLearningStatusEnum.InProgress)
                {
                    MenuStackPanel.IsEnabled = false;
                }
                else if (teachInDto.LearningStatus == FieldLearningStatusEnum.Completed)
                {
                    MenuStackPanel.IsEnabled = true;
                }

            });
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as Grid).MouseLeftButtonUp +=
                 new MouseButtonEventHandler(OnMouseUp);
            (sender as Grid).MouseLeftButtonDown +=
                 new MouseButtonEventHandler(MouseLeftButtonDown);
            (sender as Grid).MouseMove +=
                 new MouseEventHandler(OnMouseMove);
        }

        void SwitchState()
        {
            switch (Application.Current.MainWindow.WindowState)
            {
                case WindowState.Normal:
                    {
                        Application.Current.MainWindow.WindowState = WindowState.Maximized;
                        break;
                    }
                case WindowState.Maximized:
                    {
                        Application.Current.MainWindow.WindowState = WindowState.Normal;
                        break;
                    }
            }
        }

        void MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double click toggles maximize only when the window is resizable; otherwise it does
            // nothing and no drag starts.
            if (e.ClickCount == 2)
            {
                if (Application.Current.MainWindow.ResizeMode == ResizeMode.CanResize ||
                    Application.Current.MainWindow.ResizeMode == ResizeMode.CanResizeWithGrip)
                {
                    SwitchState();
                }
            }
            else
            {
                if (Application.Current.MainWindow.WindowState == WindowState.Maximized)
                {
                    // A drag from a maximized window first restores it, but only once the mouse
                    // actually moves, so a plain click keeps it maximized.
                    restoreIfMove = true;
                }
                Application.Current.MainWindow.DragMove();
            }
        }

        void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            restoreIfMove = false;
        }

        void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (restoreIfMove)
            {
                // Cleared before restoring so later move events do not restore and reposition
                // again.
                restoreIfMove = false;

                double mouseHorizontal = e.GetPosition(this).X;
                double restoreWidth =
                      Application.Current.MainWindow.RestoreBounds.Width;
                // Centres the restored window under the cursor and keeps it on the primary screen;
                // for a 1920 wide screen, 800 wide window and cursor at 1800, the offset 1400 is
                // clamped to 1120.
                double offsetHorizontalFix =
                                 mouseHorizontal - restoreWidth / 2;
                if (offsetHorizontalFix < 0)
                {
                    offsetHorizontalFix = 0;
                }
                else if (offsetHorizontalFix + restoreWidth >
                                 SystemParameters.PrimaryScreenWidth)
                {
                    offsetHorizontalFix = SystemParameters.PrimaryScreenWidth -
                                          restoreWidth;
                }

                System.Windows.Application.Current.MainWindow.WindowState = WindowState.Normal;
                Application.Current.MainWindow.Left = offsetHorizontalFix;
                Application.Current.MainWindow.Top = 0;

                // Restart the drag because changing the state ends the one begun on mouse down.
                Application.Current.MainWindow.DragMove();
            }
        }
    }
}
