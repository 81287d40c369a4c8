/// <summary>
/// Values are the raw product codes stored in the native record, matched exactly by
/// ProductTypeIdentification.
/// </summary>
public enum ProductIdentification : int
{
    Unknown = 0,
    RawData = 47,
    AntiCollision = 48,
    Navigation = 49,
}
