/*
 * Wraps a pointer to a 16-byte native OutputActiveLevel and exposes its four output active levels
 * as managed enum properties. Each getter and setter passes the pointer to a native call, casts
 * between the managed and native enum types, and then calls GC.KeepAlive. Equality compares the
 * four values, not the pointers. Dispose releases the native memory once and then nulls the
 * pointer.
 */
namespace Com.AgvSensorWrapper.Structs
{
    using global::System;
    using global::System.Runtime.InteropServices;

    
    public unsafe partial class WOutputActiveLevel : IDisposable
    {
        /// <summary>
        /// Every property passes this pointer to native code. It is null once __Destroy has run.
        /// </summary>
        private OutputActiveLevel* _outputActiveLevel;

        private void __Destroy()
        {
            // This guard makes repeated Dispose calls do nothing after the first.
            if (_outputActiveLevel == null) return;
            // 16 is the byte size declared on the OutputActiveLevel struct layout.
            __Internal.delete((void*) _outputActiveLevel, 16ul);
            _outputActiveLevel = null;
            // Keeps the wrapper reachable until the native release has returned.
            GC.KeepAlive(this);
        }

        public WEnumerations.ActiveLevelEnum Output1
        {
            get
            {
                // The cast keeps the numeric value, so the managed and native enum members must
                // share their numbers.
                WEnumerations.ActiveLevelEnum __ret = (WEnumerations.ActiveLevelEnum) __Internal.Output1_get(_outputActiveLevel);
                GC.KeepAlive(this);
                return __ret;
            }

            set
            {
                __Internal.Output1_set(_outputActiveLevel, (NativeActiveLevelEnum) value);
                GC.KeepAlive(this);
            }
        }

        public WEnumerations.ActiveLevelEnum Output2
        {
            get
            {
                WEnumerations.ActiveLevelEnum __ret = (WEnumerations.ActiveLevelEnum) __Internal.Output2_get(_outputActiveLevel);
                GC.KeepAlive(this);
                return __ret;
            }

            set
            {
                __Internal.Output2_set(_outputActiveLevel, (NativeActiveLevelEnum) value);
                GC.KeepAlive(this);
            }
        }

        public WEnumerations.ActiveLevelEnum Output3
        {
            get
            {
                WEnumerations.ActiveLevelEnum __ret = (WEnumerations.ActiveLevelEnum) __Internal.Output3_get(_outputActiveLevel);
                GC.KeepAlive(this);
                return __ret;
            }

            set
            {
                __Internal.Output3_set(_outputActiveLevel, (NativeActiveLevelEnum) value);
                GC.KeepAlive(this);
            }
        }

        public WEnumerations.ActiveLevelEnum Output4
        {
            get
            {
                WEnumerations.ActiveLevelEnum __ret = (WEnumerations.ActiveLevelEnum) __Internal.Output4_get(_outputActiveLevel);
                GC.KeepAlive(this);
                return __ret;
            }

            set
            {
                __Internal.Output4_set(_outputActiveLevel, (NativeActiveLevelEnum) value);
                GC.KeepAlive(this);
            }
        }

        public OutputActiveLevel* __native
        {
            get { return (OutputActiveLevel*)_outputActiveLevel; }
        }

        /// <summary>
        /// Two distinct wrappers whose Output1 to Output4 all match compare equal. Two nulls are
        /// equal, while one null is not. The comparison stops at the first output that differs.
        /// </summary>
        public static bool operator==(WOutputActiveLevel pComp1, WOutputActiveLevel pComp2)
        {
            if (ReferenceEquals(pComp1, pComp2)) return true;
            if (ReferenceEquals(pComp1, null) || ReferenceEquals(pComp2, null)) return false;
            if ((pComp1.Output1.Equals(pComp2.Output1) && pComp1.Output2.Equals(pComp2.Output2)) && pComp1.Output3.Equals(pComp2.Output3)) return (pComp1.Output4.Equals(pComp2.Output4));
            return false;
        }

        /// <summary>
        /// Mirrors == case by case, so != always returns its exact negation.
        /// </summary>
        public static bool operator!=(WOutputActiveLevel pComp1, WOutputActiveLevel pComp2)
        {
            if (ReferenceEquals(pComp1, pComp2)) return false;
            if (ReferenceEquals(pComp1, null) || ReferenceEquals(pComp2, null)) return true;
            if ((pComp1.Output1.Equals(pComp2.Output1) && pComp1.Output2.Equals(pComp2.Output2)) && pComp1.Output3.Equals(pComp2.Output3)) return !(pComp1.Output4.Equals(pComp2.Output4));
            return true;
        }

        protected virtual void Dispose(bool disposing)
        {
            // With disposing false, nothing is released.
            if (disposing)
            {
                __Destroy();
            }
        }


        public void Dispose()
        {
            Dispose(disposing: true);
            // The native memory is already released, so finalization is skipped.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

/// <summary>
/// Size fixes the managed size at 16 bytes even though only one int field is declared.
/// </summary>
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
[global::System.Runtime.CompilerServices.NativeCppClass]
public struct OutputActiveLevel
{
    private int _value;
}
