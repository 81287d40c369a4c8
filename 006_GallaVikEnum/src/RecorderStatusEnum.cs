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
        RecordExported,
        REACHED_END,

        // 024 publishes (its own names, or the recorder's status cast by number), 020 tests its
        // names, 021 and 025 only whether a recording runs. RecordOpen is a loaded record that
        // is not playing, Stopped the state after a stop.
        SUSPENDED = Stopped, NON_ACTIVE = Stopped, Ready = Stopped,
        PLAYING = Playing, Running = Playing,
        RECORDING = Recording, ACTIVE = Recording,
        Error = FailedStartRecording,
        InitFailed = FailedInitialize,
        PAUSED = Paused,
        TIMEBAR_UPDATED = FrameCounterUpdated, Rewinding = FrameCounterUpdated,
        STOPPED = RecordOpen, Idle = RecordOpen,
        EXPORTING = ExportingRecord, Exporting = ExportingRecord,
        FINISHED = RecordExported, Exported = RecordExported
    }
}
