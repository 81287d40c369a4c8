/*
 * Prism module of the anticollision side panel: makes AnticollisionDeviceConfigurationView
 * reachable by navigation under its class name (the connect wizard navigates
 * "SideMainViewRegion" to it) and shows it in that region at start.
 */
using AnticollisionDeviceConfiguration.Views;
using Microsoft.Practices.Unity;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;

namespace AnticollisionDeviceConfiguration
{
    public class AnticollisionDeviceConfigurationModule : IModule
    {
        private IRegionManager _regionManager;
        private IUnityContainer _unityContainer;

        public AnticollisionDeviceConfigurationModule(IRegionManager regionManager, IUnityContainer unityContainer)
        {
            _regionManager = regionManager;
            _unityContainer = unityContainer;
        }

        public void Initialize()
        {
            _unityContainer.RegisterTypeForNavigation<AnticollisionDeviceConfigurationView>();
            _regionManager.RegisterViewWithRegion("SideMainViewRegion", typeof(AnticollisionDeviceConfigurationView));
        }
    }
}
