/*
 * Stands in for the constructors of the sensor vendor's WActiveLevel wrapper, which the first
 * commit's Structs.cs lacks; it is not the vendor's code. Each instance owns 24 bytes of zeroed
 * unmanaged memory holding a native ActiveLevel; the copy constructor copies another instance's
 * bytes. The memory goes back on Dispose, or when the garbage collector finalizes an instance that
 * was not disposed.
 */
namespace Com.AgvSensorWrapper.Structs
{
    public partial class WActiveLevel
    {
        public unsafe WActiveLevel()
        {
            _outputActiveLevel = (ActiveLevel*)Module1.@new(24U);
        }

        public unsafe WActiveLevel(WActiveLevel toCopy)
            : this()
        {
            *_outputActiveLevel = *toCopy._outputActiveLevel;
            System.GC.KeepAlive(toCopy);
        }

        /// <summary>Frees the memory when the instance was not disposed; Dispose suppresses this.</summary>
        unsafe ~WActiveLevel()
        {
            Module1.delete(_outputActiveLevel, 24U);
        }
    }
}
