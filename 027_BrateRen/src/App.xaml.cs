/*
 * Starts the application. The constructor runs before OnStartup: it reads the stored language into
 * ImperialGlobalVar, shows the splash screen, hooks the dispatcher exception handler and sets the
 * Light theme. OnStartup then sets the default WPF language from the current culture and passes
 * the splash screen to the Bootstrapper, which closes it once the main window exists. Exceptions
 * that reach the dispatcher are logged and shown to the user, and the application keeps running.
 */
using System;
using System.Linq;
using GallaVik.GlobalVariables;
using Microsoft.Extensions.Configuration;
using NLog;
using BrateRen.Views;
using Application = System.Windows.Application;
using GallaVik.RegistryHelper;
using BrateRen.ViewModels;
using System.Windows;
using System.Globalization;
using System.Windows.Markup;
using GallaVik.Enum;
using System.Windows.Threading;
using CustomInteractiveMessageBoxPopup.ViewModels;

namespace BrateRen
{
    /// <summary>
    /// Logica di interazione per App.xaml
    /// </summary>
    public partial class App : Application
    {
        private NLog.Logger _log;
        /// <summary>
        /// Created in the constructor so it is visible while modules load; only the Bootstrapper
        /// closes it, so it must be handed over in OnStartup.
        /// </summary>
        private CustomSplashscreen splashscreen;

        public App()
        {
            _log = LogManager.GetLogger("LOGGER");

            // Must be set before the splash screen is created, because the splash screen's
            // constructor picks its loading text from SelectedLanguage.
            ImperialGlobalVar.SelectedLanguage = StarfleetRegistry.GetAppLanguage();

            splashscreen = new CustomSplashscreen();
            splashscreen.Show();

            // Subscribed before startup so that exceptions thrown on the UI thread while
            // bootstrapping also reach OnDispatcherUnhandledException.
            this.Dispatcher.UnhandledException += OnDispatcherUnhandledException;

            InitializeCurrentSelectedLanguage();
            ImperialGlobalVar.CurrentTheme = ThemesEnum.Light;
        }

        private void InitializeCurrentSelectedLanguage()
        {
            LanguageSupport.ViewModels.LanguageSupportViewModel.InitializeCurrentLanguageAsync();
        }

        private void InitTheme()
        {
            ImperialGlobalVar.CurrentTheme = (ThemesEnum)StarfleetRegistry.GetTheme();
        }

        /// <summary>
        /// OverrideMetadata may be called only once per type in a process, so this setup belongs in
        /// OnStartup and not in code that can run again.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Imposta la lingua usando la cultura corrente
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));

            // Creazione e avvio del bootstrapper
            var bootstrapper = new Bootstrapper();
            // Passing true makes Prism run its default configuration steps; the splash screen goes
            // along so that InitializeShell can close it.
            bootstrapper.Run(splashscreen, true);
        }
        /// <summary>
        /// Runs on the UI thread for any exception no other code handled; later operations continue
        /// from whatever state the failing code left behind.
        /// </summary>
        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Log the exception using NLog
            _log.Fatal(e.Exception, "A general uncaught exception has been raised, message is " + e.Exception.Message);
            // Writes the stack trace as a separate entry after the full exception.
            _log.Fatal(e.Exception.StackTrace);

            // Display a user-friendly message
            MessageWindowViewModel.MsgShow(e.Exception.Message, MessagePopupButtonTypes.YesNo, MessagePopupTypes.error);

            // Mark the exception as handled to prevent the application from closing
            e.Handled = true;
        }
    }
}
