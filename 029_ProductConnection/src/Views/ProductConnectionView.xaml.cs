/*
 * Code-behind of the start page; it loads the XAML and binds it to a view model that publishes
 * through the program's event aggregator and navigates the shell's regions.
 */
using Prism.Events;
using Prism.Regions;
using ProductConnection.ViewModels;
using System.Windows.Controls;

namespace ProductConnection.Views
{
    public partial class ProductConnectionView : UserControl
    {
        public ProductConnectionView(IEventAggregator eventAggregator, IRegionManager regionManager)
        {
            InitializeComponent();
            DataContext = new ProductConnectionViewModel(eventAggregator, regionManager);
        }
    }
}
