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
    public static void bfy(BaseSensor* sensor)
    {
        sensor->Communication = null;
    }

    /// <summary>Gives the native sensor the link it talks through.</summary>
    public static void bfz(BaseSensor* sensor, BaseCommunication* communication)
    {
        sensor->Communication = communication;
    }

    public static uint alu(SoftwareVersion* version) => version->Version;

    public static void alv(SoftwareVersion* version, uint value) => version->Version = value;

    public static uint alw(SoftwareVersion* version) => version->Revision;

    public static void alx(SoftwareVersion* version, uint value) => version->Revision = value;

    public static uint aly(SoftwareVersion* version) => version->Prototype;

    public static void alz(SoftwareVersion* version, uint value) => version->Prototype = value;

    public static uint ama(SoftwareVersion* version) => version->CanNumber;

    public static void amb(SoftwareVersion* version, uint value) => version->CanNumber = value;

    public static uint amc(SoftwareVersion* version) => version->HardwareVersion;

    public static void amd(SoftwareVersion* version, uint value) => version->HardwareVersion = value;

    public static uint ame(SoftwareVersion* version) => version->PartNumber;

    public static void amf(SoftwareVersion* version, uint value) => version->PartNumber = value;

    public static uint amg(SoftwareVersion* version) => version->ProductTypeIdentification;

    public static void amh(SoftwareVersion* version, uint value) => version->ProductTypeIdentification = value;

    public static uint bhc(ContaminationStatus* status) => status->DataLeft;

    public static void bhd(ContaminationStatus* status, uint value) => status->DataLeft = value;

    public static uint bhe(ContaminationStatus* status) => status->DataMiddle;

    public static void bhf(ContaminationStatus* status, uint value) => status->DataMiddle = value;

    public static uint bhg(ContaminationStatus* status) => status->DataRight;

    public static void bhh(ContaminationStatus* status, uint value) => status->DataRight = value;

    public static uint bhi(ContaminationStatus* status) => status->Z1;

    public static void bhj(ContaminationStatus* status, uint value) => status->Z1 = value;

    public static uint bhk(ContaminationStatus* status) => status->Z2;

    public static void bhl(ContaminationStatus* status, uint value) => status->Z2 = value;

    public static uint bhm(ContaminationStatus* status) => status->Z3;

    public static void bhn(ContaminationStatus* status, uint value) => status->Z3 = value;

    public static uint bho(ContaminationStatus* status) => status->Z4;

    public static void bhp(ContaminationStatus* status, uint value) => status->Z4 = value;

    public static uint bhq(ContaminationStatus* status) => status->Z5;

    public static void bhr(ContaminationStatus* status, uint value) => status->Z5 = value;

    public static uint bhs(ContaminationStatus* status) => status->Z6;

    public static void bht(ContaminationStatus* status, uint value) => status->Z6 = value;
}
