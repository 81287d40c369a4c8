namespace GallaVik.Enum
{
    /// <summary>
    /// Task run state; STOP is zero, so the default is stopped.
    /// </summary>
    public enum TaskStatusEnum
    {
        STOP,
        START,
        PAUSE
    }
}
