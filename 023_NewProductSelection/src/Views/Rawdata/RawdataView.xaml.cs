/*
 * Code-behind of the raw data connect wizard. It hands the view's MediaElement to the view model,
 * which plays, pauses and stops the installation video itself, and runs the view model's
 * ProtocolChangeCommand when the user picks another connectivity.
 */
using NewProductSelection.ViewModels.Rawdata;
using System.Windows.Controls;

namespace NewProductSelection.Views.Rawdata
{
    public partial class RawdataView : UserControl
    {
        public RawdataView()
        {
            InitializeComponent();
            DataContextChanged += (sender, e) =>
            {
                if (e.NewValue is RawdataViewModel viewModel)
                {
                    viewModel.InstallProcedureVideo = InstallProcedureVideo;
                }
            };
        }

        private void ConnectivitySelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as RawdataViewModel)?.ProtocolChangeCommand.Execute();
        }
    }
}
