namespace GallaVik.Enum
{
    /// <summary>
    /// Which buttons a message popup shows; OK is zero and the default.
    /// </summary>
    public enum MessagePopupButtonTypes
    {
        OK,
        OKCancel
    }
}
