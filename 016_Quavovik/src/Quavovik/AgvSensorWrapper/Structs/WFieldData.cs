/*
 * Wraps a native FieldData record behind managed properties. Each getter and setter passes the
 * held pointer to a matching Module1 accessor, narrowing or widening the value between the managed
 * type and the native one. The point list and its checksum are kept in managed fields next to the
 * pointer, while the scalar values exist only in native memory. The equality operators compare
 * native values plus those managed fields, never the pointers themselves. Dispose releases the
 * native record once and sets the pointer to null, so every accessor must be used before Dispose.
 */
namespace Quavovik.AgvSensorWrapper.Structs
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Class for the structure FieldData.
    /// </summary>
    public partial class WFieldData : System.IDisposable
    { 
        /// <summary>
        /// Native class pointer used internally.
        /// </summary>
        private unsafe FieldData* _fieldData;
        /// <summary>
        /// Managed point list returned by Data; it is held beside the native record and is not read
        /// through the pointer.
        /// </summary>
        private List<int> _internalPoints;
        /// <summary>
        /// Checksum kept on the managed side. DataCrc reads and writes it directly, and both
        /// equality operators compare it.
        /// </summary>
        private int _internalDataCrc;
        
        /// <summary>
        /// Releases in a fixed order: the vectors inside the record, then the record itself, then
        /// the field is cleared. Because the field is copied to a local and checked for null first,
        /// a second call does nothing.
        /// </summary>
        private unsafe void OnCompleteDispose()
        {
            FieldData * localVariable = _fieldData;
            
            if ((localVariable != null))
            {
                Module1.DeleteVectors(localVariable);
                Module1.delete(localVariable, 72);
                _fieldData = null;
            }
            // Keeps this wrapper reachable until the native calls above have returned, so it
            // cannot be collected while its pointer is still in use.
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Identifier number of the field. Range 0-15, with 4-15 being user filter fields.
        /// </summary>
        public unsafe int FieldNumber
        {
            get
            {
                byte returnValue;
                // The native value is a byte, so the result is always 0 to 255 after widening to
                // int.
                returnValue = Module1.GetFieldNumber(_fieldData);
                System.GC.KeepAlive(this);
                return returnValue;
            }
            set
            {
                // The cast keeps only the low 8 bits and never fails: 260 is stored as 4, and -1
                // is stored as 255.
                Module1.SetFieldNumber(_fieldData, ((byte)(value)));
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// ZoneType of the used zone, defined in the structure ZoneType of this file.
        /// </summary>
        public unsafe WEnumerations.ZoneTypeEnum ZoneType
        {
            get
            {
                NativeZoneTypeEnum returnValue;
                // The native and managed enums are converted by plain casts on their underlying
                // values, so nothing is validated.
                returnValue = Module1.GetZoneType(_fieldData);
                System.GC.KeepAlive(this);
                return (WEnumerations.ZoneTypeEnum)returnValue;
            }
            set
            {
                // A number with no named enum member is passed to native memory unchanged.
                Module1.SetZoneType(_fieldData, (NativeZoneTypeEnum)value);
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Field parameter (ZT2) or start angle (ZT3).
        /// </summary>
        public unsafe int Parameter1
        {
            get
            {
                short returnValue;
                // The native value is a signed 16-bit value; widening it to int keeps its sign.
                returnValue = Module1.GetParameter1(_fieldData);
                System.GC.KeepAlive(this);
                return returnValue;
            }
            set
            {
                // Narrowed to 16 bits with wrap-around: 40000 is stored as -25536, and the getter
                // then returns -25536.
                Module1.SetParameter1(_fieldData, ((short)(value)));
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// Stop angle (ZT3).
        /// </summary>
        public int Parameter2
        { 
            get { unsafe
                {
                    short returnValue;
                    returnValue = Module1.GetParameter2(_fieldData);
                    System.GC.KeepAlive(this);
                    return returnValue;
                }
            }
            set { unsafe
                {
                    // Same 16-bit narrowing as Parameter1, so values outside -32768 to 32767 wrap
                    // rather than fail.
                    Module1.SetParameter2(_fieldData, ((short)(value)));
                    System.GC.KeepAlive(this);
                }
            }
        }
        
        /// <summary>
        /// If valid field, will return the CRC of the available zone data. If invalid field, will return the amount of zones in the field.
        /// </summary>
        public int Crc
        { 
            get { unsafe
                {
                    ushort returnValue;
                    returnValue = Module1.GetCrc(_fieldData);
                    System.GC.KeepAlive(this);
                    // The native value is unsigned 16-bit, so the result is always 0 to 65535.
                    return returnValue;
                }
            }
            set { unsafe
                {
                    // -1 is stored as 65535, and 65536 is stored as 0.
                    Module1.SetCrc(_fieldData, ((ushort)(value)));
                    System.GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// For every zonetype except ZT3. A list of unique line points that defines the polygon shape of the zone.
        /// </summary>
        public List<int> Data
        {
            get
            {
                // Returns the same list instance on every call, so callers change the stored
                // points directly. Nothing here updates DataCrc when the list changes.
                return _internalPoints;
            }
        }
        
        /// <summary>
        /// CRC of the data variable.
        /// </summary>
        public int DataCrc
        {
            get
            {
                return _internalDataCrc;
            }
            // Only stores the value; it is not computed from Data by these members.
            set
            {
                _internalDataCrc = value;
            }
        }
        
        /// <summary>
        /// Only used internally.
        /// </summary>
        public unsafe FieldData* __native
        {
            get
            {
                // Gives out the raw pointer without giving up ownership. It must not be used after
                // Dispose, which sets it to null.
                return _fieldData;
            }
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe static public bool operator == (WFieldData pComp1, WFieldData pComp2)
        {
            // Returns true for the same instance or for two nulls, before any native memory is
            // read.
            if (object.ReferenceEquals(pComp1, pComp2))
            {
                return true;
            }
            // If exactly one operand is null, they are unequal. This check runs before either
            // pointer is passed on.
            if (object.ReferenceEquals(pComp1, null) || object.ReferenceEquals(pComp2, null))
            {
                return false;
            }
            // Compares field number, both parameters, CRC, GUID and the managed data CRC, stopping
            // at the first mismatch. ZoneType and the contents of Data are not compared, so two
            // point lists count as equal whenever their stored DataCrc values match.
            if (((Module1.GetFieldNumber(pComp1._fieldData) == Module1.GetFieldNumber(pComp2._fieldData)) 
                        && (Module1.GetParameter1(pComp1._fieldData) == Module1.GetParameter1(pComp2._fieldData)) 
                        && (Module1.GetParameter2(pComp1._fieldData) == Module1.GetParameter2(pComp2._fieldData)) 
                        && (Module1.GetCrc(pComp1._fieldData) == Module1.GetCrc(pComp2._fieldData)) 
                        && pComp1.GUID == pComp2.GUID
                        && pComp1._internalDataCrc == pComp2._internalDataCrc))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe static public bool operator != (WFieldData pComp1, WFieldData pComp2)
        {
            // Mirrors operator == case by case, with the same null handling and the same fields,
            // so the two operators always give opposite answers.
            if (object.ReferenceEquals(pComp1, pComp2))
            {
                return false;
            }
            if (object.ReferenceEquals(pComp1, null) || object.ReferenceEquals(pComp2, null))
            {
                return true;
            }
            if ((Module1.GetFieldNumber(pComp1._fieldData) == Module1.GetFieldNumber(pComp2._fieldData) 
                        && Module1.GetParameter1(pComp1._fieldData) == Module1.GetParameter1(pComp2._fieldData) 
                        && Module1.GetParameter2(pComp1._fieldData) == Module1.GetParameter2(pComp2._fieldData) 
                        && Module1.GetCrc(pComp1._fieldData) == Module1.GetCrc(pComp2._fieldData) 
                        && pComp1.GUID == pComp2.GUID 
                        && pComp1._internalDataCrc == pComp2._internalDataCrc))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        
	    /// <summary>
	    /// Native memory is released only when A_0 is true; a call with false does nothing.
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
            // The native record is already released at this point, so the runtime is asked not to
            // run a finalizer for this object.
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
}
