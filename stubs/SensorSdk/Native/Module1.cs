/*
 * Stands in for the native functions of the sensor vendor's library that the first commit's
 * global wrapper classes (WSoftwareVersion, WContaminationStatus) and WAgvSensor call; it is not
 * the vendor's code. Memory comes from Marshal.AllocHGlobal, zeroed, and goes back through delete.
 * Each accessor reads or writes one field of the struct the wrapper points to; the accessor names
 * are the wrapper's.
 */
using System;
using System.Runtime.InteropServices;

public static unsafe class Module1
{
    /// <summary>Allocates size bytes of zeroed unmanaged memory.</summary>
    public static void* @new(ulong size)
    {
        IntPtr memory = Marshal.AllocHGlobal(new IntPtr((long)size));
        byte* bytes = (byte*)memory;
        for (ulong i = 0; i < size; i++)
        {
            bytes[i] = 0;
        }
        return (void*)memory;
    }

    /// <summary>Frees memory from @new; size is the size the wrapper states and is not needed here.</summary>
    public static void delete(void* pointer, ulong size)
    {
        if (pointer != null)
        {
            Marshal.FreeHGlobal((IntPtr)pointer);
        }
    }

    /// <summary>Native sensor destructor: lets go of the link.</summary>
    public static void Destructor_0(BaseSensor* sensor)
    {
        sensor->Communication = null;
    }

    /// <summary>Gives the native sensor the link it talks through.</summary>
    public static void SetCommunication(BaseSensor* sensor, BaseCommunication* communication)
    {
        sensor->Communication = communication;
    }

    public static uint GetVersion(SoftwareVersion* version) => version->Version;

    public static void SetVersion(SoftwareVersion* version, uint value) => version->Version = value;

    public static uint GetRevision(SoftwareVersion* version) => version->Revision;

    public static void SetRevision(SoftwareVersion* version, uint value) => version->Revision = value;

    public static uint GetPrototype(SoftwareVersion* version) => version->Prototype;

    public static void SetPrototype(SoftwareVersion* version, uint value) => version->Prototype = value;

    public static uint GetCanNumber(SoftwareVersion* version) => version->CanNumber;

    public static void SetCanNumber(SoftwareVersion* version, uint value) => version->CanNumber = value;

    public static uint GetHardwareVersion(SoftwareVersion* version) => version->HardwareVersion;

    public static void SetHardwareVersion(SoftwareVersion* version, uint value) => version->HardwareVersion = value;

    public static uint GetPartNumber(SoftwareVersion* version) => version->PartNumber;

    public static void SetPartNumber(SoftwareVersion* version, uint value) => version->PartNumber = value;

    public static uint GetProductTypeIdentification(SoftwareVersion* version) => version->ProductTypeIdentification;

    public static void SetProductTypeIdentification(SoftwareVersion* version, uint value) => version->ProductTypeIdentification = value;

    public static uint GetDataLeft(ContaminationStatus* status) => status->DataLeft;

    public static void SetDataLeft(ContaminationStatus* status, uint value) => status->DataLeft = value;

    public static uint GetDataMiddle(ContaminationStatus* status) => status->DataMiddle;

    public static void SetDataMiddle(ContaminationStatus* status, uint value) => status->DataMiddle = value;

    public static uint GetDataRight(ContaminationStatus* status) => status->DataRight;

    public static void SetDataRight(ContaminationStatus* status, uint value) => status->DataRight = value;

    public static uint GetZ1(ContaminationStatus* status) => status->Z1;

    public static void SetZ1(ContaminationStatus* status, uint value) => status->Z1 = value;

    public static uint GetZ2(ContaminationStatus* status) => status->Z2;

    public static void SetZ2(ContaminationStatus* status, uint value) => status->Z2 = value;

    public static uint GetZ3(ContaminationStatus* status) => status->Z3;

    public static void SetZ3(ContaminationStatus* status, uint value) => status->Z3 = value;

    public static uint GetZ4(ContaminationStatus* status) => status->Z4;

    public static void SetZ4(ContaminationStatus* status, uint value) => status->Z4 = value;

    public static uint GetZ5(ContaminationStatus* status) => status->Z5;

    public static void SetZ5(ContaminationStatus* status, uint value) => status->Z5 = value;

    public static uint GetZ6(ContaminationStatus* status) => status->Z6;

    public static void SetZ6(ContaminationStatus* status, uint value) => status->Z6 = value;
}
