using Microsoft.Practices.Unity;
using Prism.Regions;
using Prism.Modularity;
using Prism.Unity;
using RawdataDataVisualization.Views;

namespace RawdataDataVisualization
{
    public class RawdataDataVisualizationModule : IModule
    {
        IUnityContainer _unityContainer;
        IRegionManager _regionManager;

        public RawdataDataVisualizationModule(IUnityContainer unityContainer, IRegionManager regionManager)
        {
            _unityContainer = unityContainer;
            _regionManager = regionManager;
        }

        /// <summary>
        /// Registers the view type instead of an instance, so Prism creates the view through the
        /// container when the "ContentMainViewRegion" region is first shown; the view is also
        /// registered for navigation, since the start pages navigate to it by name.
        /// </summary>
        public void Initialize()
        {
            _unityContainer.RegisterTypeForNavigation<RawdataDataVisualizationView>();
            _regionManager.RegisterViewWithRegion("ContentMainViewRegion", typeof(RawdataDataVisualizationView));
        }
    }
}
