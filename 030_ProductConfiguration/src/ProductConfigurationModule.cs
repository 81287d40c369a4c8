/*
 * Prism module of the product configuration page: makes ProductConfigurationView reachable by
 * navigation under its class name and adds it to the full-content region.
 */
using Microsoft.Practices.Unity;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;
using ProductConfiguration.Views;

namespace ProductConfiguration
{
    public class ProductConfigurationModule : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly IUnityContainer _unityContainer;

        public ProductConfigurationModule(IRegionManager regionManager, IUnityContainer unityContainer)
        {
            _regionManager = regionManager;
            _unityContainer = unityContainer;
        }

        public void Initialize()
        {
            // The product page's Back command navigates here by the view's name.
            _unityContainer.RegisterTypeForNavigation<ProductConfigurationView>();
            _regionManager.RegisterViewWithRegion("FullContentMainViewRegion", typeof(ProductConfigurationView));
        }
    }
}
