/*
 * The smallest object size an anticollision zone detects, with the text shown for it. 002 casts
 * these values to the sensor's ObjSizeEnum, so both number the sizes 0 to 8 from 20mm to 500mm.
 */
using System.ComponentModel;

namespace GallaVik.Enum
{
    public enum ObjectSize
    {
        [Description("20mm")]
        SixtySix,
        [Description("30mm")]
        ONE,
        [Description("40mm")]
        TWO,
        [Description("50mm")]
        THREE,
        [Description("60mm")]
        FOUR,
        [Description("70mm")]
        FIVE,
        [Description("150mm")]
        SIX,
        [Description("200mm")]
        SEVEN,
        [Description("500mm")]
        EIGHT
    }
}
