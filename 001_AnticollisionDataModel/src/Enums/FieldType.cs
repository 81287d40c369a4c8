/*
 * The three fields of a field set, as ChildNode.FieldType stores them: 1 near (drawn with
 * NearFieldColorBrush), 2 middle, 3 far. The sensor's zone type is this value minus one.
 */
namespace AnticollisionDataModel.Enums
{
    public enum FieldType
    {
        WarningField = 1,
        MediumProtectiveField = 2,
        CriticalProtectiveField = 3
    }
}
