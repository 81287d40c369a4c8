using AnticollisionDataVisualization.ViewModels;
using GallaVik.Configuration;
using Prism.Events;
using Prism.Regions;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace AnticollisionDataVisualization.Views
{
    /// <summary>
    /// Interaction logic for AnticollisionDataVisualizationView.xaml
    /// </summary>
    public partial class AnticollisionDataVisualizationView : UserControl
    {
        #region Private members
        // ViewModel instance
        private readonly AnticollisionDataVisualizationViewModel _viewModel;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public AnticollisionDataVisualizationView(IEventAggregator eventAggregator, IRegionManager regionManager,
            ConfigurationHelper pConfigHelper)
        {
            InitializeComponent();

            // Initialize ViewModel
            _viewModel = new AnticollisionDataVisualizationViewModel(eventAggregator, regionManager, pConfigHelper);
            // The view model is set as DataContext before its properties change, so bindings see
            // the update.
            DataContext = _viewModel;

            // Hide detection mode
            _viewModel.DetectionModeVisibility = Visibility.Collapsed;
        }
        #endregion

        #region Command Handlers
        /// <summary>
        /// Blocks cut, copy and paste on the numeric boxes that use it, so pasted text cannot
        /// bypass the PreviewTextInput filters.
        /// </summary>
        private void HandleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Cut || e.Command == ApplicationCommands.Copy | e.Command == ApplicationCommands.Paste)
            {
                e.CanExecute = false;
                e.Handled = true;
            }
        }
        #endregion

        #region Event Handlers
        private void NumericTextBoxInput(object sender, TextCompositionEventArgs e)
        {
            // Accepts an empty chunk, or an optional minus sign with up to three digits. For
            // example, "-" and "5" pass, but letters do not.
            Regex regex = new Regex("^(|-?([0-9]{0,3}))$");

            if (regex.IsMatch(e.Text))
            {
                if (!(e.Text == "." && ((TextBox)sender).Text.Contains(e.Text)))
                {
                    e.Handled = false;
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        private void NumericPositiveTextBoxInput(object sender, TextCompositionEventArgs e)
        {
            // Accepts exactly one digit per input, so a minus sign, a letter or an empty chunk is
            // rejected. Boxes using this handler can only hold non-negative whole numbers typed
            // digit by digit.
            Regex regex = new Regex(@"^[0-9]$");

            if (regex.IsMatch(e.Text))
            {
                if (!(e.Text == "." && ((TextBox)sender).Text.Contains(e.Text)))
                {
                    e.Handled = false;
                }
            }
            else
            {
                e.Handled = true;
            }
        }
        #endregion
    }
}
