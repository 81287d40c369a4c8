namespace GallaVik.Enum
{
    /// <summary>
    /// Sending state; STOPPED is zero, so a fresh field starts stopped.
    /// </summary>
    public enum MDIStatusEnum
    {
        STOPPED,
        SENDING,
        PAUSED,

        // 024 publishes and tests PLAY/PAUSE/STOP, 020 tests Run/Pause/Stop; the panels publish
        // their own name once MDI is sent (003 Connected, 021 STARTED, 025 Running) or stopped
        // (003 Disconnected). The 024 view's MEASURING_MODE is the sending state.
        STOP = STOPPED, Stop = STOPPED, Disconnected = STOPPED,
        PLAY = SENDING, Run = SENDING, Running = SENDING, STARTED = SENDING, Connected = SENDING,
        MEASURING_MODE = SENDING,
        PAUSE = PAUSED, Pause = PAUSED
    }
}
