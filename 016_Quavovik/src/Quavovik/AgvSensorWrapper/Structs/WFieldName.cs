/*
 * Wraps a native FieldName record. FieldNumber is read and written through Module1 accessors on
 * the held pointer. The equality operators compare that number plus four zone-name properties.
 * Dispose clears the pointer before releasing the record, so a second Dispose does nothing.
 */
namespace Quavovik.AgvSensorWrapper.Structs
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Class for the structure FieldName.
    /// </summary>
    public partial class WFieldName : System.IDisposable
    { 
        /// <summary>
        /// Native class pointer used internally.
        /// </summary>
        private unsafe FieldName * _fieldName;
        
        unsafe private void OnCompleteDispose()
        {
            // The local copy lets the field be cleared first. Release and then delete run on the
            // copy, and a later call finds null and skips both.
            FieldName * localVariable = _fieldName;
            
            if (localVariable != null)
            {
                _fieldName = null;
                Module1.Release(localVariable);
                Module1.delete(localVariable, 136);
            }
            // Keeps the wrapper reachable until the release calls have returned.
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Number of defined field. If valid field is redefined. If invalid field is the first field that has not been defined.
        /// </summary>
        public unsafe int FieldNumber
        {
            get
            {
                int returnValue;
                // Passed through as int with no narrowing in either direction, unlike the
                // byte-sized field number in WFieldData.
                returnValue = Module1.GetFieldNumber(_fieldName);
                System.GC.KeepAlive(this);
                return returnValue;
            }
            set
            {
                Module1.SetFieldNumber(_fieldName, value);
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// Only used internally.
        /// </summary>
        public unsafe FieldName* __native
        {
            get
            {
                // Raw pointer without ownership; it is null once Dispose has run.
                return _fieldName;
            }
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe static bool operator == (WFieldName pComp1, WFieldName pComp2)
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
            // Checks the native field number first, then each name with its own == operator, and
            // stops at the first difference.
            if (((Module1.GetFieldNumber(pComp1._fieldName) == Module1.GetFieldNumber(pComp2._fieldName)) 
                    && (pComp1.MainName == pComp2.MainName) 
                    && (pComp1.ProtectionZoneName == pComp2.ProtectionZoneName) 
                    && (pComp1.Warning1ZoneName == pComp2.Warning1ZoneName) 
                    && (pComp1.Warning2ZoneName == pComp2.Warning2ZoneName)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe static bool operator != (WFieldName pComp1, WFieldName pComp2)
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
            // Reads the second number through __native, which returns the same pointer as
            // _fieldName. Each name is tested as the negation of its != operator, and any
            // difference makes the result true.
            if (((Module1.GetFieldNumber(pComp1._fieldName) == Module1.GetFieldNumber(pComp2.__native)) 
                        && !(pComp1.MainName != pComp2.MainName) 
                        && !(pComp1.ProtectionZoneName != pComp2.ProtectionZoneName) 
                        && !(pComp1.Warning1ZoneName != pComp2.Warning1ZoneName) 
                        && !(pComp1.Warning2ZoneName != pComp2.Warning2ZoneName)))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        
	    /// <summary>
	    /// Only the explicit path, with A_0 true, releases native memory.
	    /// </summary>
	    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                unsafe
                {
                    OnCompleteDispose();
                }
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
