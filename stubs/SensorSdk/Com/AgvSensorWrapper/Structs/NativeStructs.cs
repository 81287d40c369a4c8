/*
 * Stands in for the native structs of the sensor vendor's C++ library that the first commit's
 * anticollision wrapper classes (Structs.cs) point to; it is not the vendor's code. Each is an
 * unmanaged struct whose size is the one the wrapper passes to delete, with fields of the widths
 * the wrapper's accessors read and write. They are kept in one file because each is only a field
 * layout, and in the wrappers' namespace so that their plain names stay out of the global one.
 */
using System.Runtime.InteropServices;

namespace Com.AgvSensorWrapper.Structs
{
    /// <summary>Field set number and its four names (main, near, middle, far), 32 bytes of UTF-8 each plus a terminator.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 136)]
    public unsafe struct FieldName
    {
        public int FieldNumber;
        public fixed byte MainName[33];
        public fixed byte NearZoneName[33];
        public fixed byte MiddleZoneName[33];
        public fixed byte FarZoneName[33];
    }

    /// <summary>Object size per zone, each a 4-byte enum.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    public struct ObjectSize
    {
        public int Near;
        public int Middle;
        public int Far;
    }

    /// <summary>Warning spot count per zone, one byte each.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 3)]
    public struct WarningSpot
    {
        public byte Near;
        public byte Middle;
        public byte Far;
    }

    /// <summary>Uncovered zone size per zone, each a 4-byte enum.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    public struct UncoverZone
    {
        public int Near;
        public int Middle;
        public int Far;
    }

    /// <summary>On or off delay per zone, 16 bits each.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 6)]
    public struct OnOffDelay
    {
        public ushort Near;
        public ushort Middle;
        public ushort Far;
    }

    /// <summary>Active level of four outputs and the error output, each a 4-byte enum.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    public struct ActiveLevel
    {
        public int Level1;
        public int Level2;
        public int Level3;
        public int Level4;
        public int ErrorLevel;
    }

    /// <summary>Function of four outputs, each a 4-byte enum.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    public struct OutputFunction
    {
        public int Output1;
        public int Output2;
        public int Output3;
        public int Output4;
    }

    /// <summary>Status and logo LED switches, one byte each.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 2)]
    public struct SensorLeds
    {
        public byte StatusLed;
        public byte LogoLed;
    }

    /// <summary>
    /// The anticollision LEDs: the SensorLeds part first, so the wrapper can read the status and logo
    /// LEDs through a SensorLeds pointer to the same memory, then the contamination LED.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 3)]
    public struct AgvSensorLeds
    {
        public SensorLeds Leds;
        public byte ContaminationLed;
    }
}
