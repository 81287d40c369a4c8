using Quavovik.ZoomControl;
using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace AnticollisionDataVisualization.Views
{
    /// <summary>
    /// Custom Thumb used for priority in ZoomBox where you cannot see the thumb if you draw points do not work anymore as expected. 
    /// </summary>
    public class QuavovikShapeThumb : Thumb
    {
        private const double BaseThumbSize = 10;
        private ZoomControl zoomControl;

        // Minimum size the thumb can reach.
        public double MinThumbSize { get; set; } = 0.5;

        public QuavovikShapeThumb()
        {
            // Gives the thumb a usable size before Initialize ties it to a zoom control.
            Width = Height = BaseThumbSize; // By setting default Width/Height on instantiation
        }

        public void Initialize(ZoomControl zoomControl)
        {
            //subscribe to zoom change event which will set Width/Height dependent on zoom
            //See: http://www.codeproject.com/Articles/261081/WPF-Resizing-the-Border-of-a-Panel-in-Real-Time for a different method
            this.zoomControl = zoomControl;
            // The zoom control keeps a reference to this thumb for as long as this handler stays
            // subscribed.
            zoomControl.ZoomChanged += OnZoomChanged;
            // Sizes the thumb once for the current zoom, because ZoomChanged only reports later
            // changes.
            ResizeThumb(zoomControl.Zoom);
        }

        /// <summary>
        /// called on changes of zoom. Makes thumbs smaller as they would be too large because we increase size of shape itself when zooming.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnZoomChanged(object sender, ZoomChangedEventArgs e)
        {
            ResizeThumb(e.NewZoom);
        }

        /// <summary>
        /// Divides by zoom so the thumb stays about the same size on screen. For example, zoom 0.5
        /// gives 20, zoom 4 gives 2.5, and zoom 40 is held at MinThumbSize (0.5).
        /// </summary>
        public void ResizeThumb(double newZoom)
        {
            //1.0 is the default zoom which is 100% and corresponds to BaseThumbSize. At zoomings from 25 - 50% this would result in too big thumbs
            //making those unusable, impossible to find mouse pointer over small points. So we correct zoom by dividing our fixed size thumbs by actual zoom factor.
            double size = Math.Max(BaseThumbSize / newZoom, MinThumbSize);

            // Ensure that the Thumb is square
            Width = Height = size;
        }
    }
}
