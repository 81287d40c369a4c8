/*
 * Prism module of the navigation sensor's side panel. The panel is shown in the side region from
 * the start, so its view model listens for a navigation sensor before one is connected, and it is
 * registered for navigation under its class name, which the wizards and the other panels navigate
 * to.
 */
using Microsoft.Practices.Unity;
using NavigationDeviceConfiguration.Views;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;

namespace NavigationDeviceConfiguration
{
    public class NavigationDeviceConfigurationModule : IModule
    {
        private IRegionManager _regionManager;
        private IUnityContainer _unityContainer;

        public NavigationDeviceConfigurationModule(IRegionManager regionManager, IUnityContainer unityContainer)
        {
            _regionManager = regionManager;
            _unityContainer = unityContainer;
        }

        public void Initialize()
        {
            _unityContainer.RegisterTypeForNavigation<NavigationDeviceConfigurationView>();
            _regionManager.RegisterViewWithRegion("SideMainViewRegion", typeof(NavigationDeviceConfigurationView));
        }
    }
}
