/*
 * Lets the user pick a product family from a popup that covers the main window, then either
 * switches the application into that product's views itself or hands off to a follow-up dialog.
 * The constructor fixes the connection mode, sizes the popup and loads the tile images. Each
 * command first requests the close of the window it receives, then calls a shared handler. The
 * handlers branch on the connection mode: one mode writes a fresh connection record into the
 * app-wide selected device, publishes menu and sensor-type events and navigates the side and
 * content regions; otherwise the matching dialog opens.
 */
using GallaVik.Enum;
using PelroVo;
using DialogWindow.Dialogs.DialogService;
using NewProductSelection.ViewModels.AntiCollision;
using NewProductSelection.ViewModels.Navigation;
using NewProductSelection.ViewModels.Rawdata;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace NewProductSelection.ViewModels
{
 
    public class NewProductSelectionPopupViewModel : DialogWindow.Dialogs.DialogService.DialogViewModelBase, INotifyPropertyChanged
    {      
        private IEventAggregator _eventAggregator;
        private IRegionManager _regionManager;
        /// <summary>
        /// Fixed for the popup's lifetime; every handler tests it to choose between switching views
        /// here and opening a follow-up dialog.
        /// </summary>
        private ProductConnectionTypeEnum _connectionType;

   
        /// <summary>
        /// Copied from the main window at construction so the popup spans it; nothing in this class
        /// updates them later.
        /// </summary>
        private double _width;
        private double _height;
        private SolidColorBrush _backgroundColor;

        private object _rawDataImage;
        private object _antiCollisionImage;
        private object _navigationImage;
        private object _leuzeNavigationImage;
        private object _leuzeAntiCollisionImage;

        /// <summary>
        /// Only ever set to true in this class.
        /// </summary>
        private bool _isLeuzeSensorVisible;
        public event PropertyChangedEventHandler PropertyChanged;
        public DelegateCommand<object> RawDataCommand { get; set; }
        public DelegateCommand<object> NavigationCommand { get; set; }
        public DelegateCommand<object> AntiCollisionCommand { get; set; }

        /// <summary>
        /// Rod300 and Rod500 lead to the navigation handler and Rod100 to the anti-collision
        /// handler, each with its own ProjectModel value.
        /// </summary>
        public DelegateCommand<object> Rod300Command { get; set; }
        public DelegateCommand<object> Rod500Command { get; set; }
        public DelegateCommand<object> Rod100Command { get; set; }

        /// <summary>
        /// Only closes the window passed as the command parameter, with no product chosen.
        /// </summary>
        public DelegateCommand<object> ClosePopup { get; private set; }

        /// <summary>
        /// Setters here raise PropertyChanged only when the value differs; for the brush and image
        /// properties that comparison is by reference, so assigning a new but equal object still
        /// raises it.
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


        public object RawDataImage
        {
            get => _rawDataImage;
            set
            {
                if (_rawDataImage != value)
                {
                    _rawDataImage = value;
                    OnPropertyChanged();
                }
            }
        }

        public object AntiCollisionImage
        {
            get => _antiCollisionImage;
            set
            {
                if (_antiCollisionImage != value)
                {
                    _antiCollisionImage = value;
                    OnPropertyChanged();
                }
            }
        }

        public object NavigationImage
        {
            get => _navigationImage;
            set
            {
                if (_navigationImage != value)
                {
                    _navigationImage = value;
                    OnPropertyChanged();
                }
            }
        }

        public object LeuzeNavigationImage
        {
            get => _leuzeNavigationImage;
            set
            {
                if (_leuzeNavigationImage != value)
                {
                    _leuzeNavigationImage = value;
                    OnPropertyChanged();
                }
            }
        }

        public object LeuzeAntiCollisionImage
        {
            get => _leuzeAntiCollisionImage;
            set
            {
                if (_leuzeAntiCollisionImage != value)
                {
                    _leuzeAntiCollisionImage = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsLeuzeSensorVisible
        {
            get => _isLeuzeSensorVisible;
            set
            {
                if (_isLeuzeSensorVisible != value)
                {
                    _isLeuzeSensorVisible = value;
                    OnPropertyChanged();
                }
            }
        }


        public NewProductSelectionPopupViewModel(IEventAggregator eventAggregator, 
            IRegionManager regionManager, ProductConnectionTypeEnum connectionType = ProductConnectionTypeEnum.Leuze)
        {
            _eventAggregator = eventAggregator;
            _regionManager = regionManager;
            _connectionType = connectionType;
            // Requires Application.Current.MainWindow to exist when this runs; its size at this
            // moment is what the popup takes.
            Width = Application.Current.MainWindow.Width;
            Height = Application.Current.MainWindow.Height;
            // A missing key makes the resource indexer return null and the background becomes
            // null; a resource of another type makes the cast throw InvalidCastException.
            BackgroundColor = (SolidColorBrush)Application.Current.Resources["PopupDisabledBackgroundColor"];
            var uriImages = @"pack://application:,,,/Images";
            RawDataImage = new BitmapImage(new Uri(uriImages + "/Visioscan Rawdata.png"));
            AntiCollisionImage = new BitmapImage(new Uri(uriImages + "/Visioscan Anti-collision.png"));
            NavigationImage = new BitmapImage(new Uri(uriImages + "/Visioscan Navigation.png"));
            // The suffix is appended in place, so the three images above load from the base folder
            // and the two below from the subfolder; moving this line changes which files load.
            uriImages += "/Leuze";
            IsLeuzeSensorVisible = true;
            LeuzeNavigationImage = new BitmapImage(new Uri(uriImages + "/ROD 300.png"));
            LeuzeAntiCollisionImage = new BitmapImage(new Uri(uriImages + "/ROD 100.png"));
            // Each command is bound to a method that requests the close of the popup before
            // acting, so the view switch or follow-up dialog comes after that request.
            RawDataCommand = new DelegateCommand<object>(RawDataPopUpView);
            NavigationCommand = new DelegateCommand<object>(NavigationPopUpView);
            AntiCollisionCommand = new DelegateCommand<object>(AntiCollisionnPopUpView);
            ClosePopup = new DelegateCommand<object>(CloseCurrentPopup);
            Rod300Command = new DelegateCommand<object>(Rod300PopupView);
            Rod500Command = new DelegateCommand<object>(Rod500PopupView);
            Rod100Command = new DelegateCommand<object>(Rod100PopupView);
        }

        /// <summary>
        /// Setters call this with no argument and there is no caller-name attribute, so
        /// propertyName stays null; WPF reads a null name as every property on the object having
        /// changed, so all bindings refresh on each set.
        /// </summary>
        public void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Raw data version of the shared handlers, written inline: requests the close of the
        /// passed window, then either switches straight to the raw data views or opens the raw data
        /// dialog.
        /// </summary>
        private void RawDataPopUpView(object parameter)
        {
            CloseDialogWithResult(parameter as Window, GallaVik.Enum.DialogResult.None);
            if (_connectionType == ProductConnectionTypeEnum.Imperial)
            {
                // Hides the menu before the switch; Value false is the new visibility status.
                _eventAggregator.GetEvent<MenuActionsEvent>().Publish(
                    new GallaVik.Menu.MenuAction(){ Action = GallaVik.Enum.MenuActionsEnum.MenuVisibilityStatus,
                    Value = false });

                // A fresh ConnectionInformation carrying only the product type replaces the
                // app-wide selected device, before the sensor-type event, so handlers reading
                // AppState.Instance.SelectedDevice during that event see the new product.
                var conn = new GallaVik.Connection.ConnectionInformation();
                conn.ProductType = GallaVik.Enum.ProjectModel.Rawdata;
                GallaVik.Singletons.AppState.Instance.SelectedDevice = conn;

                _eventAggregator.GetEvent<SensorTypeChangeEvent>().Publish(GallaVik.Enum.ProjectModel.Rawdata);
                _eventAggregator.GetEvent<MenuVisibilityEvent>().Publish();
                // Region names must match regions registered with the region manager; the side
                // region gets the configuration view and the content region the visualization
                // view.
                _regionManager.Regions["SideMainViewRegion"].RequestNavigate(new Uri("RawDataDeviceConfigurationView", UriKind.Relative));
                _regionManager.Regions["ContentMainViewRegion"].RequestNavigate(new Uri("RawdataDataVisualizationView", UriKind.Relative));
                // Prefix tying later error log reports to the raw data product.
                GallaVik.GlobalVariables.ImperialGlobalVar.ConnectedDeviceTypeForErrorLogReport = "RawData_";

                // Published last, after the selected device and views are in place.
                _eventAggregator.GetEvent<MenuActionsEvent>().Publish(
                    new GallaVik.Menu.MenuAction(){Action = GallaVik.Enum.MenuActionsEnum.CurrentlySelectedDevice});
            }
            else
            {
                DialogService.OpenDialog(new Rawdata.RawdataViewModel(_eventAggregator, _regionManager));
            }
        }
        
       
        
      
      
       
        
        /// <summary>
        /// Shared by the plain navigation tile and the Rod300 and Rod500 tiles. The stored
        /// ProductType is the exact model passed in, but the sensor-type event always carries
        /// ProjectModel.Navigation: for Rod300 the selected device holds Rod300 while subscribers
        /// receive Navigation. The content region gets the same visualization view as raw data.
        /// </summary>
        private void HandleNavigationPopupView(ProjectModel model)
        {
            if (_connectionType == ProductConnectionTypeEnum.Imperial)
            {
                _eventAggregator.GetEvent<MenuActionsEvent>().Publish(
                    new GallaVik.Menu.MenuAction()
                    {
                        Action = GallaVik.Enum.MenuActionsEnum.MenuVisibilityStatus,
                        Value = false
                    }
                    );
                var conn = new GallaVik.Connection.ConnectionInformation();
                conn.ProductType = model;
                GallaVik.Singletons.AppState.Instance.SelectedDevice = conn;

                _eventAggregator.GetEvent<SensorTypeChangeEvent>().Publish(ProjectModel.Navigation);
                _eventAggregator.GetEvent<MenuVisibilityEvent>().Publish();
                _regionManager.Regions["SideMainViewRegion"].RequestNavigate(new Uri("NavigationDeviceConfigurationView", UriKind.Relative));
                _regionManager.Regions["ContentMainViewRegion"].RequestNavigate(new Uri("RawdataDataVisualizationView", UriKind.Relative));
                GallaVik.GlobalVariables.ImperialGlobalVar.ConnectedDeviceTypeForErrorLogReport = "Navigation_";
                _eventAggregator.GetEvent<MenuActionsEvent>().Publish(
                    new GallaVik.Menu.MenuAction(){ Action = GallaVik.Enum.MenuActionsEnum.CurrentlySelectedDevice});
            }
            else
            {
                // The chosen model is passed on to the follow-up dialog's view model along with
                // the aggregator and region manager.
                DialogService.OpenDialog(new NavigationViewModel(_eventAggregator, _regionManager,model));
            }
        }
        
        /// <summary>
        /// Used by the plain anti-collision tile and the Rod100 tile. Unlike the other handlers it
        /// publishes no menu-hide action, sets the selected device and error log prefix before
        /// navigating, and sends the model itself in the sensor-type event, so a Rod100 pick is
        /// published as Rod100.
        /// </summary>
        private void HandleAntiCollisionPopupView(ProjectModel model)
        {
            if (_connectionType == ProductConnectionTypeEnum.Imperial)
            {
                var conn = new GallaVik.Connection.ConnectionInformation();
                conn.ProductType = model;
                GallaVik.Singletons.AppState.Instance.SelectedDevice = conn;
                GallaVik.GlobalVariables.ImperialGlobalVar.ConnectedDeviceTypeForErrorLogReport = "Anticollision_";
                _regionManager.Regions["SideMainViewRegion"].RequestNavigate(new Uri("AnticollisionDeviceConfigurationView", UriKind.Relative));
                _regionManager.Regions["ContentMainViewRegion"].RequestNavigate(new Uri("AnticollisionDataVisualizationView", UriKind.Relative));
                _eventAggregator.GetEvent<SensorTypeChangeEvent>().Publish(model);
                _eventAggregator.GetEvent<MenuVisibilityEvent>().Publish();
                _eventAggregator.GetEvent<MenuActionsEvent>().Publish(
                    new GallaVik.Menu.MenuAction() { Action = GallaVik.Enum.MenuActionsEnum.CurrentlySelectedDevice });

            }
            else
            {
                DialogService.OpenDialog(new AntiCollisionViewModel(_eventAggregator, _regionManager, model));
            }
        }

        /// <summary>
        /// The tile handlers below share one shape: request the close of the popup window, then
        /// pass a fixed ProjectModel value to a shared handler. The window arrives as the command
        /// parameter and becomes null if it is not a Window.
        /// </summary>
        private void NavigationPopUpView(object parameter)
        {
            CloseDialogWithResult(parameter as Window, GallaVik.Enum.DialogResult.None);
            HandleNavigationPopupView(ProjectModel.Navigation);
        }

        private void AntiCollisionnPopUpView(object parameter)
        {
            CloseDialogWithResult(parameter as Window, GallaVik.Enum.DialogResult.None);
            HandleAntiCollisionPopupView(ProjectModel.Anticollision);
        }

        private void Rod300PopupView(object parameter)
        {
            CloseDialogWithResult(parameter as Window, GallaVik.Enum.DialogResult.None);
            HandleNavigationPopupView(ProjectModel.Rod300);
        }

        private void Rod500PopupView(object parameter)
        {
            CloseDialogWithResult(parameter as Window, GallaVik.Enum.DialogResult.None);
            HandleNavigationPopupView(ProjectModel.Rod500);
        }

        private void Rod100PopupView(object parameter)
        {
            CloseDialogWithResult(parameter as Window, GallaVik.Enum.DialogResult.None);
            HandleAntiCollisionPopupView(ProjectModel.Rod100);
        }

        /// <summary>
        /// Used by the popup's close control; no product is selected and nothing else changes.
        /// </summary>
        private void CloseCurrentPopup(object parameter)
        {
            CloseDialogWithResult(parameter as Window, GallaVik.Enum.DialogResult.None);
        }
    }

   
}
