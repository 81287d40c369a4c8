using GallaVik;
using GallaVik.Connection;
using GallaVik.Converter;
using GallaVik.Enum;
using GallaVik.GlobalVariables;
using GallaVik.Menu;
using GallaVik.Singletons;
using PelroVo;
using DialogWindow.Dialogs.DialogService;
using NewProductSelection.Notification;
using NewProductSelection.ViewModels.AntiCollision;
using NewProductSelection.ViewModels.Navigation;
using NewProductSelection.ViewModels.Rawdata;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using Prism.Regions;
using System.Windows.Media.Imaging;

namespace NewProductSelection.ViewModels
{
    /// <summary>
    /// View model for the product selection screen. Each sensor command either opens a setup dialog
    /// or, outside configuration mode, marks the chosen device as selected and moves the shell to
    /// that device's views.
    /// </summary>
    public class NewProductSelectionViewModel : BindableBase
    {
        IEventAggregator _eventAggregator;
        IRegionManager _regionManager;
        /// <summary>
        /// Starts as Configuration, so until a ProductConnectionEvent arrives the sensor commands
        /// open dialogs and Back goes to ProductConfigurationView.
        /// </summary>
        ProductConnectionTypeEnum _productConnectionType = ProductConnectionTypeEnum.Configuration;
        public bool IsDebug { get { return true; } }        
       
        public DelegateCommand RawDataCommand { get; set; }
        public DelegateCommand<object> NavigationCommand { get; set; }
        public DelegateCommand<object> AntiCollisionCommand { get; set; }
        public DelegateCommand BackCommandProductView { get; set; }

        public InteractionRequest<ICustomNotification> RawdataPopUpCommand { get; set; }
        public InteractionRequest<ICustomNotification> NavigationPopUpCommand { get; set; }
        public InteractionRequest<ICustomNotification> AntiCollisionPopUpCommand { get; set; }

        public NewProductSelectionViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
        {
            _eventAggregator = eventAggregator;
            _regionManager = regionManager;

            InitializeUI();

            RawdataPopUpCommand = new InteractionRequest<ICustomNotification>();
            NavigationPopUpCommand = new InteractionRequest<ICustomNotification>();
            AntiCollisionPopUpCommand = new InteractionRequest<ICustomNotification>();

            RawDataCommand = new DelegateCommand(RawDataPopUpView);
            NavigationCommand = new DelegateCommand<object>(NavigationPopUpView);
            AntiCollisionCommand = new DelegateCommand<object>(AntiCollisionnPopUpView);
            BackCommandProductView = new DelegateCommand(BackToProductView);

            // The last published connection type decides both what a sensor command does and where
            // Back leads; each new event replaces the previous value.
            _eventAggregator.GetEvent<ProductConnectionEvent>().Subscribe(productConnectionType =>
            {
                _productConnectionType = productConnectionType;
            });
        }

        /// <summary>
        /// Returns to the page this screen was entered from. Every value other than Connection,
        /// including the default, leads to ProductConfigurationView.
        /// </summary>
        private void BackToProductView()
        {
            string navigateRegion = string.Empty;
            if (_productConnectionType == ProductConnectionTypeEnum.Connection)
            {
                navigateRegion = "ProductConnectionView";

            }
            else
            {
                navigateRegion = "ProductConfigurationView";

            }
            // The region name must match the one registered by the shell, or the indexer throws
            // instead of navigating.
            _regionManager.Regions["FullContentMainViewRegion"].RequestNavigate(new System.Uri(navigateRegion, System.UriKind.Relative));
        }

        /// <summary>
        /// Images are loaded once, at construction, from pack URIs. If a file name no longer
        /// matches a resource, the BitmapImage constructor fails and the view model is never
        /// created.
        /// </summary>
        private void InitializeUI()
        {
            string packPath = "pack://application:,,,/Images";
            RawDataImage = new BitmapImage(new System.Uri(packPath + "/Visioscan Rawdata.png"));
            AntiCollisionImage = new BitmapImage(new System.Uri(packPath + "/Visioscan Anti-collision.png"));
            NavigationImage = new BitmapImage(new System.Uri(packPath + "/Visioscan Navigation.png"));

            // The second group of images is read from a subfolder of the same pack path.
            packPath = packPath + "/Ixmerix";

            IsIxmerixSensorVisible = true;
            IxmerixNavigationImage = new BitmapImage(new System.Uri(packPath + "/ROD 300.png"));
            IxmerixAntiCollisionImage = new BitmapImage(new System.Uri(packPath + "/ROD 100.png"));
        }

