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
        /// Prism calls this when the module loads. The view is registered by type, so the container
        /// builds it and must be able to supply its constructor arguments.
        /// </summary>
        public void Initialize()
        {
            regionManager.RegisterViewWithRegion(string.Empty, typeof(LanguageSupportView));
        }
    }
}
