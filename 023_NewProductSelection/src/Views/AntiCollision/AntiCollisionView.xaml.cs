/*
 * Code-behind of the anticollision connect wizard. It hands the view's MediaElement to the view model,
 * which plays, pauses and stops the installation video itself, and runs the view model's
 * ProtocolChangeCommand when the user picks another connectivity.
 */
using NewProductSelection.ViewModels.AntiCollision;
using System.Windows.Controls;

namespace NewProductSelection.Views.AntiCollision
{
    public partial class AntiCollisionView : UserControl
    {
        public AntiCollisionView()
        {
            InitializeComponent();
            DataContextChanged += (sender, e) =>
            {
                if (e.NewValue is AntiCollisionViewModel viewModel)
                {
                    viewModel.InstallProcedureVideo = InstallProcedureVideo;
                }
            };
        }

        private void ConnectivitySelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as AntiCollisionViewModel)?.ProtocolChangeCommand.Execute();
        }
    }
}
