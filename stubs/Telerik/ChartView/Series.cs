/*
 * Stands in for ScatterAreaSeries and ScatterPointSeries of Telerik.Windows.Controls.ChartView
 * (Telerik UI for WPF); this is not Telerik's code. A series reads the XValue and YValue
 * properties of each ItemsSource item (items with a null value are skipped) into DataPoints, and
 * rebuilds and redraws whenever the source raises CollectionChanged.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using Telerik.Charting;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>Base of the items of RadCartesianChart.Series: a layer of the chart's canvas.</summary>
    public abstract class CartesianSeries : FrameworkElement
    {
        private IEnumerable _itemsSource;
        private Type _itemType;
        private PropertyInfo _xProperty;
        private PropertyInfo _yProperty;

        internal RadCartesianChart Chart { get; set; }

        public DataPointCollection<ScatterDataPoint> DataPoints { get; } = new DataPointCollection<ScatterDataPoint>();

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (_itemsSource is INotifyCollectionChanged oldSource)
                {
                    oldSource.CollectionChanged -= OnItemsSourceCollectionChanged;
                }
                _itemsSource = value;
                if (_itemsSource is INotifyCollectionChanged newSource)
                {
                    newSource.CollectionChanged += OnItemsSourceCollectionChanged;
                }
                RebuildDataPoints();
            }
        }

        internal void UpdateLayoutSlots()
        {
            foreach (ScatterDataPoint point in DataPoints)
            {
                point.LayoutSlot = Chart == null ? Rect.Empty : new Rect(Chart.DataToScreen(point.XValue, point.YValue, false), new Size());
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (Chart != null && DataPoints.Count > 0)
            {
                var points = new Point[DataPoints.Count];
                for (int i = 0; i < points.Length; i++)
                {
                    points[i] = DataPoints[i].LayoutSlot.Location + (Vector)Chart.PanOffset;
                }
                Draw(drawingContext, points, Chart.GetSeriesBrush(this));
            }
        }

        // Draws the points, given in chart coordinates with the pan offset added.
        protected abstract void Draw(DrawingContext drawingContext, Point[] points, Brush brush);

        private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => RebuildDataPoints();

        private void RebuildDataPoints()
        {
            DataPoints.Clear();
            if (_itemsSource != null)
            {
                lock ((_itemsSource as ICollection)?.SyncRoot ?? _itemsSource)
                {
                    foreach (object item in _itemsSource)
                    {
                        if (TryReadValues(item, out double x, out double y))
                        {
                            DataPoints.Add(new ScatterDataPoint { XValue = x, YValue = y, DataItem = item });
                        }
                    }
                }
            }
            UpdateLayoutSlots();
            InvalidateVisual();
        }

        private bool TryReadValues(object item, out double x, out double y)
        {
            x = y = 0;
            if (item != null && item.GetType() != _itemType)
            {
                _itemType = item.GetType();
                _xProperty = _itemType.GetProperty("XValue");
                _yProperty = _itemType.GetProperty("YValue");
            }
            return item != null && _xProperty != null && _yProperty != null
                && RadCartesianChart.TryGetDouble(_xProperty.GetValue(item), out x)
                && RadCartesianChart.TryGetDouble(_yProperty.GetValue(item), out y);
        }
    }

    /// <summary>
    /// Joins the points in order into a closed polygon, filled with Fill and outlined with Stroke;
    /// either left unset takes the chart's colour for the series, the fill translucently.
    /// </summary>
    public class ScatterAreaSeries : CartesianSeries
    {
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register(
            nameof(Fill), typeof(Brush), typeof(ScatterAreaSeries), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
            nameof(Stroke), typeof(Brush), typeof(ScatterAreaSeries), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public Brush Fill { get => (Brush)GetValue(FillProperty); set => SetValue(FillProperty, value); }

        public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }

        protected override void Draw(DrawingContext drawingContext, Point[] points, Brush brush)
        {
            var geometry = new StreamGeometry();
            using (StreamGeometryContext context = geometry.Open())
            {
                context.BeginFigure(points[0], true, true);
                context.PolyLineTo(points, true, false);
            }
            drawingContext.PushOpacity(Fill == null ? 0.35 : 1);
            drawingContext.DrawGeometry(Fill ?? brush, null, geometry);
            drawingContext.Pop();
            drawingContext.DrawGeometry(null, new Pen(Stroke ?? brush, 1), geometry);
        }
    }

    /// <summary>Draws each point as a small dot.</summary>
    public class ScatterPointSeries : CartesianSeries
    {
        protected override void Draw(DrawingContext drawingContext, Point[] points, Brush brush)
        {
            foreach (Point point in points)
            {
                drawingContext.DrawEllipse(brush, null, point, 2, 2);
            }
        }
    }
}
