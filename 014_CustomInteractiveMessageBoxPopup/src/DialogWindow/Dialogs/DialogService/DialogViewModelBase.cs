/*
 * Base of every view model that DialogService shows in a modal window. It holds the result the
 * dialog ends with and closes the window that the view passes in (the view binds its buttons'
 * CommandParameter to its ancestor Window, the window DialogService made).
 */
using System.Windows;
using GallaVik.Enum;

namespace DialogWindow.Dialogs.DialogService
{
    public class DialogViewModelBase
    {
        /// <summary>
        /// Caption of the dialog window; DialogService copies it when it opens the window.
        /// </summary>
        public string Title { get; set; } = string.Empty;

        /// <summary>
        /// How the dialog ended; None until CloseDialogWithResult sets it. DialogService.OpenDialog
        /// returns it once the window has closed.
        /// </summary>
        public DialogResult UserDialogResult { get; set; } = DialogResult.None;

        /// <summary>
        /// Closes the dialog and keeps the result as it is; a null window (a command parameter
        /// that was not a Window) closes nothing.
        /// </summary>
        public void CloseDialog(Window dialog)
        {
            dialog?.Close();
        }

        /// <summary>
        /// Records the result, then closes the dialog as CloseDialog does.
        /// </summary>
        public void CloseDialogWithResult(Window dialog, DialogResult result)
        {
            UserDialogResult = result;
            CloseDialog(dialog);
        }
    }
}
