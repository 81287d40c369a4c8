/*
 * The data of ZoomControl.ZoomChanged: the zoom factor before and after the change and whether
 * it zoomed in or out.
 */
using System;

namespace Quavovik.ZoomControl
{
    public class ZoomChangedEventArgs : EventArgs
    {
        public ZoomChangedEventArgs(double oldZoom, double newZoom, ZoomAction action)
        {
            OldZoom = oldZoom;
            NewZoom = newZoom;
            Action = action;
        }

        public double OldZoom { get; }

        public double NewZoom { get; }

        public ZoomAction Action { get; }
    }
}
