/*
 * Stands in for the native structs of the sensor vendor's C++ library that the first commit's
 * global wrapper classes (026) and WAgvSensor point to; it is not the vendor's code. Each is an
 * unmanaged struct whose size is the one the wrapper passes to delete, with fields of the widths
 * the wrapper's accessors read and write. They are kept in one file because each is only a field
 * layout.
 */
using System.Runtime.InteropServices;

/// <summary>Software version record, seven unsigned 32-bit values.</summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
public struct SoftwareVersion
{
    public uint Version;
    public uint Revision;
    public uint Prototype;
    public uint CanNumber;
    public uint HardwareVersion;
    public uint PartNumber;
    public uint ProductTypeIdentification;
}

/// <summary>Window contamination per area, nine unsigned 32-bit values.</summary>
[StructLayout(LayoutKind.Sequential, Size = 36)]
public struct ContaminationStatus
{
    public uint DataLeft;
    public uint DataMiddle;
    public uint DataRight;
    public uint Z1;
    public uint Z2;
    public uint Z3;
    public uint Z4;
    public uint Z5;
    public uint Z6;
}

/// <summary>Native link object; Status mirrors the link state the managed side reports.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct BaseCommunication
{
    public int Status;
}

/// <summary>Native sensor object; it holds the link it talks through.</summary>
[StructLayout(LayoutKind.Sequential, Size = 1688)]
public unsafe struct BaseSensor
{
    public BaseCommunication* Communication;
}
