using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
///  A wrapper class for ContaminationStatus
/// </summary>
public partial class WContaminationStatus : IDisposable
{
    private unsafe ContaminationStatus* _contStatus;

    /// <summary>
    ///  Releases the wrapped native object.
    /// </summary>
    private unsafe void ReleaseNativeObject()
    {
        Module1.delete(_contStatus, 36uL);
        GC.KeepAlive(this);
    }


    public unsafe int DataLeft
    {
        get
        {
            uint t = Module1.bhc(_contStatus);
            GC.KeepAlive(this);
            return (int)t;
        }
        set
        {
            Module1.bhd(_contStatus, (uint)value);
            GC.KeepAlive(this);
        }
    }

    public unsafe int DataMiddle
    {
        get
        {
            uint t = Module1.bhe(_contStatus);
            GC.KeepAlive(this);
            return (int)t;
        }
        set
        {
            Module1.bhf(_contStatus, (uint)value);
            GC.KeepAlive(this);
        }
    }

    public unsafe int DataRight
    {
        get
        {
            uint t = Module1.bhg(_contStatus);
            GC.KeepAlive(this);
            return (int)t;
        }
        set
        {
            Module1.bhh(_contStatus, (uint)value);
            GC.KeepAlive(this);
        }
    }

    public unsafe int Z1
    {
        get
        {
            uint t = Module1.bhi(_contStatus);
            GC.KeepAlive(this);
            return (int)t;
        }
        set
        {
            Module1.bhj(_contStatus, (uint)value);
            GC.KeepAlive(this);
        }
    }

    public unsafe int Z2
    {
        get
        {
            uint t = Module1.bhk(_contStatus);
            GC.KeepAlive(this);
            return (int)t;
        }
        set
        {
            Module1.bhl(_contStatus, (uint)value);
            GC.KeepAlive(this);
        }
    }

    public unsafe int Z3
    {
        get
        {
            uint t = Module1.bhm(_contStatus);
            GC.KeepAlive(this);
            return (int)t;
        }
        set
        {
            Module1.bhn(_contStatus, (uint)value);
            GC.KeepAlive(this);
        }
    }

    public unsafe int Z4
    {
        get
        {
            uint t = Module1.bho(_contStatus);
            GC.KeepAlive(this);
            return (int)t;
        }
        set
        {
            Module1.bhp(_contStatus, (uint)value);
            GC.KeepAlive(this);
        }
    }

    public unsafe int Z5
    {
        get
        {
            uint t = Module1.bhq(_contStatus);
            GC.KeepAlive(this);
            return (int)t;
        }
        set
        {
            Module1.bhr(_contStatus, (uint)value);
            GC.KeepAlive(this);
        }
    }

    public unsafe int Z6
    {
        get
        {
            uint t = Module1.bhs(_contStatus);
            GC.KeepAlive(this);
            return (int)t;
        }
        set
        {
            Module1.bht(_contStatus, (uint)value);
            GC.KeepAlive(this);
        }
    }



    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing == true)
        {
            Module1.delete(_contStatus, 36uL);
            _contStatus = null;
            GC.KeepAlive(this);
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}
