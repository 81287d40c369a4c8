using System.ComponentModel;

namespace GallaVik.Enum
{
    /// <summary>
    /// Raw-data scan options; the Description holds angular step and rate, e.g. 0.2° at 80Hz.
    /// </summary>
    public enum ScanFrequencys
    {
        [Description("0.2° @ 80Hz")]
        scanFreq,
        [Description("0.1° @ 40Hz")]
        scanFreq1,
        [Description("10Hz")]
        Scanfrequenz_10HZ,
        [Description("15Hz")]
        Scanfrequenz_15HZ,
        [Description("20Hz")]
        Scanfrequenz_20HZ,
        [Description("25Hz")]
        Scanfrequenz_25HZ,
        [Description("30Hz")]
        Scanfrequenz_30HZ,
        [Description("0.04° (9000 points)")]
        Scan9000,
        [Description("0.08° (18000 points)")]
        Scan18000,
        [Description("0.16° (36000 points)")]
        Scan36000,
        [Description("0.04° (9000 points, mirror filter)")]
        MirrorFilter9000,
        [Description("0.08° (18000 points, mirror filter)")]
        MirrorFilter18000,

        // The two raw-data options of 025, in the same order.
        x025 = scanFreq, x013 = scanFreq1
    }
}
