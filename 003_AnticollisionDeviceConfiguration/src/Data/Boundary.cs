namespace AnticollisionDeviceConfiguration.Data
{
    /// <summary>
    /// Holds a Minimum and Maximum pair; nothing enforces Minimum not exceeding Maximum.
    /// </summary>
    public class Boundary<T>
    {
        public T Minimum { get; set; }
        public T Maximum { get; set; }
    }
}
