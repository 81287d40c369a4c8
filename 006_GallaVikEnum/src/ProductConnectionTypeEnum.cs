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
    }
}
