/*
 * Prism module of the raw-data sensor's side panel: the panel is shown in the side region from
 * the start, so its view model listens for a raw-data connection before the start pages send one,
 * and it is registered for navigation, since the start pages and other panels navigate to it by
 * name.
 */
using Microsoft.Practices.Unity;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;
using RawDataDeviceConfiguration.Views;

namespace RawDataDeviceConfiguration
{
    public class RawDataDeviceConfigurationModule : IModule
    {
        private IRegionManager _regionManager;
        private IUnityContainer _unityContainer;

        public RawDataDeviceConfigurationModule(IRegionManager regionManager, IUnityContainer unityContainer)
        {
            _regionManager = regionManager;
            _unityContainer = unityContainer;
        }

        public void Initialize()
        {
            _unityContainer.RegisterTypeForNavigation<RawDataDeviceConfigurationView>();
            _regionManager.RegisterViewWithRegion("SideMainViewRegion", typeof(RawDataDeviceConfigurationView));
        }
    }
}
