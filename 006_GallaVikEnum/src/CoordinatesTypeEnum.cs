/*
 * The coordinate system the raw data graph shows its points in.
 */
namespace GallaVik.Enum
{
    public enum CoordinatesTypeEnum
    {
        CARTESIAN_COORDINATES
    }
}
