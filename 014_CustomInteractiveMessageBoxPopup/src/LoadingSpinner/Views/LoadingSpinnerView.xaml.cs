/*
 * Code-behind of the busy window; it only loads the XAML. LoadingSpinnerViewModel opens and
 * closes it.
 */
using System.Windows;

namespace LoadingSpinner.Views
{
    /// <summary>
    /// Interaction logic for LoadingSpinnerView.xaml
    /// </summary>
    public partial class LoadingSpinnerView : Window
    {
        public LoadingSpinnerView()
        {
            InitializeComponent();
        }
    }
}