        object _rawDataImage;
        public object RawDataImage
        {
            get
            {
                return _rawDataImage;
            }
            set
            {
                SetProperty(ref _rawDataImage, value);
            }
        }


        object _antiCollisionImage;
        public object AntiCollisionImage
        {
            get
            {
                return _antiCollisionImage;
            }
            set
            {
                SetProperty(ref _antiCollisionImage, value);
            }
        }

        object _navigationImage;
        public object NavigationImage
        {
            get
            {
                return _navigationImage;
            }

            set
            {
                SetProperty(ref _navigationImage, value);
            }
        }

        object _ixmerixNavigationImage;
        public object IxmerixNavigationImage
        {
            get
            {
                return _ixmerixNavigationImage;
            }

            set
            {
                SetProperty(ref _ixmerixNavigationImage, value);
            }
        }

        object _ixmerixAntiCollisionImage;
        public object IxmerixAntiCollisionImage
        {
            get
            {
                return _ixmerixAntiCollisionImage;
            }

            set
            {
                SetProperty(ref _ixmerixAntiCollisionImage, value);
            }
        }

        bool _isIxmerixSensorVisible;
        public bool IsIxmerixSensorVisible
        {
            get
            {
                return _isIxmerixSensorVisible;
            }

            set
            {
                SetProperty(ref _isIxmerixSensorVisible, value);
            }
        }

        #region Popup View For RawData, Navigation and AntiCollision
        /// <summary>
        /// Raw data has a single product type, so this command takes no parameter, unlike the
        /// navigation and anti-collision commands.
        /// </summary>
        private void RawDataPopUpView()
        {
            bool isConfigurationMode = _productConnectionType == ProductConnectionTypeEnum.Configuration;
            if (isConfigurationMode)
            {
                DialogService.OpenDialog(new RawdataViewModel(_eventAggregator, _regionManager, null, false));
            }
            else
            {
                // In every branch outside configuration mode, the selected device is set before
                // SensorTypeChangeEvent is published, so subscribers that read
                // AppState.Instance.SelectedDevice already see the new product type.
                ConnectionInformation connectionInformation = new ConnectionInformation();
                connectionInformation.ProductType = ProjectModel.RawData;
                AppState.Instance.SelectedDevice = connectionInformation;

                _eventAggregator.GetEvent<SensorTypeChangeEvent>().Publish(ProjectModel.RawData);

                _eventAggregator.GetEvent<MenuVisibilityEvent>().Publish();

                // The prefix is stored globally for error log reports and stays in place until
                // another sensor command replaces it.
                ImperialGlobalVar.ConnectedDeviceTypeForErrorLogReport = "RawData_";

                // Unlike the other two sensor commands, this branch requests no region navigation
                // here and relies only on the Configuration menu action.
                MenuAction action = new MenuAction() { Action = MenuActionsEnum.Configuration };
                _eventAggregator.GetEvent<MenuActionsEvent>().Publish(action);
                StartChosenProject();
            }
        }
        
