namespace RawDataDeviceConfiguration.Data
{
    /// <summary>
    /// Holds a minimum and maximum pair; nothing here checks that Minimum is not above Maximum.
    /// </summary>
    public class Boundary<T>
    {
        public T Minimum { get; set; }
        public T Maximum { get; set; }
    }
}
