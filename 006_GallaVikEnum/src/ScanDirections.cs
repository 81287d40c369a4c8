using System.ComponentModel;

namespace GallaVik.Enum
{
    /// <summary>
    /// Rotation direction; Clockwise is zero and the default.
    /// </summary>
    public enum ScanDirections
    {
        [Description("Clockwise")]
        Clockwise,
        [Description("Counter Clockwise")]
        CounterClockwise
    }
}
