/*
 * Code-behind of the About dialog; it only loads the XAML, and the texts come from the bound view
 * model.
 */
using System.Windows.Controls;

namespace AboutPopup.Views
{
    /// <summary>
    /// Interaction logic for AboutPopupView.xaml
    /// </summary>
    public partial class AboutPopupView : UserControl
    {
        public AboutPopupView()
        {
            InitializeComponent();
        }
    }
}
