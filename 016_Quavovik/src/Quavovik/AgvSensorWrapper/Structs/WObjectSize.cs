/*
 * Wraps a native ObjectSize record that holds three minimum-object-size settings. The ObjSizeEnum
 * properties convert to and from the native enum with plain casts and go through Module1 accessors
 * on the held pointer. The equality operators compare the native values. Dispose(true) releases
 * the record once and clears the pointer.
 */
namespace Quavovik.AgvSensorWrapper.Structs
{
    using System.Runtime.InteropServices;
    using Quavovik.AgvSensorWrapper;
    
    
    /// <summary>
    /// Class for the structure ObjectSize.
    /// </summary>
    public class WObjectSize : System.IDisposable
    { 
        /// <summary>
        /// Native class pointer used internally.
        /// </summary>
        private unsafe ObjectSize * _objectSize;
        
        unsafe private void OnCompleteDispose()
        {
            Module1.delete(_objectSize, 12);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Minimum detectable object size inside protection zone.
        /// </summary>
        public unsafe WEnumerations.ObjSizeEnum Protection
        {
            get
            {
                NativeObjSizeEnum returnValue;
                // The native enum is returned through a cast on its underlying value, so an
                // unnamed number comes back unchanged rather than causing an error.
                returnValue = Module1.GetProtection(_objectSize);
                // Keeps this wrapper reachable until the native read has returned.
                System.GC.KeepAlive(this);
                return (WEnumerations.ObjSizeEnum)returnValue;
            }
            set
            {
                // No validation is done; whatever number the managed enum holds is written to
                // native memory.
                Module1.SetProtection(_objectSize, (NativeObjSizeEnum)value);
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Minimum detectable object size inside warning 1 zone.
        /// </summary>
        public unsafe WEnumerations.ObjSizeEnum Warning1
        {
            get
            {
                NativeObjSizeEnum returnValue;
                returnValue = Module1.GetWarning1(_objectSize);
                System.GC.KeepAlive(this);
                return (WEnumerations.ObjSizeEnum)returnValue;
            }
            set
            {
                // Same unchecked cast as Protection.
                Module1.SetWarning1(_objectSize, (NativeObjSizeEnum)value);
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Minimum detectable object size inside warning 2 zone.
        /// </summary>
        public unsafe WEnumerations.ObjSizeEnum Warning2
        {
            get
            {
                NativeObjSizeEnum returnValue;
                returnValue = Module1.GetWarning2(_objectSize);
                System.GC.KeepAlive(this);
                return (WEnumerations.ObjSizeEnum)returnValue;
            }
            set
            {
                // Same unchecked cast as Protection.
                Module1.SetWarning2(_objectSize, (NativeObjSizeEnum)value);
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// Only used internally.
        /// </summary>
        public unsafe ObjectSize* __native
        {
            get
            {
                // Raw pointer without ownership; it is null once Dispose has run.
                return _objectSize;
            }
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe static bool operator == (WObjectSize pComp1, WObjectSize pComp2)
        {
            // Returns true for the same reference or for two nulls, before either pointer is used.
            if (object.ReferenceEquals(pComp1, pComp2)) return true;
            // Exactly one null operand makes the two unequal.
            if (object.ReferenceEquals(pComp1, null) || object.ReferenceEquals(pComp2, null)) return false;
            // Compares the native enum values directly, without converting them, and stops at the
            // first difference.
            if (((Module1.GetProtection(pComp1._objectSize) == Module1.GetProtection(pComp2._objectSize)) 
                    && (Module1.GetWarning1(pComp1._objectSize) == Module1.GetWarning1(pComp2._objectSize)) 
                    && (Module1.GetWarning2(pComp1._objectSize) == Module1.GetWarning2(pComp2._objectSize))))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe static bool operator != (WObjectSize pComp1, WObjectSize pComp2)
        {
            if (object.ReferenceEquals(pComp1, pComp2)) return false;
            if (object.ReferenceEquals(pComp1, null) || object.ReferenceEquals(pComp2, null)) return true;
            // Reads the second operand through __native, which returns the same pointer; any
            // differing setting makes the result true.
            if (((Module1.GetProtection(pComp1._objectSize) == Module1.GetProtection(pComp2.__native)) 
                        && (Module1.GetWarning1(pComp1._objectSize) == Module1.GetWarning1(pComp2.__native)) 
                        && (Module1.GetWarning2(pComp1._objectSize) == Module1.GetWarning2(pComp2.__native))))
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
            // The null check makes a second Dispose do nothing, and A_0 false skips the release.
            if (A_0 && _objectSize != null)
            {
                Module1.delete(_objectSize, 12);
                _objectSize = null;
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// Dispose function.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The runtime is asked not to finalize an object whose native record is already
            // released.
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
}
