/*
 * Configures and starts the Prism Unity application. Run stores the splash screen, then the base
 * bootstrapper calls the overrides below in Prism's own order. The container gets the JSON
 * configuration and a ConfigurationHelper registration. The shell is resolved from the container,
 * and once it becomes the main window the splash screen is closed and the window is shown.
 */
using System;
using System.Windows;
using AnticollisionDataVisualization;
using AnticollisionDeviceConfiguration;
using MenuHeaderMain;
using NavigationDeviceConfiguration;
using NewProductSelection;
using ProductConfiguration;
using ProductConnection;
using RawDataDeviceConfiguration;
using Prism.Unity;
using Prism.Modularity;
using Microsoft.Practices.Unity;
using RawdataDataVisualization;
using GallaVik.Configuration;
using GallaVik;
using Microsoft.Extensions.Configuration;
using System.IO;
using NLog;
using BrateRen.Views;
using Settings = BrateRen.Properties.Settings;

namespace BrateRen
{
    public class Bootstrapper : UnityBootstrapper
    {
        /// <summary>
        /// Set only by this Run overload, and InitializeShell relies on it, so calling the base Run
        /// directly would leave it null.
        /// </summary>
        private CustomSplashscreen _splashscreen;
        public void Run(CustomSplashscreen splashscreen, bool runWithDefaultConfiguration)
        {
            _splashscreen = splashscreen;
            base.Run(runWithDefaultConfiguration);
        }

        protected override DependencyObject CreateShell()
        {
            // Resolving through the container lets Unity supply the IRegionManager and
            // IEventAggregator that BrateRenView's constructor needs.
            var shell = Container.Resolve<BrateRenView>();
            return shell;
        }

        protected override void InitializeShell()
        {
            // The cast throws if the shell is not a Window; the null check covers only a missing
            // shell, and in that case the splash screen stays open.
            Application.Current.MainWindow = (Window)Shell;
            if (Application.Current.MainWindow != null)
            {
                _splashscreen.Close();
                BrateRen.Helpers.AppIconHelper.InitAppIcon(Application.Current.MainWindow);
                Application.Current.MainWindow.Show();
            }
        }
        /// <summary>
        /// Create the app's module catalog.</summary>
        protected override void ConfigureModuleCatalog()
        {
            base.ConfigureModuleCatalog();
            // The cast assumes the base method created a ModuleCatalog, which is what
            // UnityBootstrapper creates by default.
            var catalog = (ModuleCatalog)ModuleCatalog;
            catalog.AddModule(typeof(MenuHeaderMainModule));
            catalog.AddModule(typeof(ProductConnectionModule));
            catalog.AddModule(typeof(ProductConfigurationModule));
            catalog.AddModule(typeof(NewProductSelectionModule));
            catalog.AddModule(typeof(RawDataDeviceConfigurationModule), InitializationMode.WhenAvailable);
            catalog.AddModule(typeof(RawdataDataVisualizationModule));
            catalog.AddModule(typeof(NavigationDeviceConfigurationModule), InitializationMode.WhenAvailable);
            catalog.AddModule(typeof(AnticollisionDeviceConfigurationModule), InitializationMode.WhenAvailable);

            catalog.AddModule(typeof(AnticollisionDataVisualizationModule));
            catalog.AddModule(typeof(LanguageSupport.LanguageSupportModule));

        }
        /// <summary>
        /// Registers the application configuration in the container.
        /// </summary>
        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();

            // For a base directory that ends in a separator, GetParent returns that same directory
            // without the separator, so appsettings.json is read from the application folder. The
            // file is required, so Build throws if it is missing, and edits to it on disk reload
            // the configuration while the application runs.
            var configuration = new ConfigurationBuilder()
                                        .SetBasePath(Directory.GetParent(AppContext.BaseDirectory).FullName)
                                        .AddJsonFile("appsettings.json", optional: false, reloadOnChange: true)
                                        .Build();


            // Registered as a single instance, so every consumer shares the same reloading
            // configuration.
            Container.RegisterInstance<IConfigurationRoot>(configuration);
            // Registered without a lifetime manager, so Unity builds a new ConfigurationHelper on
            // each resolve.
            Container.RegisterType<ConfigurationHelper>();

        }
    }
}
