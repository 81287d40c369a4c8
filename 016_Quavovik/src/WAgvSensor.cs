using TaltaNia;

public class WAgvSensor : TaltaNiaSensor, System.IDisposable
{
    public WAgvSensor(TaltaNiaCommunication pcomm)
    {
    }

    public WAgvSensor()
    {
    }

    public override void Initialize()
    {
    }

    private void ReleaseResources()
    {
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseResources();
        }
    }

    public sealed override void Dispose()
    {
        // Routes through the virtual overload so derived types can release their own resources in
        // one place.
        this.Dispose(true);
        // Cleanup is already done here, so the finalizer need not run.
        System.GC.SuppressFinalize(this);
        System.GC.KeepAlive(this);
    }
}
