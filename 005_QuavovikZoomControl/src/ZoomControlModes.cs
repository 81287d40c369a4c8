/*
 * How ZoomControl places its content: Fill fits the whole content into the control and keeps it
 * fitted when the control is resized; Custom keeps the zoom and pan the user or the code set.
 */
namespace Quavovik.ZoomControl
{
    public enum ZoomControlModes
    {
        /// <summary>
        /// The content is scaled to fit the control and centred in it.
        /// </summary>
        Fill,

        /// <summary>
        /// The zoom and pan stay as they were last set.
        /// </summary>
        Custom
    }
}
