/*
 * Stands in for CartesianCustomAnnotation and CartesianCustomLineAnnotation of
 * Telerik.Windows.Controls.ChartView (Telerik UI for WPF); this is not Telerik's code. Annotations
 * sit on the chart's canvas at data coordinates; a value that is null or not a number keeps the
 * annotation off screen.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>Base of the items of RadCartesianChart.Annotations.</summary>
    public abstract class CartesianAnnotation : ContentControl
    {
        internal RadCartesianChart Chart { get; set; }

        /// <summary>Where, in chart coordinates, the chart's canvas arranges the annotation.</summary>
        internal abstract Rect GetArrangeRect(Size chartSize);

        protected void Set<T>(ref T field, T value)
        {
            field = value;
            InvalidateVisual();
            Chart?.InvalidateArrangement();
        }
    }

    /// <summary>Shows its Content centred on the point (HorizontalValue, VerticalValue).</summary>
    public class CartesianCustomAnnotation : CartesianAnnotation
    {
        private object _horizontalValue;
        private object _verticalValue;

        public object HorizontalValue { get => _horizontalValue; set => Set(ref _horizontalValue, value); }
        public object VerticalValue { get => _verticalValue; set => Set(ref _verticalValue, value); }

        internal override Rect GetArrangeRect(Size chartSize)
        {
            Size size = DesiredSize;
            if (Chart == null
                || !RadCartesianChart.TryGetDouble(HorizontalValue, out double x)
                || !RadCartesianChart.TryGetDouble(VerticalValue, out double y))
            {
                return new Rect(new Point(-size.Width - chartSize.Width, -size.Height - chartSize.Height), size);
            }
            Point center = Chart.DataToScreen(x, y, true);
            return new Rect(new Point(center.X - (size.Width / 2), center.Y - (size.Height / 2)), size);
        }
    }

    /// <summary>Draws a straight line from (HorizontalFrom, VerticalFrom) to (HorizontalTo, VerticalTo).</summary>
    public class CartesianCustomLineAnnotation : CartesianAnnotation
    {
        private object _horizontalFrom;
        private object _verticalFrom;
        private object _horizontalTo;
        private object _verticalTo;
        private Brush _stroke = Brushes.Gray;
        private double _strokeThickness = 1;

        public CartesianCustomLineAnnotation() => IsHitTestVisible = false;

        public object HorizontalFrom { get => _horizontalFrom; set => Set(ref _horizontalFrom, value); }
        public object VerticalFrom { get => _verticalFrom; set => Set(ref _verticalFrom, value); }
        public object HorizontalTo { get => _horizontalTo; set => Set(ref _horizontalTo, value); }
        public object VerticalTo { get => _verticalTo; set => Set(ref _verticalTo, value); }
        public Brush Stroke { get => _stroke; set => Set(ref _stroke, value); }
        public double StrokeThickness { get => _strokeThickness; set => Set(ref _strokeThickness, value); }

        internal override Rect GetArrangeRect(Size chartSize) => new Rect(chartSize);

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (Chart != null && Stroke != null
                && RadCartesianChart.TryGetDouble(HorizontalFrom, out double x1) && RadCartesianChart.TryGetDouble(VerticalFrom, out double y1)
                && RadCartesianChart.TryGetDouble(HorizontalTo, out double x2) && RadCartesianChart.TryGetDouble(VerticalTo, out double y2))
            {
                drawingContext.DrawLine(new Pen(Stroke, StrokeThickness), Chart.DataToScreen(x1, y1, true), Chart.DataToScreen(x2, y2, true));
            }
        }
    }
}
