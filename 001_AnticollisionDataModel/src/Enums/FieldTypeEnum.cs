/*
 * The three fields of a field set under the names the device panel (003) gives them; the values
 * are those of FieldType: 1 near, 2 middle, 3 far.
 */
namespace AnticollisionDataModel.Enums
{
    public enum FieldTypeEnum
    {
        NEAR_FIELD = 1,
        MIDDLE_FIELD = 2,
        FAR_FIELD = 3
    }
}
