/*
 * Prism module of the start page: makes ProductConnectionView reachable by navigation under its
 * class name and shows it in the full-content region, where it is the first page at start.
 */
using Microsoft.Practices.Unity;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;
using ProductConnection.Views;

namespace ProductConnection
{
    public class ProductConnectionModule : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly IUnityContainer _unityContainer;

        public ProductConnectionModule(IRegionManager regionManager, IUnityContainer unityContainer)
        {
            _regionManager = regionManager;
            _unityContainer = unityContainer;
        }

        public void Initialize()
        {
            // The product page's Back command navigates here by the view's name.
            _unityContainer.RegisterTypeForNavigation<ProductConnectionView>();
            _regionManager.RegisterViewWithRegion("FullContentMainViewRegion", typeof(ProductConnectionView));
        }
    }
}
