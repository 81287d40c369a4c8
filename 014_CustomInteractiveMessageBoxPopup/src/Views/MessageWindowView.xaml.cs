/*
 * Loads the popup's XAML; the view model then sets its named icon, text and button elements
 * directly.
 */
using System.Windows;
using System.Windows.Interop;

namespace CustomInteractiveMessageBoxPopup.Views
{
    /// <summary>
    /// Interaction logic for MessageWindowView.xaml
    /// </summary>
    public partial class MessageWindowView
    {
        public MessageWindowView()
        {
            InitializeComponent();
        }
    }
}
