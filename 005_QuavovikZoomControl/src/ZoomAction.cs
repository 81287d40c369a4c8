/*
 * The direction of a zoom step of ZoomControl. DoZoom takes it from the caller and passes it on
 * to the ZoomChanged handlers in ZoomChangedEventArgs.
 */
namespace Quavovik.ZoomControl
{
    public enum ZoomAction
    {
        ZoomIn,
        ZoomOut
    }
}
