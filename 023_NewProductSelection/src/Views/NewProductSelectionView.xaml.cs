using Prism.Events;
using Prism.Regions;
using System.Windows.Controls;


namespace NewProductSelection.Views
{

    public partial class NewProductSelectionView : UserControl
    {
        /// <summary>
        /// The container hands in the shell's region manager, so the page navigates the shell's
        /// regions.
        /// </summary>
        public NewProductSelectionView(IEventAggregator eventAggregator, IRegionManager regionManager)
        {
            InitializeComponent();
            DataContext = new NewProductSelection.ViewModels.NewProductSelectionViewModel(eventAggregator, regionManager);
        }
    }
}
