/*
 * Stands in for part of Prism 6.3 (WPF, Unity); this is not Prism's code. UnityBootstrapper starts
 * the application: it fills the module catalog, makes and configures the Unity container, creates
 * the shell, attaches the region manager to it and initializes the modules.
 */
using System;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Unity;
using Prism.Events;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Regions;

namespace Prism.Unity
{
    /// <summary>
    /// Base class of the application's bootstrapper.
    /// </summary>
    public abstract class UnityBootstrapper
    {
        private bool _useDefaultConfiguration = true;

        public IUnityContainer Container { get; protected set; }

        protected DependencyObject Shell { get; set; }

        protected IModuleCatalog ModuleCatalog { get; set; }

        public void Run()
        {
            Run(true);
        }

        /// <summary>
        /// Runs, in order: CreateModuleCatalog, ConfigureModuleCatalog, CreateContainer,
        /// ConfigureContainer, CreateShell; then, if there is a shell, attaches the region manager
        /// to it, creates its regions and calls InitializeShell; last, InitializeModules. With
        /// runWithDefaultConfiguration false, ConfigureContainer registers no event aggregator
        /// or region manager.
        /// </summary>
        public virtual void Run(bool runWithDefaultConfiguration)
        {
            _useDefaultConfiguration = runWithDefaultConfiguration;

            ModuleCatalog = CreateModuleCatalog() ?? throw new InvalidOperationException("CreateModuleCatalog returned null.");
            ConfigureModuleCatalog();

            Container = CreateContainer() ?? throw new InvalidOperationException("CreateContainer returned null.");
            RegionManager.Container = Container;
            ConfigureContainer();

            Shell = CreateShell();
            if (Shell != null)
            {
                RegionManager.SetRegionManager(Shell, Container.Resolve<IRegionManager>());
                RegionManager.UpdateRegions();
                InitializeShell();
            }

            InitializeModules();
        }

        protected virtual IModuleCatalog CreateModuleCatalog()
        {
            return new ModuleCatalog();
        }

        protected virtual void ConfigureModuleCatalog()
        {
        }

        protected virtual IUnityContainer CreateContainer()
        {
            return new UnityContainer();
        }

        /// <summary>
        /// Registers the container itself and the module catalog, and (with the default
        /// configuration) one EventAggregator and one RegionManager, each under its interface
        /// and its class, unless the interface is already registered. Makes view models for
        /// ViewModelLocator through the container.
        /// </summary>
        protected virtual void ConfigureContainer()
        {
            Container.RegisterInstance<IUnityContainer>(Container, new ExternallyControlledLifetimeManager());
            Container.RegisterInstance<IModuleCatalog>(ModuleCatalog);

            if (_useDefaultConfiguration)
            {
                if (!Container.IsRegistered<IEventAggregator>())
                {
                    var eventAggregator = new EventAggregator();
                    Container.RegisterInstance<IEventAggregator>(eventAggregator);
                    Container.RegisterInstance(eventAggregator);
                }

                if (!Container.IsRegistered<IRegionManager>())
                {
                    var regionManager = new RegionManager();
                    Container.RegisterInstance<IRegionManager>(regionManager);
                    Container.RegisterInstance(regionManager);
                }
            }

            ViewModelLocationProvider.SetDefaultViewModelFactory(type => Container.Resolve(type));
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        /// <summary>
        /// Makes each WhenAvailable module of the catalog through the container, in catalog order,
        /// and calls its Initialize.
        /// </summary>
        protected virtual void InitializeModules()
        {
            foreach (ModuleInfo moduleInfo in ModuleCatalog.Modules.ToList())
            {
                if (moduleInfo.InitializationMode != InitializationMode.WhenAvailable)
                {
                    continue;
                }

                try
                {
                    var module = (IModule)Container.Resolve(moduleInfo.ModuleType);
                    module.Initialize();
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException($"Module '{moduleInfo.ModuleName}' could not be initialized: {ex.Message}", ex);
                }
            }
        }
    }
}
