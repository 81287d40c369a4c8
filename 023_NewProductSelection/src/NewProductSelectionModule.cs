using Microsoft.Practices.Unity;
using NewProductSelection.Views;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;
namespace NewProductSelection
{
    public class NewProductSelectionModule : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly IUnityContainer _iunityContainer;

        /// <summary>
        /// Both services arrive from the container when the module is loaded.
        /// </summary>
        public NewProductSelectionModule(IRegionManager regionManager, IUnityContainer iunityContainer)
        {
            _regionManager = regionManager;
            _iunityContainer = iunityContainer;
        }

        public void Initialize()
        {
            // The start pages navigate to the view by its name.
            _iunityContainer.RegisterTypeForNavigation<NewProductSelectionView>();
            // Registering by type lets Prism create the view, resolving its constructor arguments,
            // whenever the region named "FullContentMainViewRegion" is created.
            _regionManager.RegisterViewWithRegion("FullContentMainViewRegion", typeof(NewProductSelectionView));         
        }
    }
}
