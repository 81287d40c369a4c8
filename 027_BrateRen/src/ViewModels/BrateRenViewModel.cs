/*
 * Sets up the main window's branding, theme and version text when constructed, then wires Prism
 * events and menu commands. Incoming events from the event aggregator only flip visibility flags
 * or swap the theme resource dictionary. Every menu command just publishes an event carrying the
 * chosen action, and the real work is left to subscribers. The New, Open, Save, Save As and Close
 * commands all share one flag, visibilityStatus, which starts false and turns true once a
 * MenuVisibilityEvent arrives.
 */
using GallaVik.Enum;
using GallaVik.GlobalVariables;
using PelroVo;
using LanguageSupport.ViewModels;
using LanguageSupport.Views;
using NLog;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

using System;
using System.Reflection;
using System.Windows;

namespace BrateRen.ViewModels
{
    public class BrateRenViewModel : BindableBase
    {
        private IRegionManager _regionManager;
        private IEventAggregator _eventAggregator;
        private string _title;
        private string _appVersion;
        private string _backgroundImagePath;
        private string _backgroundLoadingPath;
        private Visibility _copyrightVisibility;
        private string _applicationName;
        private Visibility _fullContentMainViewRegionVisibility;
        private Visibility _homeVisibility;

        /// <summary>
        /// Gates the New, Open, Save, Save As and Close commands; it starts false and this class
        /// only ever sets it to true, in SetVisibilityStatus.
        /// </summary>
        public bool visibilityStatus { get; set; }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public string AppVersion
        {
            get { return _appVersion; }
            set { SetProperty(ref _appVersion, value); }
        }

        public string BackgroundImagePath
        {
            get
            {
                return _backgroundImagePath;
            }
            set
            {
                SetProperty(ref _backgroundImagePath, value);
            }
        }

        public string BackgroundLoadingPath
        {
            get
            {
                return _backgroundLoadingPath;
            }
            set
            {
                SetProperty(ref _backgroundLoadingPath, value);
            }
        }

        public Visibility CopyrightVisibility
        {
            get
            {
                return _copyrightVisibility;
            }
            set
            {
                SetProperty(ref _copyrightVisibility, value);
            }
        }

        public string ApplicationName
        {
            get { return _applicationName; }
            set { SetProperty(ref _applicationName, value); }
        }

        public DelegateCommand SettingsUndoCommand { get; set; }
        public DelegateCommand SettingsRedoCommand { get; set; }
        public DelegateCommand FileNewCommand { get; set; }
        public DelegateCommand FileCloseCommand { get; set; }
        public DelegateCommand FileSaveCommand { get; set; }
        public DelegateCommand FileOpenCommand { get; set; }
        public DelegateCommand FileSaveAsCommand { get; set; }

        public DelegateCommand ViewZoomInCommand { get; set; }
        public DelegateCommand ViewZoomOutCommand { get; set; }
    
        public BrateRenViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;

            ApplicationName = LanguageSupport.Properties.Resources.GENERAL_APPLICATION_NAME;
            // Applies the branded theme at construction; later ChangeThemeEvent messages replace
            // it with either the light or the main theme through InitTheme.
            Themes.AppTheme.ChangeTheme(new Uri("pack://application:,,,/Themes/IxmerixTheme.xaml", UriKind.RelativeOrAbsolute));
            BackgroundImagePath = "../Images/Ixmerix/bg-screen.jpg";
            BackgroundLoadingPath = "../Images/Ixmerix/bg-loading.jpg";
            ApplicationName = LanguageSupport.Properties.Resources.GENERAL_IXMERIX_APPLICATION_NAME;
            
            CopyrightVisibility = Visibility.Hidden;
            // Title copies ApplicationName once here, so later changes to ApplicationName do not
            // update the title.
            Title = ApplicationName;
            Version app_ver = Assembly.GetExecutingAssembly().GetName().Version;
            AppVersion = "v" + app_ver.Major.ToString() + "." + app_ver.Minor.ToString() + "." + app_ver.Build.ToString();
            GallaVik.GlobalVariables.ImperialGlobalVar.AppVersion = app_ver.Major.ToString() + "." + app_ver.Minor.ToString() + "." + app_ver.Build.ToString();

            FullContentMainViewRegionVisibility = Visibility.Visible;

            // These subscriptions use Prism's default publisher-thread option, so each handler
            // runs on whatever thread publishes the event.
            _eventAggregator.GetEvent<HomeVisibilityEvent>().Subscribe(HomeVisibilityStatus);
            _eventAggregator.GetEvent<MenuVisibilityEvent>().Subscribe(SetVisibilityStatus);
            // Any sensor type change hides the full-content region; the sensorType payload is
            // ignored, and nothing in this class shows the region again.
            _eventAggregator.GetEvent<SensorTypeChangeEvent>().Subscribe((sensorType) =>
            {
                FullContentMainViewRegionVisibility = Visibility.Hidden;
            });

            _eventAggregator.GetEvent<ChangeThemeEvent>().Subscribe((theme) =>
            {
                InitTheme(theme);
            });

            // Undo, redo and the zoom commands are always enabled, while the file commands depend
            // on visibilityStatus.
            SettingsUndoCommand = new DelegateCommand(SettingsUndo, canSettingsUndo);
            SettingsRedoCommand = new DelegateCommand(SettingsRedo, canSettingsRedo);

