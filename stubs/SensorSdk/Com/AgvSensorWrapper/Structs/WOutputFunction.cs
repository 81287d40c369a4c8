/*
 * Stands in for the constructors of the sensor vendor's WOutputFunction wrapper, which the first
 * commit's Structs.cs lacks; it is not the vendor's code. Each instance owns 16 bytes of zeroed
 * unmanaged memory holding a native OutputFunction; the copy constructor copies another instance's
 * bytes. The memory goes back on Dispose, or when the garbage collector finalizes an instance that
 * was not disposed.
 */
namespace Com.AgvSensorWrapper.Structs
{
    public partial class WOutputFunction
    {
        public unsafe WOutputFunction()
        {
            _outputFunction = (OutputFunction*)Module1.@new(16U);
        }

        public unsafe WOutputFunction(WOutputFunction toCopy)
            : this()
        {
            *_outputFunction = *toCopy._outputFunction;
            System.GC.KeepAlive(toCopy);
        }

        /// <summary>Frees the memory when the instance was not disposed; Dispose suppresses this.</summary>
        unsafe ~WOutputFunction()
        {
            Module1.delete(_outputFunction, 16U);
        }
    }
}
