using Microsoft.Practices.Unity;
using Prism.Modularity;
using Prism.Regions;
using MenuHeaderMain.Views;

namespace MenuHeaderMain
{
   public class MenuHeaderMainModule : IModule
    {
        IRegionManager regionManager;
        IUnityContainer unityContainer;
        public MenuHeaderMainModule(IRegionManager _regionManager, IUnityContainer _unityContainer)
        {
            regionManager = _regionManager;
            unityContainer = _unityContainer;
        }

        public void Initialize()
        {
            // The view is resolved through the container each time the region is shown, so its
            // constructor dependencies come from Unity.
            this.regionManager.RegisterViewWithRegion("MenuHeaderRegion", typeof(MenuHeaderMainView));
        }
    }
}
