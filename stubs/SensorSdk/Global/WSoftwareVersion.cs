/*
 * Stands in for the constructor of the sensor vendor's WSoftwareVersion wrapper, which the first
 * commit's 026 WSoftwareVersion.cs lacks; it is not the vendor's code. The stand-in device builds
 * one per GetVersion call on 28 bytes of zeroed unmanaged memory, freed on Dispose or, for an
 * instance that was not disposed, by its finalizer.
 */
public partial class WSoftwareVersion
{
    internal unsafe WSoftwareVersion()
    {
        _softVer = (SoftwareVersion*)Module1.@new(28uL);
    }

    /// <summary>Frees the memory when the instance was not disposed; Dispose suppresses this.</summary>
    unsafe ~WSoftwareVersion()
    {
        Module1.delete(_softVer, 28uL);
    }
}
