/*
 * Code-behind for the error log view; it only loads the DataGrid layout defined in XAML.
 */
using System.Windows.Controls;

namespace ErrorLog.Views
{
    /// <summary>
    /// Interaction logic for ErrorLogView.xaml
    /// </summary>
    public partial class ErrorLogView : UserControl
    {
        public ErrorLogView()
        {
            InitializeComponent();
        }
    }
}
