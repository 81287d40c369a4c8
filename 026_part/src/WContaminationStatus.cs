/*
 * Exposes a native ContaminationStatus record to managed code through a raw pointer, forwarding
 * each property read and write to a matching Module1 getter or setter. The native values are
 * unsigned and are converted to and from int at the boundary. The native memory is released
 * through Module1.delete, either from ReleaseNativeObject or from the dispose pattern, and the
 * dispose path also clears the pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
///  A wrapper class for ContaminationStatus
/// </summary>
public partial class WContaminationStatus : IDisposable
{
    /// <summary>
    /// Pointer to the native record; every accessor and both release paths pass it to Module1, and
    /// Dispose(true) sets it to null.
    /// </summary>
    private unsafe ContaminationStatus* _contStatus;

    /// <summary>
    ///  Releases the wrapped native object.
    /// </summary>
    private unsafe void ReleaseNativeObject()
    {
        Module1.delete(_contStatus, 36uL);
        // Keeps the wrapper reachable until the native call above has returned; each accessor
        // below ends the same way.
        GC.KeepAlive(this);
    }


    public unsafe int DataLeft
    {
        get
        {
            uint t = Module1.GetDataLeft(_contStatus);
            GC.KeepAlive(this);
            // In the default unchecked context, a native value above int.MaxValue comes back
            // negative, e.g. 4294967295 becomes -1.
            return (int)t;
        }
        set
        {
            // A negative value is reinterpreted as a large unsigned one, e.g. -1 is stored as
            // 4294967295; every setter below converts the same way.
            Module1.SetDataLeft(_contStatus, (uint)value);
            GC.KeepAlive(this);
        }
    }

    public unsafe int DataMiddle
    {
        get
        {
            uint t = Module1.GetDataMiddle(_contStatus);
            GC.KeepAlive(this);
            return (int)t;
        }
        set
        {
            Module1.SetDataMiddle(_contStatus, (uint)value);
            GC.KeepAlive(this);
        }
    }

    public unsafe int DataRight
    {
        get
        {
            uint t = Module1.GetDataRight(_contStatus);
            GC.KeepAlive(this);
            return (int)t;
        }
        set
        {
            Module1.SetDataRight(_contStatus, (uint)value);
            GC.KeepAlive(this);
        }
    }

    public unsafe int Z1
    {
        get
        {
            uint t = Module1.GetZ1(_contStatus);
            GC.KeepAlive(this);
            return (int)t;
        }
        set
        {
            Module1.SetZ1(_contStatus, (uint)value);
            GC.KeepAlive(this);
        }
    }

    public unsafe int Z2
    {
        get
        {
            uint t = Module1.GetZ2(_contStatus);
            GC.KeepAlive(this);
            return (int)t;
        }
        set
        {
            Module1.SetZ2(_contStatus, (uint)value);
            GC.KeepAlive(this);
        }
    }

    public unsafe int Z3
    {
        get
        {
            uint t = Module1.GetZ3(_contStatus);
            GC.KeepAlive(this);
            return (int)t;
        }
        set
        {
            Module1.SetZ3(_contStatus, (uint)value);
            GC.KeepAlive(this);
        }
    }

    public unsafe int Z4
    {
        get
        {
            uint t = Module1.GetZ4(_contStatus);
            GC.KeepAlive(this);
            return (int)t;
        }
        set
        {
            Module1.SetZ4(_contStatus, (uint)value);
            GC.KeepAlive(this);
        }
    }

    public unsafe int Z5
    {
        get
        {
            uint t = Module1.GetZ5(_contStatus);
            GC.KeepAlive(this);
            return (int)t;
        }
        set
        {
            Module1.SetZ5(_contStatus, (uint)value);
            GC.KeepAlive(this);
        }
    }

    public unsafe int Z6
    {
        get
        {
            uint t = Module1.GetZ6(_contStatus);
            GC.KeepAlive(this);
            return (int)t;
        }
        set
        {
            Module1.SetZ6(_contStatus, (uint)value);
            GC.KeepAlive(this);
        }
    }



    /// <summary>
    /// Frees the native record and nulls the pointer only when disposing is true; with false it
    /// does nothing.
    /// </summary>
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
        // Tells the runtime that this instance needs no finalization now that the native record
        // has been released.
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}
