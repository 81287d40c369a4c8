/*
 * Stands in for one entry of the sensor vendor's list of angular resolutions a product offers; it
 * is not the vendor's code. Code is the value to set, Name the text to show.
 */
using WEnumerations;

namespace WUtils
{
    public class WAvailableResolution
    {
        internal WAvailableResolution(AngularResolution code, string name)
        {
            Code = code;
            Name = name;
        }

        public AngularResolution Code { get; }

        public string Name { get; }
    }
}
