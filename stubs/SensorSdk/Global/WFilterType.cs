/*
 * Stands in for the sensor vendor's navigation filter setting; it is not the vendor's code. NumS
 * and NumH are the neighbouring spots the filter uses.
 */
using WEnumerations;

public class WFilterType
{
    public WFilterType()
    {
    }

    public FilterMode FilterTypeValue { get; set; }

    public uint NumH { get; set; }

    public uint NumS { get; set; }
}
