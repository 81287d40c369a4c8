/*
 * Stands in for the half of the sensor vendor's WFieldName wrapper that the first commit's
 * Structs.cs lacks: its constructor and the four names; it is not the vendor's code. The names
 * live in the native FieldName next to the field set number, 32 bytes of UTF-8 each. The memory
 * goes back on Dispose, or when the garbage collector finalizes an instance that was not disposed.
 */
namespace Com.AgvSensorWrapper.Structs
{
    public partial class WFieldName
    {
        public unsafe WFieldName()
        {
            _fieldName = (FieldName*)Module1.@new(136U);
        }

        public unsafe string MainName
        {
            get
            {
                string result = Module1.ReadName(_fieldName->MainName);
                System.GC.KeepAlive(this);
                return result;
            }
            set
            {
                Module1.WriteName(_fieldName->MainName, value);
                System.GC.KeepAlive(this);
            }
        }

        public unsafe string NearZoneName
        {
            get
            {
                string result = Module1.ReadName(_fieldName->NearZoneName);
                System.GC.KeepAlive(this);
                return result;
            }
            set
            {
                Module1.WriteName(_fieldName->NearZoneName, value);
                System.GC.KeepAlive(this);
            }
        }

        public unsafe string MiddleZoneName
        {
            get
            {
                string result = Module1.ReadName(_fieldName->MiddleZoneName);
                System.GC.KeepAlive(this);
                return result;
            }
            set
            {
                Module1.WriteName(_fieldName->MiddleZoneName, value);
                System.GC.KeepAlive(this);
            }
        }

        public unsafe string FarZoneName
        {
            get
            {
                string result = Module1.ReadName(_fieldName->FarZoneName);
                System.GC.KeepAlive(this);
                return result;
            }
            set
            {
                Module1.WriteName(_fieldName->FarZoneName, value);
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>Frees the memory when the instance was not disposed; Dispose suppresses this.</summary>
        unsafe ~WFieldName()
        {
            Module1.delete(_fieldName, 136U);
        }
    }
}
