namespace GallaVik.Enum
{
    /// <summary>
    /// What the user picked in a message popup; OK is zero.
    /// </summary>
    public enum MessagePopupResultTypes
    {
        OK,
        Cancel,
        Custom,
        None,

        // 014 returns OK, Cancel or Custom for its first, second and third button and None when
        // the window closes without one; the callers name the buttons by what they do there.
        Ok = OK, Yes = OK, YES = OK,
        CANCEL = Cancel,
        OptionTwo = Custom, OKCUSTOM = Custom, Save = Custom, SaveAndApplyNow = Custom,
        ApplyAndOpenPreviewMode = Custom,
        BackToNeedAction = None, SaveAndApplyLater = None
    }
}
