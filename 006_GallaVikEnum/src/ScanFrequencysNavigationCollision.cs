using System.ComponentModel;

namespace GallaVik.Enum
{
    /// <summary>
    /// Navigation and collision scan options; step and rate scale together, 0.025° at 10Hz up to
    /// 0.1° at 40Hz, then 0.1° at 80Hz.
    /// </summary>
    public enum ScanFrequencysNavigationCollision
    {
        [Description("0.025° @ 10Hz")]
        scanFreqNavi0,
        [Description("0.05° @ 20Hz")]
        scanFreqNavi1,
        [Description("0.1° @ 40Hz")]
        scanFreqNavi2,
        [Description("0.1° @ 80Hz")]
        scanFreqNavi3
    }
}
