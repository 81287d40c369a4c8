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
        Warning,
        NoIcon,

        // 014 switches on the upper-case names; NoIcon and NORMAL ask for no icon.
        INFORMATION = Info, Information = Info,
        QUESTION = Question,
        ERROR = Error, error = Error, ConnectionFailure = Error,
        WARNING = Warning,
        NORMAL = NoIcon
    }
}
