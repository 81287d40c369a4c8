/*
 * Code-behind of the product configuration page; it loads the XAML and binds it to a view model
 * that publishes through the program's event aggregator and navigates the shell's regions.
 */
using Prism.Events;
using Prism.Regions;
using ProductConfiguration.ViewModels;
using System.Windows.Controls;

namespace ProductConfiguration.Views
{
    public partial class ProductConfigurationView : UserControl
    {
        public ProductConfigurationView(IEventAggregator eventAggregator, IRegionManager regionManager)
        {
            InitializeComponent();
            DataContext = new ProductConfigurationViewModel(eventAggregator, regionManager);
        }
    }
}
