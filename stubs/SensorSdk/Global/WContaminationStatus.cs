/*
 * Stands in for the constructor of the sensor vendor's WContaminationStatus wrapper, which the
 * first commit's 026 WContaminationStatus.cs lacks; it is not the vendor's code. The stand-in
 * device builds one per GetContaminationStatus call on 36 bytes of unmanaged memory, into which
 * it writes its window's contamination through the first commit's setters; the memory is freed
 * on Dispose or, for an instance that was not disposed, by its finalizer.
 */
public partial class WContaminationStatus
{
    internal unsafe WContaminationStatus()
    {
        _contStatus = (ContaminationStatus*)Module1.@new(36uL);
    }

    /// <summary>Frees the memory when the instance was not disposed; Dispose suppresses this.</summary>
    unsafe ~WContaminationStatus()
    {
        Module1.delete(_contStatus, 36uL);
    }
}
