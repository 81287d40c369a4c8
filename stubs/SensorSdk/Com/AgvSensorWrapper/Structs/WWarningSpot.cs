/*
 * Stands in for the constructors of the sensor vendor's WWarningSpot wrapper, which the first
 * commit's Structs.cs lacks; it is not the vendor's code. Each instance owns 3 bytes of zeroed
 * unmanaged memory holding a native WarningSpot; the copy constructor copies another instance's
 * bytes. The memory goes back on Dispose, or when the garbage collector finalizes an instance that
 * was not disposed.
 */
namespace Com.AgvSensorWrapper.Structs
{
    public partial class WWarningSpot
    {
        public unsafe WWarningSpot()
        {
            _warningSpot = (WarningSpot*)Module1.@new(3U);
        }

        public unsafe WWarningSpot(WWarningSpot toCopy)
            : this()
        {
            *_warningSpot = *toCopy._warningSpot;
            System.GC.KeepAlive(toCopy);
        }

        /// <summary>Frees the memory when the instance was not disposed; Dispose suppresses this.</summary>
        unsafe ~WWarningSpot()
        {
            Module1.delete(_warningSpot, 3U);
        }
    }
}