        /// <summary>
        /// The command parameter is a description text of a ProjectModel value. A null parameter
        /// selects Navigation300.
        /// </summary>
        private void NavigationPopUpView(object sensorTypeName)
        {
            ProjectModel proudctType = ProjectModel.Navigation300;
            if (sensorTypeName != null)
            {
                // The text has to match an enum description exactly. What happens on a text that
                // matches nothing depends on EnumDescConverter.
                proudctType = EnumDescConverter.GetEnumValueFromDescription<ProjectModel>(sensorTypeName.ToString());
            }           

            // In configuration mode nothing global changes here; only the dialog receives the
            // product type.
            bool isConfigurationMode = _productConnectionType == ProductConnectionTypeEnum.Configuration;
            if (isConfigurationMode)
            {
                DialogService.OpenDialog(new NavigationViewModel(_eventAggregator, _regionManager, proudctType, null, false));
            }
            else
            {
                ConnectionInformation connectionInformation = new ConnectionInformation();
                connectionInformation.ProductType = proudctType;
                AppState.Instance.SelectedDevice = connectionInformation;

                _eventAggregator.GetEvent<SensorTypeChangeEvent>().Publish(proudctType);

                _eventAggregator.GetEvent<MenuVisibilityEvent>().Publish();

                ImperialGlobalVar.ConnectedDeviceTypeForErrorLogReport = "Navigation_";

                MenuAction action = new MenuAction() { Action = MenuActionsEnum.Configuration };
                _eventAggregator.GetEvent<MenuActionsEvent>().Publish(action);
                 // The side region gets the device configuration view and the content region gets
                 // the data view. The content view requested here is the raw data visualization
                 // view.
                 _regionManager.Regions["SideMainViewRegion"].RequestNavigate(new System.Uri("NavigationDeviceConfigurationView", System.UriKind.Relative));
                _regionManager.Regions["ContentMainViewRegion"].RequestNavigate(new System.Uri("RawdataDataVisualizationView", System.UriKind.Relative));
                StartChosenProject();
            }
        }

        /// <summary>
        /// Same flow as the navigation command, with Anticollision30 as the product type when the
        /// parameter is null.
        /// </summary>
        private void AntiCollisionnPopUpView(object sensorTypeName)
        {
            ProjectModel proudctType = ProjectModel.Anticollision30;
            if (sensorTypeName != null)
            {
                proudctType = EnumDescConverter.GetEnumValueFromDescription<ProjectModel>(sensorTypeName.ToString());
            }

            bool isConfigurationMode = _productConnectionType == ProductConnectionTypeEnum.Configuration;
            if (isConfigurationMode)
            {
                DialogService.OpenDialog(new AntiCollisionViewModel(_eventAggregator, _regionManager, proudctType, null, false));
            }
            else
            {
                ConnectionInformation connectionInformation = new ConnectionInformation();
                connectionInformation.ProductType = proudctType;
                AppState.Instance.SelectedDevice = connectionInformation;

                _eventAggregator.GetEvent<SensorTypeChangeEvent>().Publish(proudctType);

                _eventAggregator.GetEvent<MenuVisibilityEvent>().Publish();

                ImperialGlobalVar.ConnectedDeviceTypeForErrorLogReport = "Anticollision_";

                MenuAction action = new MenuAction() { Action = MenuActionsEnum.Configuration };
                _eventAggregator.GetEvent<MenuActionsEvent>().Publish(action);
                // The region names must match those registered by the shell; the indexer throws
                // when a region is missing.
                _regionManager.Regions["SideMainViewRegion"].RequestNavigate(new System.Uri("AnticollisionDeviceConfigurationView", System.UriKind.Relative));
                _regionManager.Regions["ContentMainViewRegion"].RequestNavigate(new System.Uri("AnticollisionDataVisualizationView", System.UriKind.Relative));
                StartChosenProject();
            }
        }      

        /// <summary>
        /// Called once the chosen product's panel listens (after its SensorTypeChangeEvent): a new
        /// project makes the panel's untitled project with defaults, an opened file goes through
        /// the menu's open path (file dialog, then the project loads into the panel). The untitled
        /// project comes first for an opened file too, so a cancelled dialog leaves a project.
        /// </summary>
        private void StartChosenProject()
        {
            if (_productConnectionType is ProductConnectionTypeEnum.NewProject or ProductConnectionTypeEnum.OpenFile)
            {
                _eventAggregator.GetEvent<MenuActionsEvent>().Publish(new MenuAction() { Action = MenuActionsEnum.ProjectNew });
            }
            if (_productConnectionType == ProductConnectionTypeEnum.OpenFile)
            {
                _eventAggregator.GetEvent<KeyBindingEvent>().Publish(MenuActionsEnum.ProjectOpen);
            }
        }
        #endregion
    }
}
