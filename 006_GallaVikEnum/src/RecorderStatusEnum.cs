namespace GallaVik.Enum
{
    /// <summary>
    /// Recorder events and states, including failures and progress updates, in one enum.
    /// </summary>
    public enum RecorderStatusEnum
    {
        Stopped,
        Playing,
        Recording,
        FailedStartRecording,
        FailedInitialize,
        Paused,
        FrameCounterUpdated,
        RecordOpen,
        ExportingRecord,
        RecordExported
    }
}
