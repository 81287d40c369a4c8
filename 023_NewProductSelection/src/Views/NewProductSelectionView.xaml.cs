using Prism.Events;
using Prism.Regions;
using System.Windows.Controls;


namespace NewProductSelection.Views
{

    public partial class NewProductSelectionView : UserControl
    {
        /// <summary>
        /// The constructor takes the concrete RegionManager rather than IRegionManager, so the
        /// container must be able to build that class.
        /// </summary>
        public NewProductSelectionView(IEventAggregator eventAggregator, RegionManager regionManager)
        {
            InitializeComponent();
            DataContext = new NewProductSelection.ViewModels.NewProductSelectionViewModel(eventAggregator, regionManager);
        }
    }
}
