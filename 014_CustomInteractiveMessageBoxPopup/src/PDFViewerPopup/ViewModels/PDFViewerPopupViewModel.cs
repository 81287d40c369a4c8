/*
 * Dialog view model of a help document. The callers pass a caption and a document name without
 * extension (e.g. "user-guide", "operating-instructions-de"); the document is the PDF of that name
 * in the Docs folder beside the exe. The view shows it in a browser control; Open hands it to the
 * program Windows opens PDFs with, and Close closes the dialog.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using DialogWindow.Dialogs.DialogService;
using Prism.Commands;

namespace PDFViewerPopup.ViewModels
{
    public class PDFViewerPopupViewModel : DialogViewModelBase
    {
        private const string DocsFolder = "Docs";
        private const string PdfExtension = ".pdf";

        public PDFViewerPopupViewModel(string title, string name)
        {
            Title = title;
            DocumentName = name ?? string.Empty;
            string fileName = DocumentName.EndsWith(PdfExtension, StringComparison.OrdinalIgnoreCase) ? DocumentName : DocumentName + PdfExtension;
            DocumentPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DocsFolder, fileName);
            OpenCommand = new DelegateCommand(Open, () => DocumentExists);
            CloseCommand = new DelegateCommand<object>(parameter => CloseDialog(parameter as Window));
        }

        public string DocumentName { get; }

        /// <summary>
        /// Full path of the PDF, whether or not the file exists.
        /// </summary>
        public string DocumentPath { get; }

        public bool DocumentExists => File.Exists(DocumentPath);

        public DelegateCommand OpenCommand { get; }

        public DelegateCommand<object> CloseCommand { get; }

        private void Open()
        {
            Process.Start(new ProcessStartInfo(DocumentPath) { UseShellExecute = true });
        }
    }
}
