namespace Com.AgvSensorWrapper.Structs {
    using System;
    using System.Runtime.InteropServices;
    
    
    public partial class WFieldName : IDisposable {
        
        private unsafe FieldName* _fieldName;
        
        private unsafe void Destructor() {
            // The pointer is copied to a local and checked for null first, so disposing a wrapper
            // whose native pointer is null frees nothing.
            FieldName* fieldName = this._fieldName;
            if ((fieldName != null)) {
                // The native destructor runs before the memory is released; the order matters
                // because the destructor must see a live object.
                Com.AgvSensorWrapper.Structs.Module1.Destructor_0(fieldName);
                // The memory is freed only after the native destructor has run on it.
                Com.AgvSensorWrapper.Structs.Module1.delete(fieldName, 136U);
                this._fieldName = null;
            }
            // KeepAlive holds this wrapper reachable until the native calls above return, so the
            // garbage collector cannot reclaim it while its pointer is still in use.
            System.GC.KeepAlive(this);
        }
        
        public unsafe int FieldNumber {
            get {
                int result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p7_FieldName_p0_get_p0(this._fieldName);
                // KeepAlive after each native call keeps the wrapper, and so its native pointer,
                // reachable until the call has returned.
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p8_FieldName_p0_p0_set_p1_i4(this._fieldName, value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe FieldName* __native {
            get {
                return this._fieldName;
            }
        }
        
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static unsafe bool operator ==(Com.AgvSensorWrapper.Structs.WFieldName pComp1, Com.AgvSensorWrapper.Structs.WFieldName pComp2) {
            // Two references to the same wrapper, including two nulls, are equal without touching
            // native memory.
            if (object.ReferenceEquals(pComp1, pComp2)) {
                return true;
            }
            // A single null side is unequal, which also keeps the null pointer from reaching the
            // native accessors.
            if ((object.ReferenceEquals(pComp1, null) || object.ReferenceEquals(pComp2, null))) {
                return false;
            }
            // The field numbers are read through the native accessor, while the names below are
            // compared through the managed properties of this partial class.
            int number1 = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p7_FieldName_p0_get_p0(pComp1._fieldName);
            System.GC.KeepAlive(pComp1);
            int number2 = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p7_FieldName_p0_get_p0(pComp2._fieldName);
            System.GC.KeepAlive(pComp2);
            // Equality holds only when the field number and all four names (main, near, middle,
            // far) match.
            return ((((((number1 == number2)
                        && pComp1.MainName == pComp2.MainName)
                        && pComp1.NearZoneName == pComp2.NearZoneName)
                        && pComp1.MiddleZoneName == pComp2.MiddleZoneName)
                        && pComp1.FarZoneName == pComp2.FarZoneName));
        }
        
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static bool operator !=(Com.AgvSensorWrapper.Structs.WFieldName pComp1, Com.AgvSensorWrapper.Structs.WFieldName pComp2) {
            // Inequality is the exact negation of ==, so the two operators can never both be true.
            return !(pComp1 == pComp2);
        }
        
        /// <summary>
        /// Native memory is released only when own is true.
        /// </summary>
        protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool own) {
            if (own) {
                this.Destructor();
            }
        }
        
        /// <summary>
        /// SuppressFinalize follows the release so the finalizer queue does not run cleanup a
        /// second time.
        /// </summary>
        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
    
    /// <summary>
    /// Wraps a native ObjectSize holding one size value each for the near, middle and far zones.
    /// </summary>
    public partial class WObjectSize : IDisposable {
        
        private unsafe ObjectSize* _objectSize;
        
        private unsafe void Destructor() {
            // Frees the native ObjectSize this wrapper points to.
            Com.AgvSensorWrapper.Structs.Module1.delete(this._objectSize, 12U);
            System.GC.KeepAlive(this);
        }
        
        public unsafe global::WEnumerations.ObjSizeEnum Near {
            get {
                global::WEnumerations.ObjSizeEnum result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p28_ObjectSize_p0_get_p0(this._objectSize);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p29_ObjectSize_p0_p0_set_p1_e4(this._objectSize, value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe global::WEnumerations.ObjSizeEnum Middle {
            get {
                global::WEnumerations.ObjSizeEnum result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p30_ObjectSize_p0_get_p0(this._objectSize);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p31_ObjectSize_p0_p0_set_p1_e4(this._objectSize, value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe global::WEnumerations.ObjSizeEnum Far {
            get {
                global::WEnumerations.ObjSizeEnum result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p32_ObjectSize_p0_get_p0(this._objectSize);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p33_ObjectSize_p0_p0_set_p1_e4(this._objectSize, value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe ObjectSize* __native {
            get {
                return this._objectSize;
            }
        }
        
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static unsafe bool operator ==(Com.AgvSensorWrapper.Structs.WObjectSize pComp1, Com.AgvSensorWrapper.Structs.WObjectSize pComp2) {
            // Two references to the same wrapper, including two nulls, are equal without touching
            // native memory.
            if (object.ReferenceEquals(pComp1, pComp2)) {
                return true;
            }
            // A single null side is unequal, which also keeps the null pointer from reaching the
            // native accessors.
            if ((object.ReferenceEquals(pComp1, null) || object.ReferenceEquals(pComp2, null))) {
                return false;
            }
            global::WEnumerations.ObjSizeEnum near1 = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p28_ObjectSize_p0_get_p0(pComp1._objectSize);
            System.GC.KeepAlive(pComp1);
            global::WEnumerations.ObjSizeEnum near2 = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p28_ObjectSize_p0_get_p0(pComp2._objectSize);
            System.GC.KeepAlive(pComp2);
            // Equality holds only when near, middle and far sizes all match; the && chain stops at
            // the first mismatch, so later fields are not read.
            return ((((near1 == near2)
                        && (Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p30_ObjectSize_p0_get_p0(pComp1._objectSize) == Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p30_ObjectSize_p0_get_p0(pComp2._objectSize)))
                        && (Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p32_ObjectSize_p0_get_p0(pComp1._objectSize) == Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p32_ObjectSize_p0_get_p0(pComp2._objectSize))));
        }
        
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static bool operator !=(Com.AgvSensorWrapper.Structs.WObjectSize pComp1, Com.AgvSensorWrapper.Structs.WObjectSize pComp2) {
            // Inequality is the exact negation of ==.
            return !(pComp1 == pComp2);
        }
        
        /// <summary>
        /// With own set, the native memory is released directly here rather than through
        /// Destructor.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool own) {
            if (own) {
                Com.AgvSensorWrapper.Structs.Module1.delete(this._objectSize, 12U);
                this._objectSize = null;
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// SuppressFinalize follows the release so no finalizer runs cleanup again.
        /// </summary>
        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
    
    /// <summary>
    /// Wraps a native WarningSpot with one byte-sized spot value each for the near, middle and far
    /// zones.
    /// </summary>
    public partial class WWarningSpot : IDisposable {
        
        private unsafe WarningSpot* _warningSpot;
        
        private unsafe void Destructor() {
            Com.AgvSensorWrapper.Structs.Module1.delete(this._warningSpot, 3U);
            System.GC.KeepAlive(this);
        }
        
        public unsafe uint Near {
            get {
                // The native value is a byte, so the getter always returns 0 to 255 widened to
                // uint.
                byte result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p24_WarningSpot_p0_get_p0(this._warningSpot);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                // Only the low 8 bits of the value are stored; for example 300 is stored and read
                // back as 44.
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p25_WarningSpot_p0_p0_set_p1_u1(this._warningSpot, ((byte)(value)));
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe uint Middle {
            get {
                byte result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p26_WarningSpot_p0_get_p0(this._warningSpot);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                // Only the low 8 bits are stored; 256 is stored as 0.
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p27_WarningSpot_p0_p0_set_p1_u1(this._warningSpot, ((byte)(value)));
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe uint Far {
            get {
                byte result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p28_WarningSpot_p0_get_p0(this._warningSpot);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                // Only the low 8 bits are stored; 511 is stored as 255.
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p29_WarningSpot_p0_p0_set_p1_u1(this._warningSpot, ((byte)(value)));
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe WarningSpot* __native {
            get {
                return this._warningSpot;
            }
        }
        
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static unsafe bool operator ==(Com.AgvSensorWrapper.Structs.WWarningSpot pComp1, Com.AgvSensorWrapper.Structs.WWarningSpot pComp2) {
            // Two references to the same wrapper, including two nulls, are equal without touching
            // native memory.
            if (object.ReferenceEquals(pComp1, pComp2)) {
                return true;
            }
            // A single null side is unequal, which also keeps the null pointer from reaching the
            // native accessors.
            if ((object.ReferenceEquals(pComp1, null) || object.ReferenceEquals(pComp2, null))) {
                return false;
            }
            byte near1 = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p24_WarningSpot_p0_get_p0(pComp1._warningSpot);
            System.GC.KeepAlive(pComp1);
            byte near2 = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p24_WarningSpot_p0_get_p0(pComp2._warningSpot);
            System.GC.KeepAlive(pComp2);
            // Equality compares the stored bytes, so two wrappers set with 300 and 44 compare
            // equal.
            return ((((near1 == near2)
                        && (Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p26_WarningSpot_p0_get_p0(pComp1._warningSpot) == Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p26_WarningSpot_p0_get_p0(pComp2._warningSpot)))
                        && (Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p28_WarningSpot_p0_get_p0(pComp1._warningSpot) == Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p28_WarningSpot_p0_get_p0(pComp2._warningSpot))));
        }
        
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static bool operator !=(Com.AgvSensorWrapper.Structs.WWarningSpot pComp1, Com.AgvSensorWrapper.Structs.WWarningSpot pComp2) {
            return !(pComp1 == pComp2);
        }
        
        /// <summary>
        /// With own set, the native memory is released directly here rather than through
        /// Destructor.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool own) {
            if (own) {
                Com.AgvSensorWrapper.Structs.Module1.delete(this._warningSpot, 3U);
                this._warningSpot = null;
                System.GC.KeepAlive(this);
            }
        }
        
        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
    
    /// <summary>
    /// Wraps a native UncoverZone with one uncovered-zone size each for the near, middle and far
    /// zones.
    /// </summary>
    public class WUncoverZone : IDisposable {
        
        private unsafe UncoverZone* _uncoveredZone;
        
        private unsafe void Destructor() {
            Com.AgvSensorWrapper.Structs.Module1.delete(this._uncoveredZone, 12U);
            System.GC.KeepAlive(this);
        }
        
        public unsafe global::WEnumerations.UncoveredZoneSizeEnum Near {
            get {
                global::WEnumerations.UncoveredZoneSizeEnum result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p23_UncoverZone_p0_get_p0(this._uncoveredZone);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p24_UncoverZone_p0_p0_set_p1_e4(this._uncoveredZone, value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe global::WEnumerations.UncoveredZoneSizeEnum Middle {
            get {
                global::WEnumerations.UncoveredZoneSizeEnum result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p25_UncoverZone_p0_get_p0(this._uncoveredZone);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p26_UncoverZone_p0_p0_set_p1_e4(this._uncoveredZone, value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe global::WEnumerations.UncoveredZoneSizeEnum Far {
            get {
                global::WEnumerations.UncoveredZoneSizeEnum result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p27_UncoverZone_p0_get_p0(this._uncoveredZone);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p28_UncoverZone_p0_p0_set_p1_e4(this._uncoveredZone, value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe UncoverZone* __native {
            get {
                return this._uncoveredZone;
            }
        }
        
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static unsafe bool operator ==(Com.AgvSensorWrapper.Structs.WUncoverZone pComp1, Com.AgvSensorWrapper.Structs.WUncoverZone pComp2) {
            // Two references to the same wrapper, including two nulls, are equal without touching
            // native memory.
            if (object.ReferenceEquals(pComp1, pComp2)) {
                return true;
            }
            // A single null side is unequal, which also keeps the null pointer from reaching the
            // native accessors.
            if ((object.ReferenceEquals(pComp1, null) || object.ReferenceEquals(pComp2, null))) {
                return false;
            }
            global::WEnumerations.UncoveredZoneSizeEnum near1 = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p23_UncoverZone_p0_get_p0(pComp1._uncoveredZone);
            System.GC.KeepAlive(pComp1);
            global::WEnumerations.UncoveredZoneSizeEnum near2 = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p23_UncoverZone_p0_get_p0(pComp2._uncoveredZone);
            System.GC.KeepAlive(pComp2);
            // Equality holds only when near, middle and far sizes all match.
            return ((((near1 == near2)
                        && (Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p25_UncoverZone_p0_get_p0(pComp1._uncoveredZone) == Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p25_UncoverZone_p0_get_p0(pComp2._uncoveredZone)))
                        && (Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p27_UncoverZone_p0_get_p0(pComp1._uncoveredZone) == Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p27_UncoverZone_p0_get_p0(pComp2._uncoveredZone))));
        }
        
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static bool operator !=(Com.AgvSensorWrapper.Structs.WUncoverZone pComp1, Com.AgvSensorWrapper.Structs.WUncoverZone pComp2) {
            return !(pComp1 == pComp2);
        }
        
        /// <summary>
        /// With own set, the native memory is released directly here rather than through
        /// Destructor.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool own) {
            if (own) {
                Com.AgvSensorWrapper.Structs.Module1.delete(this._uncoveredZone, 12U);
                this._uncoveredZone = null;
                System.GC.KeepAlive(this);
            }
        }
        
        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
    
    /// <summary>
    /// Wraps a native OnOffDelay with one 16-bit delay each for the near, middle and far zones.
    /// </summary>
    public partial class WOnOffDelay : IDisposable {
        
        private unsafe OnOffDelay* _onOffDelay;
        
        private unsafe void Destructor() {
            Com.AgvSensorWrapper.Structs.Module1.delete(this._onOffDelay, 6U);
            System.GC.KeepAlive(this);
        }
        
        public unsafe uint Near {
            get {
                // The native value is a ushort, so the getter always returns 0 to 65535 widened to
                // uint.
                ushort result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p22_OnOffDelay_p0_get_p0(this._onOffDelay);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                // Only the low 16 bits are stored; for example 70000 is stored and read back as
                // 4464.
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p23_OnOffDelay_p0_p0_set_p1_u2(this._onOffDelay, ((ushort)(value)));
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe uint Middle {
            get {
                ushort result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p24_OnOffDelay_p0_get_p0(this._onOffDelay);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                // Only the low 16 bits are stored; 65536 is stored as 0.
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p25_OnOffDelay_p0_p0_set_p1_u2(this._onOffDelay, ((ushort)(value)));
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe uint Far {
            get {
                ushort result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p26_OnOffDelay_p0_get_p0(this._onOffDelay);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                // Only the low 16 bits are stored; 65537 is stored as 1.
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p27_OnOffDelay_p0_p0_set_p1_u2(this._onOffDelay, ((ushort)(value)));
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe OnOffDelay* __native {
            get {
                return this._onOffDelay;
            }
        }
        
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static unsafe bool operator ==(Com.AgvSensorWrapper.Structs.WOnOffDelay pComp1, Com.AgvSensorWrapper.Structs.WOnOffDelay pComp2) {
            // Two references to the same wrapper, including two nulls, are equal without touching
            // native memory.
            if (object.ReferenceEquals(pComp1, pComp2)) {
                return true;
            }
            // A single null side is unequal, which also keeps the null pointer from reaching the
            // native accessors.
            if ((object.ReferenceEquals(pComp1, null) || object.ReferenceEquals(pComp2, null))) {
                return false;
            }
            ushort near1 = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p22_OnOffDelay_p0_get_p0(pComp1._onOffDelay);
            System.GC.KeepAlive(pComp1);
            ushort near2 = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p22_OnOffDelay_p0_get_p0(pComp2._onOffDelay);
            System.GC.KeepAlive(pComp2);
            // Equality compares the stored 16-bit values, so delays set as 70000 and 4464 compare
            // equal.
            return ((((near1 == near2)
                        && (Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p24_OnOffDelay_p0_get_p0(pComp1._onOffDelay) == Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p24_OnOffDelay_p0_get_p0(pComp2._onOffDelay)))
                        && (Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p26_OnOffDelay_p0_get_p0(pComp1._onOffDelay) == Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p26_OnOffDelay_p0_get_p0(pComp2._onOffDelay))));
        }
        
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static bool operator !=(Com.AgvSensorWrapper.Structs.WOnOffDelay pComp1, Com.AgvSensorWrapper.Structs.WOnOffDelay pComp2) {
            return !(pComp1 == pComp2);
        }
        
        /// <summary>
        /// With own set, the native memory is released directly here rather than through
        /// Destructor.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool own) {
            if (own) {
                Com.AgvSensorWrapper.Structs.Module1.delete(this._onOffDelay, 6U);
                this._onOffDelay = null;
                System.GC.KeepAlive(this);
            }
        }
        
        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
    
    /// <summary>
    /// Wraps a native ActiveLevel with four output levels and an error level.
    /// </summary>
    public partial class WActiveLevel : IDisposable {
        
        private unsafe ActiveLevel* _outputActiveLevel;
        
        private unsafe void Destructor() {
            Com.AgvSensorWrapper.Structs.Module1.delete(this._outputActiveLevel, 24U);
            System.GC.KeepAlive(this);
        }
        
        public unsafe global::WEnumerations.ActiveLevelEnum Level1 {
            get {
                global::WEnumerations.ActiveLevelEnum result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p35_ActiveLevel_p0_get_p0(this._outputActiveLevel);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p36_ActiveLevel_p0_p0_set_p1_e4(this._outputActiveLevel, value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe global::WEnumerations.ActiveLevelEnum Level2 {
            get {
                global::WEnumerations.ActiveLevelEnum result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p37_ActiveLevel_p0_get_p0(this._outputActiveLevel);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p38_ActiveLevel_p0_p0_set_p1_e4(this._outputActiveLevel, value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe global::WEnumerations.ActiveLevelEnum Level3 {
            get {
                global::WEnumerations.ActiveLevelEnum result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p39_ActiveLevel_p0_get_p0(this._outputActiveLevel);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p40_ActiveLevel_p0_p0_set_p1_e4(this._outputActiveLevel, value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe global::WEnumerations.ActiveLevelEnum Level4 {
            get {
                global::WEnumerations.ActiveLevelEnum result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p41_ActiveLevel_p0_get_p0(this._outputActiveLevel);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p42_ActiveLevel_p0_p0_set_p1_e4(this._outputActiveLevel, value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe global::WEnumerations.ActiveLevelEnum ErrorLevel {
            get {
                global::WEnumerations.ActiveLevelEnum result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p43_ActiveLevel_p0_get_p0(this._outputActiveLevel);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p44_ActiveLevel_p0_p0_set_p1_e4(this._outputActiveLevel, value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe ActiveLevel* __native {
            get {
                return this._outputActiveLevel;
            }
        }
        
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static unsafe bool operator ==(Com.AgvSensorWrapper.Structs.WActiveLevel pComp1, Com.AgvSensorWrapper.Structs.WActiveLevel pComp2) {
            // Two references to the same wrapper, including two nulls, are equal without touching
            // native memory.
            if (object.ReferenceEquals(pComp1, pComp2)) {
                return true;
            }
            // A single null side is unequal, which also keeps the null pointer from reaching the
            // native accessors.
            if ((object.ReferenceEquals(pComp1, null) || object.ReferenceEquals(pComp2, null))) {
                return false;
            }
            global::WEnumerations.ActiveLevelEnum level1 = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p35_ActiveLevel_p0_get_p0(pComp1._outputActiveLevel);
            System.GC.KeepAlive(pComp1);
            global::WEnumerations.ActiveLevelEnum level2 = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p35_ActiveLevel_p0_get_p0(pComp2._outputActiveLevel);
            System.GC.KeepAlive(pComp2);
            // Equality requires all five levels to match: Level1 to Level4 and ErrorLevel.
            return ((((((level1 == level2)
                        && (Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p37_ActiveLevel_p0_get_p0(pComp1._outputActiveLevel) == Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p37_ActiveLevel_p0_get_p0(pComp2._outputActiveLevel)))
                        && (Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p39_ActiveLevel_p0_get_p0(pComp1._outputActiveLevel) == Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p39_ActiveLevel_p0_get_p0(pComp2._outputActiveLevel)))
                        && (Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p41_ActiveLevel_p0_get_p0(pComp1._outputActiveLevel) == Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p41_ActiveLevel_p0_get_p0(pComp2._outputActiveLevel)))
                        && (Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p43_ActiveLevel_p0_get_p0(pComp1._outputActiveLevel) == Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p43_ActiveLevel_p0_get_p0(pComp2._outputActiveLevel))));
        }
        
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static bool operator !=(Com.AgvSensorWrapper.Structs.WActiveLevel pComp1, Com.AgvSensorWrapper.Structs.WActiveLevel pComp2) {
            return !(pComp1 == pComp2);
        }
        
        /// <summary>
        /// With own set, the native memory is released directly here rather than through
        /// Destructor.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool own) {
            if (own) {
                Com.AgvSensorWrapper.Structs.Module1.delete(this._outputActiveLevel, 24U);
                this._outputActiveLevel = null;
                System.GC.KeepAlive(this);
            }
        }
        
        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
    
    /// <summary>
    /// Wraps a native OutputFunction assigning a function to each of four outputs.
    /// </summary>
    public partial class WOutputFunction : IDisposable {
        
        private unsafe OutputFunction* _outputFunction;
        
        private unsafe void Destructor() {
            Com.AgvSensorWrapper.Structs.Module1.delete(this._outputFunction, 16U);
            System.GC.KeepAlive(this);
        }
        
        public unsafe global::WEnumerations.FunctionEnum Output1 {
            get {
                global::WEnumerations.FunctionEnum result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p31_OutputFunction_p0_get_p0(this._outputFunction);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p32_OutputFunction_p0_p0_set_p1_e4(this._outputFunction, value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe global::WEnumerations.FunctionEnum Output2 {
            get {
                global::WEnumerations.FunctionEnum result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p33_OutputFunction_p0_get_p0(this._outputFunction);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p34_OutputFunction_p0_p0_set_p1_e4(this._outputFunction, value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe global::WEnumerations.FunctionEnum Output3 {
            get {
                global::WEnumerations.FunctionEnum result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p35_OutputFunction_p0_get_p0(this._outputFunction);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p36_OutputFunction_p0_p0_set_p1_e4(this._outputFunction, value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe global::WEnumerations.FunctionEnum Output4 {
            get {
                global::WEnumerations.FunctionEnum result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p37_OutputFunction_p0_get_p0(this._outputFunction);
                System.GC.KeepAlive(this);
                return result;
            }
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p38_OutputFunction_p0_p0_set_p1_e4(this._outputFunction, value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe OutputFunction* __native {
            get {
                return this._outputFunction;
            }
        }
        
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static unsafe bool operator ==(Com.AgvSensorWrapper.Structs.WOutputFunction pComp1, Com.AgvSensorWrapper.Structs.WOutputFunction pComp2) {
            // Two references to the same wrapper, including two nulls, are equal without touching
            // native memory.
            if (object.ReferenceEquals(pComp1, pComp2)) {
                return true;
            }
            // A single null side is unequal, which also keeps the null pointer from reaching the
            // native accessors.
            if ((object.ReferenceEquals(pComp1, null) || object.ReferenceEquals(pComp2, null))) {
                return false;
            }
            global::WEnumerations.FunctionEnum output1 = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p31_OutputFunction_p0_get_p0(pComp1._outputFunction);
            System.GC.KeepAlive(pComp1);
            global::WEnumerations.FunctionEnum output2 = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p31_OutputFunction_p0_get_p0(pComp2._outputFunction);
            System.GC.KeepAlive(pComp2);
            // Equality requires the functions of all four outputs to match.
            return (((((output1 == output2)
                        && (Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p33_OutputFunction_p0_get_p0(pComp1._outputFunction) == Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p33_OutputFunction_p0_get_p0(pComp2._outputFunction)))
                        && (Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p35_OutputFunction_p0_get_p0(pComp1._outputFunction) == Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p35_OutputFunction_p0_get_p0(pComp2._outputFunction)))
                        && (Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p37_OutputFunction_p0_get_p0(pComp1._outputFunction) == Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p37_OutputFunction_p0_get_p0(pComp2._outputFunction))));
        }
        
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static bool operator !=(Com.AgvSensorWrapper.Structs.WOutputFunction pComp1, Com.AgvSensorWrapper.Structs.WOutputFunction pComp2) {
            return !(pComp1 == pComp2);
        }
        
        /// <summary>
        /// With own set, the native memory is released directly here rather than through
        /// Destructor.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool own) {
            if (own) {
                Com.AgvSensorWrapper.Structs.Module1.delete(this._outputFunction, 16U);
                this._outputFunction = null;
                System.GC.KeepAlive(this);
            }
        }
        
        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
    
    /// <summary>
    /// Wraps a native AgvSensorLeds with contamination, status and logo LED flags.
    /// </summary>
    public partial class WAgvSensorLeds : IDisposable {
        
        private unsafe AgvSensorLeds* _AgvSensorLeds;
        
        private unsafe void Destructor() {
            Com.AgvSensorWrapper.Structs.Module1.delete(this._AgvSensorLeds, 3U);
            System.GC.KeepAlive(this);
        }
        
        public unsafe bool ContaminationLed {
            // The bool crosses the native boundary as a single byte, matching the one-byte native
            // flag.
            [return: MarshalAsAttribute(UnmanagedType.U1)]
            get {
                bool result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p13_AgvSensorLeds_p0_get_p0(this._AgvSensorLeds);
                System.GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAsAttribute(UnmanagedType.U1)]
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p14_AgvSensorLeds_p0_p0_set_p1_b1(this._AgvSensorLeds, value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe bool StatusLed {
            [return: MarshalAsAttribute(UnmanagedType.U1)]
            get {
                // The same pointer is reinterpreted as SensorLeds* for the status and logo LEDs,
                // so those two reads and writes go through the SensorLeds accessors rather than
                // the AgvSensorLeds ones; the contamination LED alone uses the AgvSensorLeds
                // accessor.
                bool result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p30_SensorLeds_p0_get_p0(((SensorLeds*)(this._AgvSensorLeds)));
                System.GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAsAttribute(UnmanagedType.U1)]
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p31_SensorLeds_p0_p0_set_p1_b1(((SensorLeds*)(this._AgvSensorLeds)), value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe bool LogoLed {
            [return: MarshalAsAttribute(UnmanagedType.U1)]
            get {
                bool result = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p32_SensorLeds_p0_get_p0(((SensorLeds*)(this._AgvSensorLeds)));
                System.GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAsAttribute(UnmanagedType.U1)]
            set {
                Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p33_SensorLeds_p0_p0_set_p1_b1(((SensorLeds*)(this._AgvSensorLeds)), value);
                System.GC.KeepAlive(this);
            }
        }
        
        public unsafe AgvSensorLeds* __native {
            get {
                return this._AgvSensorLeds;
            }
        }
        
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static unsafe bool operator ==(Com.AgvSensorWrapper.Structs.WAgvSensorLeds pComp1, Com.AgvSensorWrapper.Structs.WAgvSensorLeds pComp2) {
            // Two references to the same wrapper, including two nulls, are equal without touching
            // native memory.
            if (object.ReferenceEquals(pComp1, pComp2)) {
                return true;
            }
            // A single null side is unequal, which also keeps the null pointer from reaching the
            // native accessors.
            if ((object.ReferenceEquals(pComp1, null) || object.ReferenceEquals(pComp2, null))) {
                return false;
            }
            // Equality covers exactly the three LED flags: contamination, status and logo.
            bool contamination1 = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p13_AgvSensorLeds_p0_get_p0(pComp1._AgvSensorLeds);
            System.GC.KeepAlive(pComp1);
            bool contamination2 = Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p13_AgvSensorLeds_p0_get_p0(pComp2._AgvSensorLeds);
            System.GC.KeepAlive(pComp2);
            // Status and logo LEDs are compared through the SensorLeds* view of each pointer,
            // matching how their properties read them, so equality and the properties agree field
            // for field.
            return (((((contamination1 == contamination2)
                        && (Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p30_SensorLeds_p0_get_p0(((SensorLeds*)(pComp1._AgvSensorLeds))) == Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p30_SensorLeds_p0_get_p0(((SensorLeds*)(pComp2._AgvSensorLeds)))))
                        && (Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p32_SensorLeds_p0_get_p0(((SensorLeds*)(pComp1._AgvSensorLeds))) == Com.AgvSensorWrapper.Structs.Module1.vc_cppcli_properties_m_p32_SensorLeds_p0_get_p0(((SensorLeds*)(pComp2._AgvSensorLeds)))))));
        }
        
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static bool operator !=(Com.AgvSensorWrapper.Structs.WAgvSensorLeds pComp1, Com.AgvSensorWrapper.Structs.WAgvSensorLeds pComp2) {
            return !(pComp1 == pComp2);
        }
        
        /// <summary>
        /// With own set, the native memory is released directly here rather than through
        /// Destructor.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool own) {
            if (own) {
                Com.AgvSensorWrapper.Structs.Module1.delete(this._AgvSensorLeds, 3U);
                this._AgvSensorLeds = null;
                System.GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// SuppressFinalize follows the release so no finalizer runs cleanup again.
        /// </summary>
        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
}