            FileNewCommand = new DelegateCommand(FileNew, canFileNew);
            FileCloseCommand = new DelegateCommand(FileClose, canFileClose);
            FileSaveCommand = new DelegateCommand(FileSave, canFileSave);
            FileSaveAsCommand = new DelegateCommand(FileSaveAs, canFileSaveAs);
            FileOpenCommand = new DelegateCommand(FileOpen, canFileOpen);

            ViewZoomInCommand = new DelegateCommand(viewZoomIn, canViewZoomIn);
            ViewZoomOutCommand = new DelegateCommand(viewZoomOut, canViewZoomOut);
        }

        /// <summary>
        /// Light selects LightTheme.xaml and every other ThemesEnum value falls back to
        /// MainTheme.xaml; ThemeChangedEvent is published only after the dictionary swap, so its
        /// subscribers already see the new resources.
        /// </summary>
        private void InitTheme(ThemesEnum currentTheme)
        {
            if (currentTheme == ThemesEnum.Light)
            {
                Themes.AppTheme.ChangeTheme(new Uri("pack://application:,,,/Themes/LightTheme.xaml", UriKind.RelativeOrAbsolute));
            }
            else
            {
                Themes.AppTheme.ChangeTheme(new Uri("pack://application:,,,/Themes/MainTheme.xaml", UriKind.RelativeOrAbsolute));
            }
            _eventAggregator.GetEvent<ThemeChangedEvent>().Publish();
        }

        /// <summary>
        /// Delegates straight to the static LanguageSupportViewModel initializer; no other member
        /// of this class depends on it.
        /// </summary>
        public void GetCurrentLanguageAsync()
        {
            LanguageSupportViewModel.InitializeCurrentLanguageAsync();
        }

        /// <summary>
        /// Set to Visible in the constructor and switched to Hidden by SensorTypeChangeEvent.
        /// </summary>
        public Visibility FullContentMainViewRegionVisibility
        {
            get
            {
                return _fullContentMainViewRegionVisibility;
            }
            set
            {
                SetProperty(ref _fullContentMainViewRegionVisibility, value);
            }
        }
        /// <summary>
        /// Handler for HomeVisibilityEvent; it can only hide the home view, and until it runs
        /// HomeVisibility keeps the enum default, Visible.
        /// </summary>
        private void HomeVisibilityStatus()
        {
            HomeVisibility = Visibility.Hidden;
        }
        
        public Visibility HomeVisibility
        {
            get
            {
                return _homeVisibility;
            }
            set
            {
                SetProperty(ref _homeVisibility, value);
            }
        }
        /// <summary>
        /// Handler for MenuVisibilityEvent and the one place that enables the file commands.
        /// </summary>
        private void SetVisibilityStatus()
        {
            visibilityStatus = true;
            FileNewCommand.RaiseCanExecuteChanged();
            FileOpenCommand.RaiseCanExecuteChanged();
            FileSaveCommand.RaiseCanExecuteChanged();
            FileSaveAsCommand.RaiseCanExecuteChanged();
            FileCloseCommand.RaiseCanExecuteChanged();
        }
        private bool canSettingsUndo()
        {
            return true;
        }

        private bool canSettingsRedo()
        {
            return true;
        }

        /// <summary>
        /// Undo and redo go through the same KeyBindingEvent as the file actions, told apart only
        /// by the MenuActionsEnum value.
        /// </summary>
        private void SettingsUndo()
        {
            _eventAggregator.GetEvent<KeyBindingEvent>().Publish(MenuActionsEnum.Undo);
        }
        private void SettingsRedo()
        {
            _eventAggregator.GetEvent<KeyBindingEvent>().Publish(MenuActionsEnum.Redo);
        }

        /// <summary>
        /// Same rule as the other file can-execute methods: the result is simply visibilityStatus.
        /// </summary>
        private bool canFileSave()
        {
            if (visibilityStatus == true)
                return true;
            else
                return false;
        }
   
        private void FileSave()
        {
            _eventAggregator.GetEvent<KeyBindingEvent>().Publish(MenuActionsEnum.Save);
        }

        private bool canFileSaveAs()
        {
            if (visibilityStatus == true)
                return true;
            else
                return false;
        }

        private void FileSaveAs()
        {
            _eventAggregator.GetEvent<KeyBindingEvent>().Publish(MenuActionsEnum.SaveAs);
        }

        private bool canFileOpen()
        {
            if (visibilityStatus == true)
                return true;
            else
                return false;
        }
   
        private void FileOpen()
        {
            _eventAggregator.GetEvent<KeyBindingEvent>().Publish(MenuActionsEnum.Open);
        }

        private bool canFileNew()
        {
            if (visibilityStatus == true)
                return true;
            else
                return false;
        }

        private void FileNew()
        {
            _eventAggregator.GetEvent<KeyBindingEvent>().Publish(MenuActionsEnum.New);
        }

        /// <summary>
        /// Written as a conditional but equivalent to returning visibilityStatus.
        /// </summary>
        private bool canFileClose()
        {
            return visibilityStatus ? true : false;             
        }

        private void FileClose()
        {
            _eventAggregator.GetEvent<KeyBindingEvent>().Publish(MenuActionsEnum.Close);
        }

        private bool canViewZoomIn()
        {
            return true;
        }

        /// <summary>
        /// Zoom uses its own payload-free events instead of KeyBindingEvent.
        /// </summary>
        private void viewZoomIn()
        {
            _eventAggregator.GetEvent<ZoomInEvent>().Publish();
        }

        private bool canViewZoomOut()
        {
            return true;
        }

        private void viewZoomOut()
        {
            _eventAggregator.GetEvent<ZoomOutEvent>().Publish();
        }
    }
}
