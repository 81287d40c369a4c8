/*
 * Code-behind of the document dialog: once loaded, the browser control navigates to the view
 * model's PDF if that file exists (WebBrowser.Source cannot be bound).
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PDFViewerPopup.ViewModels;

namespace PDFViewerPopup.Views
{
    /// <summary>
    /// Interaction logic for PDFViewerPopupView.xaml
    /// </summary>
    public partial class PDFViewerPopupView : UserControl
    {
        public PDFViewerPopupView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is PDFViewerPopupViewModel viewModel && viewModel.DocumentExists)
            {
                Browser.Navigate(new Uri(viewModel.DocumentPath));
            }
        }
    }
}
