namespace GallaVik.Enum
{
    /// <summary>
    /// What the user picked in a message popup; OK is zero.
    /// </summary>
    public enum MessagePopupResultTypes
    {
        OK,
        Cancel
    }
}
