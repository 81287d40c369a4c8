namespace GallaVik.Enum
{
    /// <summary>
    /// Menu commands; OpenFromWizard is kept apart from Open, and StopRecordOrPlay stops both
    /// recording and playback.
    /// </summary>
    public enum MenuActionsEnum
    {
        NewProject,
        CloseProject,
        Save,
        SaveAs,
        Open,
        OpenFromWizard,
        OpenRecord,
        StartRecord,
        PlayRecord,
        PauseRecord,
        StopRecordOrPlay,
        ExportRecord,
        Undo,
        Redo,
        RealtimeMeasurement,
        Mirror
    }
}
