using System.Windows;
using System.Windows.Controls;

namespace FormatFormWindow.Views
{
    /// <summary>
    /// Interaction logic for FormatFormWindowView.xaml
    /// </summary>
    public partial class FormatFormWindowView : UserControl
    {
        public FormatFormWindowView()
        {
            // Builds the XAML tree; FormatRadControl stays null until this call returns.
            InitializeComponent();
        }

        /// <summary>
        /// The XAML Loaded attribute names this handler, so renaming or removing it breaks the
        /// build.
        /// </summary>
        private void FormatFormWindowView_OnLoaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
