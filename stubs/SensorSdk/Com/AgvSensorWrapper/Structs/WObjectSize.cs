/*
 * Stands in for the constructors of the sensor vendor's WObjectSize wrapper, which the first
 * commit's Structs.cs lacks; it is not the vendor's code. Each instance owns 12 bytes of zeroed
 * unmanaged memory holding a native ObjectSize; the copy constructor copies another instance's
 * bytes. The memory goes back on Dispose, or when the garbage collector finalizes an instance that
 * was not disposed.
 */
namespace Com.AgvSensorWrapper.Structs
{
    public partial class WObjectSize
    {
        public unsafe WObjectSize()
        {
            _objectSize = (ObjectSize*)Module1.@new(12U);
        }

        public unsafe WObjectSize(WObjectSize toCopy)
            : this()
        {
            *_objectSize = *toCopy._objectSize;
            System.GC.KeepAlive(toCopy);
        }

        /// <summary>Frees the memory when the instance was not disposed; Dispose suppresses this.</summary>
        unsafe ~WObjectSize()
        {
            Module1.delete(_objectSize, 12U);
        }
    }
}
