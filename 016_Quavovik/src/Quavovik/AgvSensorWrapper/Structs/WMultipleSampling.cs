/*
 * Wraps a native MultipleSampling record that holds three scan counts, each stored as a single
 * byte. The uint properties narrow on write and widen on read through Module1 accessors on the
 * held pointer. The equality operators compare the three native values. Dispose(true) releases the
 * record once and clears the pointer.
 */
namespace Quavovik.AgvSensorWrapper.Structs
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Class for the structure MultipleSampling.
    /// </summary>
    public class WMultipleSampling : System.IDisposable
    { 
        /// <summary>
        /// Native class pointer used internally.
        /// </summary>
        private unsafe MultipleSampling * _multipleSampling;
        
        unsafe private void OnCompleteDispose()
        {
            Module1.delete(_multipleSampling, 3);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Needed scans for registered object inside protection zone.
        /// </summary>
        public unsafe uint Protection
        {
            get
            {
                byte returnValue;
                // The native value is a byte, so a read always returns 0 to 255.
                returnValue = Module1.GetProtection(_multipleSampling);
                // Keeps this wrapper reachable until the native read has returned.
                System.GC.KeepAlive(this);
                return returnValue;
            }
            set
            {
                // Only the low 8 bits are kept, with no error: 300 is stored as 44, and 256 is
                // stored as 0.
                Module1.SetProtection(_multipleSampling, ((byte)(value)));
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// Needed scans for registered object inside warning 1 zone.
        /// </summary>
        public uint Warning1
        { 
            get { unsafe
                {
                    byte returnValue;
                    // Same byte width as Protection, so the result is 0 to 255.
                    returnValue = Module1.GetWarning1(_multipleSampling);
                    System.GC.KeepAlive(this);
                    return returnValue;
                }
            }
            set { unsafe
                {
                    // Same 8-bit narrowing; for example, 511 is stored as 255.
                    Module1.SetWarning1(_multipleSampling, ((byte)(value)));
                    System.GC.KeepAlive(this);
                }
            }
        }
        
        /// <summary>
        /// Needed scans for registered object outside warning 2 zone.
        /// </summary>
        public uint Warning2
        { 
            get { unsafe
                {
                    byte returnValue;
                    returnValue = Module1.GetWarning2(_multipleSampling);
                    System.GC.KeepAlive(this);
                    return returnValue;
                }
            }
            set { unsafe
                {
                    // Same 8-bit narrowing as the other two counts.
                    Module1.SetWarning2(_multipleSampling, ((byte)(value)));
                    System.GC.KeepAlive(this);
                }
            }
        }
        
        /// <summary>
        /// Only used internally.
        /// </summary>
        public unsafe MultipleSampling* __native
        {
            get
            {
                // Raw pointer without ownership; it is null once Dispose has run.
                return _multipleSampling;
            }
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe static public bool operator == (WMultipleSampling pComp1, WMultipleSampling pComp2)
        {
            // Returns true for the same reference or for two nulls, before any native read.
            if (object.ReferenceEquals(pComp1, pComp2))
            {
                return true;
            }
            // Exactly one null operand makes the two unequal.
            if (object.ReferenceEquals(pComp1, null) || object.ReferenceEquals(pComp2, null))
            {
                return false;
            }
            // Compares the three native bytes in order and stops at the first difference.
            if (((Module1.GetProtection(pComp1._multipleSampling) == Module1.GetProtection(pComp2._multipleSampling)) 
                        && (Module1.GetWarning1(pComp1._multipleSampling) == Module1.GetWarning1(pComp2._multipleSampling)) 
                        && (Module1.GetWarning2(pComp1._multipleSampling) == Module1.GetWarning2(pComp2._multipleSampling))))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe static bool operator != (WMultipleSampling pComp1, WMultipleSampling pComp2)
        {
            if (object.ReferenceEquals(pComp1, pComp2))
            {
                return false;
            }
            if (object.ReferenceEquals(pComp1, null) || object.ReferenceEquals(pComp2, null))
            {
                return true;
            }
            // Reads the second operand through __native, which returns the same pointer as the
            // field. Any differing count makes the result true, the opposite of operator ==.
            if (((Module1.GetProtection(pComp1._multipleSampling) == Module1.GetProtection(pComp2.__native)) 
                        && (Module1.GetWarning1(pComp1._multipleSampling) == Module1.GetWarning1(pComp2.__native)) 
                        && (Module1.GetWarning2(pComp1._multipleSampling) == Module1.GetWarning2(pComp2.__native))))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        
	    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            // The null check makes a repeat Dispose do nothing, and a call with A_0 false also
            // does nothing.
            if (A_0 && _multipleSampling != null)
            {
                Module1.delete(_multipleSampling, 3);
                _multipleSampling = null;
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// Dispose function.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The runtime is asked not to finalize an object whose native record is already gone.
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
}
