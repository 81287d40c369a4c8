/*
 * Wraps a native HoldTime record that holds three scan counts. Each uint property is narrowed to a
 * 16-bit native value on write and widened back on read, through Module1 accessors on the held
 * pointer. The equality operators compare the three native values. Dispose(true) passes the
 * pointer to Module1.delete and then clears it.
 */
namespace Quavovik.AgvSensorWrapper.Structs
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Class for the structure HoldTime.
    /// </summary>
    public class WHoldTime : System.IDisposable
    { 
        /// <summary>
        /// Native class pointer used internally.
        /// </summary>
        unsafe private HoldTime* _holdTime;
        
        unsafe private void OnCompleteDispose()
        {
            Module1.delete(_holdTime, 6);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Inside protection field, amount of scans the registered object is required before active protection. Range 1-5000 scans.
        /// </summary>
        public unsafe uint Protection
        {
            get
            {
                ushort returnValue;
                // The native value is unsigned 16-bit, so a read always returns 0 to 65535.
                returnValue = Module1.GetProtection(_holdTime);
                // Keeps this wrapper reachable until the native read has returned.
                System.GC.KeepAlive(this);
                return returnValue;
            }
            set
            {
                // The cast keeps the low 16 bits with no range check: 70000 is stored as 4464. The
                // 1-5000 range in the summary is not enforced by this setter.
                Module1.SetProtection(_holdTime, ((ushort)(value)));
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// Inside warning 1 field, amount of scans the registered object is required before active protection. Range 0-1000 scans.
        /// </summary>
        public uint Warning1
        { 
            get { unsafe
                {
                    ushort returnValue;
                    returnValue = Module1.GetWarning1(_holdTime);
                    System.GC.KeepAlive(this);
                    return returnValue;
                }
            }
            set { unsafe
                {
                    // Same 16-bit narrowing; a value such as 1001 is written as given, even though
                    // it is above the 0-1000 range in the summary.
                    Module1.SetWarning1(_holdTime, ((ushort)(value)));
                    System.GC.KeepAlive(this);
                }
            }
        }
        
        /// <summary>
        /// Outside warning 2 field, amount of scans until notification of no registered object. Range 1-5000 scans.
        /// </summary>
        public uint Warning2
        { 
            get { unsafe
                {
                    ushort returnValue;
                    returnValue = Module1.GetWarning2(_holdTime);
                    System.GC.KeepAlive(this);
                    return returnValue;
                }
            }
            set { unsafe
                {
                    // Same 16-bit narrowing as Protection; 65536 is stored as 0.
                    Module1.SetWarning2(_holdTime, ((ushort)(value)));
                    System.GC.KeepAlive(this);
                }
            }
        }
        
        /// <summary>
        /// Only used internally.
        /// </summary>
        public unsafe HoldTime* __native
        {
            get
            {
                // Raw pointer without ownership; it is null once Dispose has run.
                return _holdTime;
            }
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe static public bool operator == (WHoldTime pComp1, WHoldTime pComp2)
        {
            // Returns true for the same reference or for two nulls, without reading native memory.
            if (object.ReferenceEquals(pComp1, pComp2))
            {
                return true;
            }
            // Exactly one null operand makes the two unequal.
            if (object.ReferenceEquals(pComp1, null) || object.ReferenceEquals(pComp2, null))
            {
                return false;
            }
            // Compares Protection, Warning1 and Warning2 through the native getters, in that
            // order, and stops at the first difference.
            if ((Module1.GetProtection(pComp1._holdTime) == Module1.GetProtection(pComp2._holdTime) 
                        && Module1.GetWarning1(pComp1._holdTime) == Module1.GetWarning1(pComp2._holdTime) 
                        && Module1.GetWarning2(pComp1._holdTime) == Module1.GetWarning2(pComp2._holdTime)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe static public bool operator != (WHoldTime pComp1, WHoldTime pComp2)
        {
            // Mirrors operator == step by step, so the two operators always give opposite results.
            if (object.ReferenceEquals(pComp1, pComp2))
            {
                return false;
            }
            if (object.ReferenceEquals(pComp1, null) || object.ReferenceEquals(pComp2, null))
            {
                return true;
            }
            if ((Module1.GetProtection(pComp1._holdTime) == Module1.GetProtection(pComp2._holdTime) 
                        && Module1.GetWarning1(pComp1._holdTime) == Module1.GetWarning1(pComp2._holdTime) 
                        && Module1.GetWarning2(pComp1._holdTime) == Module1.GetWarning2(pComp2._holdTime)))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        
	    /// <summary>
	    /// Native memory is released only when A_0 is true. Afterwards the field is set to null, so
	    /// __native then returns null.
	    /// </summary>
	    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                Module1.delete(_holdTime, 6);
                _holdTime = null;
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// Dispose function.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The runtime is asked not to finalize an object whose native record has already been
            // released.
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
}
