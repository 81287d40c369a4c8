using AnticollisionDataVisualization.Views;
using Microsoft.Practices.Unity;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;

namespace AnticollisionDataVisualization
{
    /// <summary>
    /// Prism module that makes the four anticollision screens reachable by navigation and shows
    /// them in the main content region; the shell discovers and initializes it through IModule.
    /// </summary>
    public class AnticollisionDataVisualizationModule : IModule
    {
        private IUnityContainer _unityContainer;
        private IRegionManager _regionManager;

        public AnticollisionDataVisualizationModule(IUnityContainer unityContainer, IRegionManager regionManager)
        {
            _unityContainer = unityContainer;
            _regionManager = regionManager;
        }
        public void Initialize()
        {
            // Registering for navigation lets RequestNavigate resolve each view by its class name
            // as the navigation key.
            _unityContainer.RegisterTypeForNavigation<AnticollisionDataVisualizationView>();
            _unityContainer.RegisterTypeForNavigation<AnticollisionFieldsettingView>();
            _unityContainer.RegisterTypeForNavigation<AnticollisionOutputsettingView>();
            _unityContainer.RegisterTypeForNavigation<AnticollisionFieldmonitoringView>();
            // View discovery attaches the views whenever "ContentMainViewRegion" is created, so
            // this name must match the region name defined in the shell.
            _regionManager.RegisterViewWithRegion("ContentMainViewRegion", typeof(AnticollisionDataVisualizationView));
            _regionManager.RegisterViewWithRegion("ContentMainViewRegion", typeof(AnticollisionFieldsettingView));
            _regionManager.RegisterViewWithRegion("ContentMainViewRegion", typeof(AnticollisionOutputsettingView));
            _regionManager.RegisterViewWithRegion("ContentMainViewRegion", typeof(AnticollisionFieldmonitoringView));
        }
    }
}
