/*
 * Stands in for part of Prism 6.3 (WPF, Unity); this is not Prism's code. A module is a class
 * with an Initialize method; the module catalog lists the module types in the order they were
 * added, and the bootstrapper initializes the WhenAvailable ones in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Modularity
{
    /// <summary>
    /// A module; the bootstrapper makes it through the container and calls Initialize.
    /// </summary>
    public interface IModule
    {
        void Initialize();
    }

    /// <summary>
    /// When a module is initialized.
    /// </summary>
    public enum InitializationMode
    {
        /// <summary>When the application starts.</summary>
        WhenAvailable,

        /// <summary>Only when asked for; the bootstrapper does not initialize it.</summary>
        OnDemand
    }

    /// <summary>
    /// One catalog entry.
    /// </summary>
    public class ModuleInfo
    {
        public ModuleInfo(string moduleName, Type moduleType, InitializationMode initializationMode)
        {
            ModuleName = moduleName ?? throw new ArgumentNullException(nameof(moduleName));
            ModuleType = moduleType ?? throw new ArgumentNullException(nameof(moduleType));
            InitializationMode = initializationMode;
        }

        public string ModuleName { get; }

        public Type ModuleType { get; }

        public InitializationMode InitializationMode { get; }
    }

    /// <summary>
    /// The modules of the application.
    /// </summary>
    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }
    }

    /// <summary>
    /// A module catalog filled in code.
    /// </summary>
    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

        public IEnumerable<ModuleInfo> Modules => _modules;

        /// <summary>
        /// Adds a module named after its type. Throws if the type is not an IModule or a module
        /// of that name is already in the catalog.
        /// </summary>
        public ModuleCatalog AddModule(Type moduleType, InitializationMode mode = InitializationMode.WhenAvailable)
        {
            if (moduleType == null)
            {
                throw new ArgumentNullException(nameof(moduleType));
            }

            if (!typeof(IModule).IsAssignableFrom(moduleType))
            {
                throw new ArgumentException($"{moduleType.FullName} does not implement IModule.", nameof(moduleType));
            }

            if (_modules.Any(m => m.ModuleName == moduleType.Name))
            {
                throw new ArgumentException($"A module named '{moduleType.Name}' is already in the catalog.", nameof(moduleType));
            }

            _modules.Add(new ModuleInfo(moduleType.Name, moduleType, mode));
            return this;
        }
    }
}
