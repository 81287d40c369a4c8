namespace GallaVik.Enum
{
    /// <summary>
    /// Task run state; STOP is zero, so the default is stopped.
    /// </summary>
    public enum TaskStatusEnum
    {
        STOP,
        START,
        PAUSE,

        // 024 tests EXIT/RUNNING/PAUSE on the realtime and LED task events. Before a write to the
        // device the panels pause them (025 Paused, 021 STOPPING, 022 TaskOngoing) and resume
        // them afterwards (025 Running, 021 PLAYING, 022 TaskPending).
        EXIT = STOP,
        RUNNING = START, Running = START, PLAYING = START, TaskPending = START,
        Paused = PAUSE, STOPPING = PAUSE, TaskOngoing = PAUSE
    }
}
