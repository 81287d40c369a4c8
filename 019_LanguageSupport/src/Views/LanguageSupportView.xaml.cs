using System.Windows;
using System.Windows.Controls;
using Prism.Events;
using Prism.Regions;
using LanguageSupport.ViewModels;

namespace LanguageSupport.Views
{
    /// <summary>
    /// Interaction logic for LanguageSupportView.xaml
    /// </summary>
    public partial class LanguageSupportView : UserControl
    {
        public LanguageSupportView(IEventAggregator eventAggregator, RegionManager regionManager)
        {
            InitializeComponent();
            // The view model is created here rather than by the container, so it receives the
            // services passed to this view.
            this.DataContext = new LanguageSupportViewModel(eventAggregator, regionManager);
        }
    }
}
