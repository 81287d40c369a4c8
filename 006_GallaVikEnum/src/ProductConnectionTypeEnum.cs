namespace GallaVik.Enum
{
    /// <summary>
    /// How a project was started: new, from a live sensor, or from file.
    /// </summary>
    public enum ProductConnectionTypeEnum
    {
        NewProject,
        ConnectSensor,
        OpenFile,
        Configuration,
        Imperial,
        Leuze,
        RINFPointCloud,
        UDPConnection,

        // The panels start in the live connection mode (003 Mdi, 021 Connection, 025 Normal)
        // and treat a project loaded from file apart (003 Load, 021 Opening, 025
        // KeepCurrentConnection). The wizards reopen the product popup with Connect or NEW.
        NEW = NewProject,
        Connection = ConnectSensor, Mdi = ConnectSensor, Normal = ConnectSensor, Connect = ConnectSensor,
        Opening = OpenFile, Load = OpenFile, KeepCurrentConnection = OpenFile
    }
}
