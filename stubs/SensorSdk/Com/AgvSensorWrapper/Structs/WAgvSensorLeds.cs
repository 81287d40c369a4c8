/*
 * Stands in for the constructors of the sensor vendor's WAgvSensorLeds wrapper, which the first
 * commit's Structs.cs lacks; it is not the vendor's code. Each instance owns 3 bytes of zeroed
 * unmanaged memory holding a native AgvSensorLeds; the copy constructor copies another instance's
 * bytes. The memory goes back on Dispose, or when the garbage collector finalizes an instance that
 * was not disposed.
 */
namespace Com.AgvSensorWrapper.Structs
{
    public partial class WAgvSensorLeds
    {
        public unsafe WAgvSensorLeds()
        {
            _AgvSensorLeds = (AgvSensorLeds*)Module1.@new(3U);
        }

        public unsafe WAgvSensorLeds(WAgvSensorLeds toCopy)
            : this()
        {
            *_AgvSensorLeds = *toCopy._AgvSensorLeds;
            System.GC.KeepAlive(toCopy);
        }

        /// <summary>Frees the memory when the instance was not disposed; Dispose suppresses this.</summary>
        unsafe ~WAgvSensorLeds()
        {
            Module1.delete(_AgvSensorLeds, 3U);
        }
    }
}
