/*
 * Wraps a native OutputActiveLevel record that holds four output levels. Each ActiveLevelEnum
 * property converts to and from the native enum with a plain cast and goes through a Module1
 * accessor on the held pointer. The equality operators compare all four native values.
 * Dispose(true) releases the record once and sets the pointer to null, after which the accessors
 * have no record to work on.
 */
namespace Quavovik.AgvSensorWrapper.Structs
{
    using System.Runtime.InteropServices;
    using Quavovik.AgvSensorWrapper;
    
    
    /// <summary>
    /// Class for the structure OutputActiveLevel.
    /// </summary>
    public class WOutputActiveLevel : System.IDisposable
    { 
        /// <summary>
        /// Native class pointer used internally.
        /// </summary>
        private unsafe OutputActiveLevel * _outputActiveLevel;
        
        unsafe private void OnCompleteDispose()
        {
            Module1.delete(_outputActiveLevel, 16);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Output level when protection field is clear.
        /// </summary>
        public unsafe WEnumerations.ActiveLevelEnum Output1
        {
            get
            {
                NativeActiveLevelEnum returnValue;
                // The native value is cast back by its underlying number, so a number with no
                // named member reaches the caller unchanged.
                returnValue = Module1.GetOutput1(_outputActiveLevel);
                // Keeps this wrapper reachable until the native read has returned, so it cannot be
                // collected while its pointer is in use.
                System.GC.KeepAlive(this);
                return (WEnumerations.ActiveLevelEnum)returnValue;
            }
            set
            {
                // The managed value is cast without a range check; any number it holds is written
                // to native memory.
                Module1.SetOutput1(_outputActiveLevel, (NativeActiveLevelEnum)value);
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Output level when warning 1 field is clear.
        /// </summary>
        public unsafe WEnumerations.ActiveLevelEnum Output2
        {
            get
            {
                NativeActiveLevelEnum returnValue;
                returnValue = Module1.GetOutput2(_outputActiveLevel);
                System.GC.KeepAlive(this);
                return (WEnumerations.ActiveLevelEnum)returnValue;
            }
            set
            {
                // Same unchecked cast as Output1.
                Module1.SetOutput2(_outputActiveLevel, (NativeActiveLevelEnum)value);
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Output level when warning 2 field is clear.
        /// </summary>
        public unsafe WEnumerations.ActiveLevelEnum Output3
        {
            get
            {
                NativeActiveLevelEnum returnValue;
                returnValue = Module1.GetOutput3(_outputActiveLevel);
                System.GC.KeepAlive(this);
                return (WEnumerations.ActiveLevelEnum)returnValue;
            }
            set
            {
                // Same unchecked cast as Output1.
                Module1.SetOutput3(_outputActiveLevel, (NativeActiveLevelEnum)value);
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Output level when all fields are clear.
        /// </summary>
        public unsafe WEnumerations.ActiveLevelEnum Output4
        {
            get
            {
                NativeActiveLevelEnum returnValue;
                returnValue = Module1.GetOutput4(_outputActiveLevel);
                System.GC.KeepAlive(this);
                return (WEnumerations.ActiveLevelEnum)returnValue;
            }
            set
            {
                // Same unchecked cast as Output1.
                Module1.SetOutput4(_outputActiveLevel, (NativeActiveLevelEnum)value);
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// Only used internally.
        /// </summary>
        public unsafe OutputActiveLevel* __native
        {
            get
            {
                // Raw pointer without ownership; it is null once Dispose has run.
                return _outputActiveLevel;
            }
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe static public bool operator == (WOutputActiveLevel pComp1, WOutputActiveLevel pComp2)
        {
            // Returns true for the same reference or for two nulls, with no native reads.
            if (ReferenceEquals(pComp1, pComp2)) return true;
            // Exactly one null operand makes the two unequal.
            if (ReferenceEquals(pComp1, null) || ReferenceEquals(pComp2, null)) return false;
            // Compares Output1 to Output4 in order through the native getters and stops at the
            // first difference.
            if (((Module1.GetOutput1(pComp1._outputActiveLevel) == Module1.GetOutput1(pComp2._outputActiveLevel)) 
                        && (Module1.GetOutput2(pComp1._outputActiveLevel) == Module1.GetOutput2(pComp2._outputActiveLevel)) 
                        && (Module1.GetOutput3(pComp1._outputActiveLevel) == Module1.GetOutput3(pComp2._outputActiveLevel)) 
                        && (Module1.GetOutput4(pComp1._outputActiveLevel) == Module1.GetOutput4(pComp2._outputActiveLevel))))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe static public bool operator != (WOutputActiveLevel pComp1, WOutputActiveLevel pComp2)
        {
            // Uses the same null handling as operator ==, with the results inverted.
            if (ReferenceEquals(pComp1, pComp2)) return false;
            if (ReferenceEquals(pComp1, null) || ReferenceEquals(pComp2, null)) return true;
            // Uses the same four comparisons as operator ==, so the two operators always give
            // opposite results for the same pair.
            if (((Module1.GetOutput1(pComp1._outputActiveLevel) == Module1.GetOutput1(pComp2._outputActiveLevel)) 
                        && (Module1.GetOutput2(pComp1._outputActiveLevel) == Module1.GetOutput2(pComp2._outputActiveLevel)) 
                        && (Module1.GetOutput3(pComp1._outputActiveLevel) == Module1.GetOutput3(pComp2._outputActiveLevel)) 
                        && (Module1.GetOutput4(pComp1._outputActiveLevel) == Module1.GetOutput4(pComp2._outputActiveLevel))))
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
            // The null check makes a repeated Dispose do nothing, and A_0 false skips the release.
            if (A_0 && _outputActiveLevel != null)
            {
                Module1.delete(_outputActiveLevel, 16);
                // Clearing the field makes __native return null from this point on.
                _outputActiveLevel = null;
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
