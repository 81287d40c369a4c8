namespace GallaVik.Enum
{
    /// <summary>
    /// Menu commands; OpenFromWizard is kept apart from Open, and StopRecordOrPlay stops both
    /// recording and playback.
    /// Several parts name the same action differently; each alias below carries the value of the
    /// action it names, so what the menu (020) and the shell's key bindings (027) publish is what
    /// the panels test: anticollision 003, navigation 021, raw data 025, the graph 024 and
    /// FileHelper (018), which opens its dialog for Open and SaveAs. Open previews a project,
    /// ProjectOpenAndApply also writes it to the device (003 Load and 025 OpenProject apply after
    /// loading, their LoadRecent and OpenProjectFromHistory do not). Save writes to the project's
    /// file, SaveAs asks for a path first (025 SaveAsProject writes, its SaveProject asks).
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
        Mirror,
        ProjectOpenAndApply,
        FactoryReset,
        NewAntiColision,
        ExportToExcel,
        ExportToPdf,
        Preferences,
        SensorManagement,
        Configuration,
        CurrentlySelectedDevice,
        MenuVisibilityStatus,

        // 020 and 027 publish, 003 | 021 | 025 | 024 test.
        ProjectNew = NewProject, New = NewProject, NEW = NewProject,
        ProjectClose = CloseProject, Close = CloseProject, CLOSE = CloseProject,
        ProjectSave = Save, SAVE = Save, SaveAsProject = Save,
        ProjectSaveAs = SaveAs, SAVEAS = SaveAs, SaveProject = SaveAs,
        ProjectOpen = Open, OPEN = Open, LoadRecent = Open, OpenProjectFromHistory = Open,
        OPEN_AND_APPLY = ProjectOpenAndApply, Load = ProjectOpenAndApply, OpenProject = ProjectOpenAndApply,
        Factoryreset = FactoryReset, FACTORY_RESET = FactoryReset,
        UNDO = Undo,
        REDO = Redo,
        PlayerOpen = OpenRecord, OPEN_RDF = OpenRecord,
        RecorderStart = StartRecord, START_RECORDING = StartRecord,
        Play = PlayRecord, PLAY_RECORD = PlayRecord,
        Pause = PauseRecord, PAUSE_RECORD = PauseRecord,
        Stop = StopRecordOrPlay, STOP_RECORD = StopRecordOrPlay,
        ExportCVS = ExportRecord, EXPORT_TO_CSV = ExportRecord,
        RealTimeMeasurement = RealtimeMeasurement, OPEN_REALTIME_MEASUREMENT = RealtimeMeasurement,

        // Each panel's own load of the device values after it connected.
        PARAMETER = NewAntiColision, GetDeviceBackState = NewAntiColision
    }
}
