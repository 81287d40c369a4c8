/*
 * Code-behind of the apply confirmation; it only loads the XAML, and the rows, the check box and
 * the buttons are bound to the view model.
 */
using System.Windows.Controls;

namespace ChangeSettingsValidationPopup.Views
{
    /// <summary>
    /// Interaction logic for ChangeSettingsValidationPopupView.xaml
    /// </summary>
    public partial class ChangeSettingsValidationPopupView : UserControl
    {
        public ChangeSettingsValidationPopupView()
        {
            InitializeComponent();
        }
    }
}
