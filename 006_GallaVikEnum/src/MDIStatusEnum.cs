namespace GallaVik.Enum
{
    /// <summary>
    /// Sending state; STOPPED is zero, so a fresh field starts stopped.
    /// </summary>
    public enum MDIStatusEnum
    {
        STOPPED,
        SENDING,
        PAUSED
    }
}
