/*
 * Stands in for the constructors of the sensor vendor's WOnOffDelay wrapper, which the first
 * commit's Structs.cs lacks; it is not the vendor's code. Each instance owns 6 bytes of zeroed
 * unmanaged memory holding a native OnOffDelay; the copy constructor copies another instance's
 * bytes. The memory goes back on Dispose, or when the garbage collector finalizes an instance that
 * was not disposed.
 */
namespace Com.AgvSensorWrapper.Structs
{
    public partial class WOnOffDelay
    {
        public unsafe WOnOffDelay()
        {
            _onOffDelay = (OnOffDelay*)Module1.@new(6U);
        }

        public unsafe WOnOffDelay(WOnOffDelay toCopy)
            : this()
        {
            *_onOffDelay = *toCopy._onOffDelay;
            System.GC.KeepAlive(toCopy);
        }

        /// <summary>Frees the memory when the instance was not disposed; Dispose suppresses this.</summary>
        unsafe ~WOnOffDelay()
        {
            Module1.delete(_onOffDelay, 6U);
        }
    }
}
