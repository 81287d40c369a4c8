using LanguageSupport.Views;
using Microsoft.Practices.Unity;
using Prism.Modularity;
using Prism.Regions;
using System.Windows;

namespace LanguageSupport
{
    public class LanguageSupportModule : IModule
    {
        private IRegionManager regionManager;
        private IUnityContainer unityContainer;

        public LanguageSupportModule(IRegionManager _regionManager, IUnityContainer _unityContainer)
        {
            regionManager = _regionManager;
            unityContainer = _unityContainer;
        }

        /// <summary>
        /// Prism calls this when the module loads. LanguageSupportView shows nothing, so no region
        /// takes it; the language itself is set by LanguageSupportViewModel's static methods.
        /// </summary>
        public void Initialize()
        {
        }
    }
}
