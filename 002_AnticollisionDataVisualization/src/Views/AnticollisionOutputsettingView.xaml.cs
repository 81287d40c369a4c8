using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AnticollisionDataVisualization.ViewModels;
using GallaVik.Configuration;
using Prism.Events;
using Prism.Regions;

namespace AnticollisionDataVisualization.Views
{
    public partial class AnticollisionOutputsettingView : UserControl
    {
        #region Private members
        // Event aggregator
        private IEventAggregator _eventAggregator;
        // Region manager
        private IRegionManager _regionManager;
        // Configuration helper
        private ConfigurationHelper _pConfigHelper;
        #endregion

        #region Constructor
        public AnticollisionOutputsettingView(IEventAggregator eventAggregator, IRegionManager regionManager, ConfigurationHelper pConfigHelper)
        {
            InitializeComponent();

            // Each view builds its own view model from the injected services instead of getting
            // one from the container.
            this.DataContext = new AnticollisionOutputsettingViewModel(eventAggregator, regionManager, pConfigHelper);
        }
        #endregion


        #region CommandHandlers
        /// <summary>
        /// Blocks cut, copy and paste, so text reaches the box only through typing, which the
        /// PreviewTextInput handlers filter.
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

        #region Event Handler
        private void NumericTextBoxInput(object sender, TextCompositionEventArgs e)
        {
            // Each typed chunk must be empty, or an optional minus sign followed by at most three
            // digits. For example, "7" and "-" pass, but "a" and "." do not.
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
                // Marking the input handled keeps the rejected text out of the box.
                e.Handled = true;
            }
        }
        #endregion
    }
}
