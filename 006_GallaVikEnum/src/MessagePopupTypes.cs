namespace GallaVik.Enum
{
    /// <summary>
    /// Popup kind for icon or styling; Info is zero and the default.
    /// </summary>
    public enum MessagePopupTypes
    {
        Info,
        Question,
        Error,
        Warning
    }
}
