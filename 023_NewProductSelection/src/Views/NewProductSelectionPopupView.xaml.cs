/*
 * Code-behind of the product popup; it only loads the XAML. DialogService sets the view model
 * (NewProductSelectionPopupViewModel) as DataContext and hosts the view in a window.
 */
using System.Windows.Controls;

namespace NewProductSelection.Views
{
    public partial class NewProductSelectionPopupView : UserControl
    {
        public NewProductSelectionPopupView()
        {
            InitializeComponent();
        }
    }
}
