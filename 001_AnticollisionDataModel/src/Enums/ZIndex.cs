/*
 * The layer order of a field's path when a field set is drawn: the near field lies on top of the
 * middle field, which lies on top of the far field (4, 3, 2, as the monitoring view orders them).
 */
namespace AnticollisionDataModel.Enums
{
    public enum ZIndex
    {
        Critical = 2,
        Medium = 3,
        Warning = 4
    }
}
