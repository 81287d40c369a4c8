using Microsoft.Practices.Unity;
using Prism.Regions;
using Prism.Modularity;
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
        /// container when the "ContentMainViewRegion" region is first shown.
        /// </summary>
        public void Initialize()
        {
            _regionManager.RegisterViewWithRegion("ContentMainViewRegion", typeof(RawdataDataVisualizationView));
        }
    }
}
