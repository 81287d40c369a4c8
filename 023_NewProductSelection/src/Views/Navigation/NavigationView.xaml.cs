/*
 * Code-behind of the navigation connect wizard. It hands the view's MediaElement to the view model,
 * which plays, pauses and stops the installation video itself, and runs the view model's
 * ProtocolChangeCommand when the user picks another connectivity.
 */
using NewProductSelection.ViewModels.Navigation;
using System.Windows.Controls;

namespace NewProductSelection.Views.Navigation
{
    public partial class NavigationView : UserControl
    {
        public NavigationView()
        {
            InitializeComponent();
            DataContextChanged += (sender, e) =>
            {
                if (e.NewValue is NavigationViewModel viewModel)
                {
                    viewModel.InstallProcedureVideo = InstallProcedureVideo;
                }
            };
        }

        private void ConnectivitySelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as NavigationViewModel)?.ProtocolChangeCommand.Execute();
        }
    }
}
