/*
 * View model of the start page. Starting a new project or opening a file tells the parts how the
 * project starts through ProductConnectionEvent and then shows the product page, whose tile makes
 * the project or opens the file dialog. Connecting a sensor shows the product configuration page,
 * whose "New sensor" leads to the chosen product's connect wizard and is where the product page's
 * Back returns.
 */
using GallaVik.Enum;
using PelroVo;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;

namespace ProductConnection.ViewModels
{
    public class ProductConnectionViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IRegionManager _regionManager;

        /// <summary>
        /// The parameter is the ProductConnectionTypeEnum value of the chosen button.
        /// </summary>
        public DelegateCommand<object> ProductConnectionTypeCommand { get; }

        public ProductConnectionViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
        {
            _eventAggregator = eventAggregator;
            _regionManager = regionManager;
            ProductConnectionTypeCommand = new DelegateCommand<object>(SelectProductConnectionType);
        }

        /// <summary>
        /// Published before the navigation, so the product page already holds the mode when it is
        /// shown.
        /// </summary>
        private void SelectProductConnectionType(object productConnectionType)
        {
            if ((ProductConnectionTypeEnum)productConnectionType == ProductConnectionTypeEnum.ConnectSensor)
            {
                _regionManager.RequestNavigate("FullContentMainViewRegion", "ProductConfigurationView");
                return;
            }

            _eventAggregator.GetEvent<ProductConnectionEvent>().Publish((ProductConnectionTypeEnum)productConnectionType);
            _regionManager.RequestNavigate("FullContentMainViewRegion", "NewProductSelectionView");
        }
    }
}
