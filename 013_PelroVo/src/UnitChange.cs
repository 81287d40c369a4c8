using Prism.Events;
using WUtils;

namespace PelroVo
{
    /// <summary>
    /// Holds UnitChange event details 
    /// </summary>
    public class UnitChange : PubSubEvent<MeasurmentUnit>
    {
        /// <summary>
        /// Prism event carrying a MeasurmentUnit; the class name lacks the usual Event suffix, so
        /// look it up by this name.
        /// </summary>
        public UnitChange() { }
    }
}
