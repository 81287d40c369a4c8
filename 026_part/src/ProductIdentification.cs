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
    Nav350 = 50,
    Rod300 = 51,
    Rod500 = 52,
    Eos2 = 53,
    Evo = 54,
    Transport_202 = 55,
    Transport_232 = 56,
    DeviceTypeRawData = RawData,
}
