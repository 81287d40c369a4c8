/*
 * Stands in for ChartPanAndZoomBehavior, ChartPanZoomMode, ChartDragMode and
 * ChartZoomChangedEventArgs of Telerik.Windows.Controls.ChartView (Telerik UI for WPF); this is
 * not Telerik's code. The mouse wheel zooms around the cursor; a left-button drag pans, or with
 * DragMode ZoomToSelection zooms so the dragged rectangle fills the plot area.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Telerik.Windows.Controls.ChartView
{
    public enum ChartPanZoomMode
    {
        None,
        Horizontal,
        Vertical,
        Both
    }

    public enum ChartDragMode
    {
        Pan,
        ZoomToSelection
    }

    public class ChartZoomChangedEventArgs : EventArgs
    {
        public ChartZoomChangedEventArgs(Size newZoom) => NewZoom = newZoom;

        public Size NewZoom { get; }
    }

    /// <summary>
    /// Base of the items of RadCartesianChart.Behaviors; a behavior stays with the chart it was
    /// first added to (the program only adds behaviors in XAML).
    /// </summary>
    public abstract class ChartBehavior
    {
        protected RadCartesianChart Chart { get; private set; }

        internal void Attach(RadCartesianChart chart)
        {
            if (Chart == null)
            {
                Chart = chart;
                OnAttached();
            }
        }

        protected abstract void OnAttached();
    }

    public class ChartPanAndZoomBehavior : ChartBehavior
    {
        private const double WheelZoomStep = 1.2;
        private const double MinimumSelection = 4;

        private bool _isDragging;
        private Point _dragStart;
        private Point _panStart;

        public ChartPanZoomMode ZoomMode { get; set; } = ChartPanZoomMode.Both;

        public ChartPanZoomMode PanMode { get; set; } = ChartPanZoomMode.Both;

        public ChartDragMode DragMode { get; set; } = ChartDragMode.Pan;

        protected override void OnAttached()
        {
            Chart.MouseLeftButtonDown += OnMouseLeftButtonDown;
            Chart.MouseMove += OnMouseMove;
            Chart.MouseLeftButtonUp += OnMouseLeftButtonUp;
            Chart.LostMouseCapture += OnLostMouseCapture;
            Chart.MouseWheel += OnMouseWheel;
        }

        private static bool Includes(ChartPanZoomMode mode, ChartPanZoomMode axis) => mode == ChartPanZoomMode.Both || mode == axis;

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((DragMode == ChartDragMode.Pan ? PanMode : ZoomMode) != ChartPanZoomMode.None)
            {
                _dragStart = e.GetPosition(Chart);
                _panStart = Chart.PanOffset;
                _isDragging = Chart.CaptureMouse();
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!_isDragging)
            {
                return;
            }
            Point position = e.GetPosition(Chart);
            if (DragMode == ChartDragMode.Pan)
            {
                double dx = Includes(PanMode, ChartPanZoomMode.Horizontal) ? position.X - _dragStart.X : 0;
                double dy = Includes(PanMode, ChartPanZoomMode.Vertical) ? position.Y - _dragStart.Y : 0;
                Chart.PanOffset = new Point(_panStart.X + dx, _panStart.Y + dy);
            }
            else
            {
                Chart.ShowSelection(GetSelection(position));
            }
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!_isDragging)
            {
                return;
            }
            bool zoomToSelection = DragMode == ChartDragMode.ZoomToSelection;
            Rect selection = GetSelection(e.GetPosition(Chart));
            Chart.ReleaseMouseCapture();
            if (zoomToSelection && selection.Width >= MinimumSelection && selection.Height >= MinimumSelection)
            {
                Rect plot = Chart.PlotAreaClip;
                ZoomBy(plot.Width / selection.Width, plot.Height / selection.Height, selection.TopLeft, plot.TopLeft);
            }
        }

        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            _isDragging = false;
            Chart.HideSelection();
        }

        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (ZoomMode != ChartPanZoomMode.None)
            {
                double factor = Math.Pow(WheelZoomStep, e.Delta / 120.0);
                Point anchor = e.GetPosition(Chart);
                ZoomBy(factor, factor, anchor, anchor);
                e.Handled = true;
            }
        }

        private Rect GetSelection(Point position)
        {
            Rect selection = new Rect(_dragStart, position);
            selection.Intersect(Chart.PlotAreaClip);
            return selection.IsEmpty ? new Rect() : selection;
        }

        /// <summary>
        /// Multiplies the zoom of the axes ZoomMode allows, then pans so that what was at source
        /// (chart coordinates) comes to lie at target.
        /// </summary>
        private void ZoomBy(double factorX, double factorY, Point source, Point target)
        {
            Rect plot = Chart.PlotAreaClip;
            Size oldZoom = Chart.Zoom;
            Point oldPan = Chart.PanOffset;
            bool horizontal = Includes(ZoomMode, ChartPanZoomMode.Horizontal);
            bool vertical = Includes(ZoomMode, ChartPanZoomMode.Vertical);
            Chart.Zoom = new Size(oldZoom.Width * (horizontal ? factorX : 1), oldZoom.Height * (vertical ? factorY : 1));
            double scaleX = Chart.Zoom.Width / oldZoom.Width;
            double scaleY = Chart.Zoom.Height / oldZoom.Height;
            Chart.PanOffset = new Point(
                horizontal ? target.X - plot.X - ((source.X - plot.X - oldPan.X) * scaleX) : oldPan.X,
                vertical ? target.Y - plot.Y - ((source.Y - plot.Y - oldPan.Y) * scaleY) : oldPan.Y);
        }
    }
}
