namespace GallaVik.Enum
{
    /// <summary>
    /// Which buttons a message popup shows; OK is zero and the default.
    /// </summary>
    public enum MessagePopupButtonTypes
    {
        OK,
        OKCancel,
        OK_CANCLE_CUSTOM,

        // 014 shows one, two or three buttons; the callers name the layouts by their labels.
        Ok = OK, OkOnly = OK,
        OK_CANCEL = OKCancel, OkCancel = OKCancel, YesNo = OKCancel, YESNO = OKCancel, YN_Buttons = OKCancel,
        OkCancelCustom = OK_CANCLE_CUSTOM, ThreeButtons = OK_CANCLE_CUSTOM, YesNoCancel = OK_CANCLE_CUSTOM
    }
}
