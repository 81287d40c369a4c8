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
        scanFreq1
    }
}
