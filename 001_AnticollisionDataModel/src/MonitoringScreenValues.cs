namespace AnticollisionDataModel
{
    /// <summary>
    /// Settings of the monitoring screen; not copied by Clone or CopyFrom.
    /// </summary>
    public class MonitoringScreenValues
    {
        public bool InputSettingsSwitch { get; set; } = false;
    }
}
