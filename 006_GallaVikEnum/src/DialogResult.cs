/*
 * TEMPORARY (branch dialogs): the result a dialog view model reports when its window closes, with
 * the members its callers use. The enums work adds the real GallaVik.Enum.DialogResult; on merge
 * that version is kept and this file is dropped.
 */
namespace GallaVik.Enum
{
    /// <summary>
    /// How a dialog ended; None is zero, the result of a dialog closed without a choice.
    /// </summary>
    public enum DialogResult
    {
        None,
        OK,
        Yes,
        Connect,
        APPLIED,
        OPENED
    }
}
