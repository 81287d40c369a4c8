using System.ComponentModel;

namespace GallaVik.Enum
{
    /// <summary>
    /// Sensor data model; numbering starts at zero, while Types starts at one.
    /// </summary>
    public enum ProjectModel
    {
        [Description("RawData")]
        RAWDATA,
        [Description("Navigation")]
        NAVIGATION,
        [Description("Anti-Collision")]
        ANTICOLL
    }
}
