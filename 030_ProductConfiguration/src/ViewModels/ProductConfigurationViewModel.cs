/*
 * View model of the product configuration page, where the product page's Back leads in every mode
 * but Connection. A new sensor is the Configuration mode, in which the product page opens the
 * connect wizard of the chosen product; opening a file is the OpenFile mode. Each choice is
 * published through ProductConnectionEvent before the product page is shown. Back returns to the
 * start page.
 */
using GallaVik.Enum;
using PelroVo;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;

namespace ProductConfiguration.ViewModels
{
    public class ProductConfigurationViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IRegionManager _regionManager;

        /// <summary>
        /// The parameter is the ProductConnectionTypeEnum value of the chosen button.
        /// </summary>
        public DelegateCommand<object> ProductConnectionTypeCommand { get; }

        public DelegateCommand BackCommand { get; }

        public ProductConfigurationViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
        {
            _eventAggregator = eventAggregator;
            _regionManager = regionManager;
            ProductConnectionTypeCommand = new DelegateCommand<object>(SelectProductConnectionType);
            BackCommand = new DelegateCommand(() => _regionManager.RequestNavigate("FullContentMainViewRegion", "ProductConnectionView"));
        }

        private void SelectProductConnectionType(object productConnectionType)
        {
            _eventAggregator.GetEvent<ProductConnectionEvent>().Publish((ProductConnectionTypeEnum)productConnectionType);
            _regionManager.RequestNavigate("FullContentMainViewRegion", "NewProductSelectionView");
        }
    }
}
