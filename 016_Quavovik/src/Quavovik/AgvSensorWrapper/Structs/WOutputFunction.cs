/*
 * Wraps a native OutputFunction record that holds four output functions. Each FunctionEnum
 * property converts to and from the native enum with a plain cast and goes through a Module1
 * accessor on the held pointer. The equality operators compare all four native values.
 * Dispose(true) releases the record once and sets the pointer to null, after which the accessors
 * have no record to work on.
 */
namespace Quavovik.AgvSensorWrapper.Structs
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Class for the structure OutputFunction.
    /// </summary>
    public class WOutputFunction : System.IDisposable
    { 
        /// <summary>
        /// Native class pointer used internally.
        /// </summary>
        private unsafe OutputFunction * _outputFunction;
        
        unsafe private void OnCompleteDispose()
        {
            Module1.delete(_outputFunction, 16);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Output function when protection field is clear.
        /// </summary>
        public unsafe WEnumerations.FunctionEnum Output1
        {
            get
            {
                NativeFunctionEnum returnValue;
                // The native value is cast back by its underlying number, so a number with no
                // named member reaches the caller unchanged.
                returnValue = Module1.GetOutput1(_outputFunction);
                // Keeps this wrapper reachable until the native read has returned, so it cannot be
                // collected while its pointer is in use.
                System.GC.KeepAlive(this);
                return (WEnumerations.FunctionEnum)returnValue;
            }
            set
            {
                // The managed value is cast without a range check; any number it holds is written
                // to native memory.
                Module1.SetOutput1(_outputFunction, (NativeFunctionEnum)value);
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Output function when warning 1 field is clear.
        /// </summary>
        public unsafe WEnumerations.FunctionEnum Output2
        {
            get
            {
                NativeFunctionEnum returnValue;
                returnValue = Module1.GetOutput2(_outputFunction);
                System.GC.KeepAlive(this);
                return (WEnumerations.FunctionEnum)returnValue;
            }
            set
            {
                // Same unchecked cast as Output1.
                Module1.SetOutput2(_outputFunction, (NativeFunctionEnum)value);
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Output function when warning 2 field is clear.
        /// </summary>
        public unsafe WEnumerations.FunctionEnum Output3
        {
            get
            {
                NativeFunctionEnum returnValue;
                returnValue = Module1.GetOutput3(_outputFunction);
                System.GC.KeepAlive(this);
                return (WEnumerations.FunctionEnum)returnValue;
            }
            set
            {
                // Same unchecked cast as Output1.
                Module1.SetOutput3(_outputFunction, (NativeFunctionEnum)value);
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Output function when all fields are clear.
        /// </summary>
        public unsafe WEnumerations.FunctionEnum Output4
        {
            get
            {
                NativeFunctionEnum returnValue;
                returnValue = Module1.GetOutput4(_outputFunction);
                System.GC.KeepAlive(this);
                return (WEnumerations.FunctionEnum)returnValue;
            }
            set
            {
                // Same unchecked cast as Output1.
                Module1.SetOutput4(_outputFunction, (NativeFunctionEnum)value);
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// Only used internally.
        /// </summary>
        public unsafe OutputFunction* __native
        {
            get
            {
                // Raw pointer without ownership; it is null once Dispose has run.
                return _outputFunction;
            }
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe static public bool operator == (WOutputFunction pComp1, WOutputFunction pComp2)
        {
            // Returns true for the same reference or for two nulls, with no native reads.
            if (object.ReferenceEquals(pComp1, pComp2))
            {
                return true;
            }
            // Exactly one null operand makes the two unequal.
            if (object.ReferenceEquals(pComp1, null) || object.ReferenceEquals(pComp2, null))
            {
                return false;
            }
            // Compares Output1 to Output4 in order through the native getters and stops at the
            // first difference.
            if (((Module1.GetOutput1(pComp1._outputFunction) == Module1.GetOutput1(pComp2._outputFunction)) 
                        && (Module1.GetOutput2(pComp1._outputFunction) == Module1.GetOutput2(pComp2._outputFunction)) 
                        && (Module1.GetOutput3(pComp1._outputFunction) == Module1.GetOutput3(pComp2._outputFunction)) 
                        && (Module1.GetOutput4(pComp1._outputFunction) == Module1.GetOutput4(pComp2._outputFunction))))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe static public bool operator != (WOutputFunction pComp1, WOutputFunction pComp2)
        {
            // Uses the same null handling as operator ==, with the results inverted.
            if (object.ReferenceEquals(pComp1, pComp2))
            {
                return false;
            }
            if (object.ReferenceEquals(pComp1, null) || object.ReferenceEquals(pComp2, null))
            {
                return true;
            }
            // Uses the same four comparisons as operator ==, so the two operators always give
            // opposite results for the same pair.
            if ((Module1.GetOutput1(pComp1._outputFunction) == Module1.GetOutput1(pComp2._outputFunction) 
                        && Module1.GetOutput2(pComp1._outputFunction) == Module1.GetOutput2(pComp2._outputFunction) 
                        && Module1.GetOutput3(pComp1._outputFunction) == Module1.GetOutput3(pComp2._outputFunction) 
                        && Module1.GetOutput4(pComp1._outputFunction) == Module1.GetOutput4(pComp2._outputFunction)))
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
            if (A_0 && _outputFunction != null)
            {
                Module1.delete(_outputFunction, 16);
                // Clearing the field makes __native return null from this point on.
                _outputFunction = null;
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
