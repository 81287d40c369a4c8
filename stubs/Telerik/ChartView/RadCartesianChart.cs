/*
 * Stands in for Telerik.Windows.Controls.ChartView.RadCartesianChart of Telerik UI for WPF; this
 * is not Telerik's code. A plain WPF Control whose only child is a Canvas that draws the grid and
 * holds, bottom to top, the series, the annotations and the zoom selection rectangle. The plot
 * area is the whole control; Zoom enlarges it virtually and PanOffset (0 or negative) shifts the
 * enlarged area, so x maps to PanOffset.X + (x - Minimum) / (Maximum - Minimum) * width * Zoom.Width,
 * and y likewise, growing upwards. The axes and the grid that are set are its logical children, so
 * their bindings (such as Visibility) resolve against the chart's DataContext.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Telerik.Charting;
using Telerik.Windows.Automation.Peers;

namespace Telerik.Windows.Controls.ChartView
{
    public class RadCartesianChart : Control
    {
        private const double MaximumZoom = 100;
        private const int MaximumLinesPerAxis = 500;
        private const double TickLength = 4;

        // By index in Series: the three data series, the two amplitude series, the highlight series.
        private static readonly Brush[] SeriesPalette =
            { Brushes.DodgerBlue, Brushes.DodgerBlue, Brushes.DodgerBlue, Brushes.DarkOrange, Brushes.DarkOrange, Brushes.Crimson };
        private static readonly Pen GridPen = new Pen(new SolidColorBrush(Color.FromArgb(0x40, 0x80, 0x80, 0x80)), 1);
        private static readonly Pen AxisPen = new Pen(Brushes.Gray, 1);

        private readonly ChartCanvas _canvas;
        private readonly Rectangle _selection =
            new Rectangle { Stroke = Brushes.Gray, IsHitTestVisible = false, Visibility = Visibility.Collapsed };
        private Rect _selectionRect;
        private Size _size;
        private CartesianAxis _horizontalAxis;
        private CartesianAxis _verticalAxis;
        private CartesianChartGrid _grid;
        private Size _zoom = new Size(1, 1);
        private Point _panOffset;

        static RadCartesianChart()
        {
            // A style key no theme defines, so no template replaces the canvas.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadCartesianChart), new FrameworkPropertyMetadata(typeof(RadCartesianChart)));
        }

        public RadCartesianChart()
        {
            _canvas = new ChartCanvas(this) { Background = Brushes.Transparent, ClipToBounds = true };
            AddVisualChild(_canvas);
            Behaviors.CollectionChanged += (sender, e) =>
            {
                foreach (ChartBehavior behavior in Behaviors)
                {
                    behavior.Attach(this);
                }
            };
            Series.CollectionChanged += (sender, e) => RebuildLayers();
            Annotations.CollectionChanged += (sender, e) => RebuildLayers();
            RebuildLayers();
        }

        /// <summary>Raised whenever Zoom changes, whether set by code or by ChartPanAndZoomBehavior.</summary>
        public event EventHandler<ChartZoomChangedEventArgs> ZoomChanged;

        public ObservableCollection<ChartBehavior> Behaviors { get; } = new ObservableCollection<ChartBehavior>();

        public ObservableCollection<CartesianAnnotation> Annotations { get; } = new ObservableCollection<CartesianAnnotation>();

        public ObservableCollection<CartesianSeries> Series { get; } = new ObservableCollection<CartesianSeries>();

        public CartesianAxis HorizontalAxis { get => _horizontalAxis; set => SetOwned(ref _horizontalAxis, value); }
        public CartesianAxis VerticalAxis { get => _verticalAxis; set => SetOwned(ref _verticalAxis, value); }
        public CartesianChartGrid Grid { get => _grid; set => SetOwned(ref _grid, value); }

        /// <summary>
        /// Magnification per axis, kept between 1 and 100; a change re-clamps PanOffset and
        /// raises ZoomChanged.
        /// </summary>
        public Size Zoom
        {
            get => _zoom;
            set
            {
                Size zoom = new Size(ClampZoom(value.Width), ClampZoom(value.Height));
                if (zoom != _zoom)
                {
                    _zoom = zoom;
                    _panOffset = ClampPan(_panOffset);
                    Invalidate();
                    ZoomChanged?.Invoke(this, new ChartZoomChangedEventArgs(zoom));
                }
            }
        }

        /// <summary>
        /// Shift of the zoomed plot area in pixels, kept between -(plotSize * Zoom - plotSize)
        /// and 0 so the zoomed area always covers the plot area.
        /// </summary>
        public Point PanOffset
        {
            get => _panOffset;
            set
            {
                _panOffset = ClampPan(value);
                Invalidate();
            }
        }

        // The plot area in chart coordinates: the whole control.
        public Rect PlotAreaClip => new Rect(_size);

        /// <summary>
        /// Converts a point in chart coordinates (MouseEventArgs.GetPosition(chart)) to data
        /// values: FirstValue horizontal, SecondValue vertical, both boxed doubles.
        /// </summary>
        public DataTuple ConvertPointToData(Point point)
        {
            GetRange(HorizontalAxis, out double xMinimum, out double xSpan);
            GetRange(VerticalAxis, out double yMinimum, out double ySpan);
            double x = xMinimum + ((point.X - PanOffset.X) / ZoomedLength(_size.Width, Zoom.Width) * xSpan);
            double y = yMinimum + ((1 - ((point.Y - PanOffset.Y) / ZoomedLength(_size.Height, Zoom.Height))) * ySpan);
            return new DataTuple(x, y);
        }

        internal Point DataToScreen(double x, double y, bool includePan)
        {
            GetRange(HorizontalAxis, out double xMinimum, out double xSpan);
            GetRange(VerticalAxis, out double yMinimum, out double ySpan);
            Point point = new Point(
                (x - xMinimum) / xSpan * ZoomedLength(_size.Width, Zoom.Width),
                (1 - ((y - yMinimum) / ySpan)) * ZoomedLength(_size.Height, Zoom.Height));
            return includePan ? point + (Vector)PanOffset : point;
        }

        // Reads a number from an item or annotation value (a number, or a string such as "0" from
        // XAML); null and anything else give false.
        internal static bool TryGetDouble(object value, out double result)
        {
            result = double.NaN;
            bool isNumber = value is IConvertible && !(value is bool) && double.TryParse(
                value as string ?? Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
            result = value is double exact ? exact : result;
            return isNumber && !double.IsNaN(result);
        }

        // Redraws everything after a change of axes, zoom, pan or size.
        internal void Invalidate()
        {
            foreach (CartesianSeries series in Series)
            {
                series.UpdateLayoutSlots();
                series.InvalidateVisual();
            }
            foreach (CartesianAnnotation annotation in Annotations)
            {
                annotation.InvalidateVisual();
            }
            _canvas.InvalidateVisual();
        }

        internal void InvalidateArrangement() => _canvas.InvalidateArrange();

        internal Brush GetSeriesBrush(CartesianSeries series) => SeriesPalette[Math.Max(0, Series.IndexOf(series)) % SeriesPalette.Length];

        internal void ShowSelection(Rect selection)
        {
            _selectionRect = selection;
            _selection.Visibility = Visibility.Visible;
            InvalidateArrangement();
        }

        internal void HideSelection() => _selection.Visibility = Visibility.Collapsed;

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _canvas;

        protected override Size MeasureOverride(Size constraint)
        {
            _canvas.Measure(constraint);
            return new Size(
                double.IsInfinity(constraint.Width) ? 0 : constraint.Width,
                double.IsInfinity(constraint.Height) ? 0 : constraint.Height);
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            _size = arrangeBounds;
            Invalidate();
            _canvas.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        protected override AutomationPeer OnCreateAutomationPeer() =>
            AutomationManager.AutomationMode == AutomationMode.Disabled ? null : base.OnCreateAutomationPeer();

        private static double ClampZoom(double zoom) => double.IsNaN(zoom) || zoom < 1 ? 1 : Math.Min(zoom, MaximumZoom);

        private static double ZoomedLength(double length, double zoom) => Math.Max(length * zoom, 1);

        private static void GetRange(CartesianAxis axis, out double minimum, out double span)
        {
            bool valid = axis is NumericalAxis numerical && numerical.Maximum > numerical.Minimum;
            minimum = valid ? ((NumericalAxis)axis).Minimum : 0;
            span = valid ? ((NumericalAxis)axis).Maximum - minimum : 1;
        }

        private Point ClampPan(Point pan)
        {
            double x = Math.Min(0, Math.Max(pan.X, _size.Width - (_size.Width * Zoom.Width)));
            double y = Math.Min(0, Math.Max(pan.Y, _size.Height - (_size.Height * Zoom.Height)));
            return new Point(double.IsNaN(x) ? 0 : x, double.IsNaN(y) ? 0 : y);
        }

        protected override System.Collections.IEnumerator LogicalChildren =>
            new ChartElement[] { _horizontalAxis, _verticalAxis, _grid }.Where(element => element != null).GetEnumerator();

        private void SetOwned<T>(ref T field, T value) where T : ChartElement
        {
            if (field != null)
            {
                RemoveLogicalChild(field);
            }
            field = value;
            if (value != null)
            {
                value.Chart = this;
                AddLogicalChild(value);
            }
            Invalidate();
        }

        private void RebuildLayers()
        {
            _canvas.Children.Clear();
            foreach (CartesianSeries series in Series)
            {
                series.Chart = this;
                _canvas.Children.Add(series);
            }
            foreach (CartesianAnnotation annotation in Annotations)
            {
                annotation.Chart = this;
                _canvas.Children.Add(annotation);
            }
            _canvas.Children.Add(_selection);
            Invalidate();
        }

        private Rect GetLayerRect(UIElement layer, Size size) =>
            layer is CartesianAnnotation annotation ? annotation.GetArrangeRect(size) : layer == _selection ? _selectionRect : new Rect(size);

        // Per axis: major grid lines (or ticks along the left/bottom edge) and labels, each only
        // while the grid or the axis is Visible.
        private void RenderGrid(DrawingContext drawingContext)
        {
            GridLineVisibility lines = Grid?.Visibility == Visibility.Visible ? Grid.MajorLinesVisibility : GridLineVisibility.None;
            bool horizontalAxis = HorizontalAxis?.Visibility == Visibility.Visible;
            bool verticalAxis = VerticalAxis?.Visibility == Visibility.Visible;
            RenderAxis(drawingContext, HorizontalAxis as NumericalAxis, true, lines == GridLineVisibility.X || lines == GridLineVisibility.XY, horizontalAxis);
            RenderAxis(drawingContext, VerticalAxis as NumericalAxis, false, lines == GridLineVisibility.Y || lines == GridLineVisibility.XY, verticalAxis);
            if (verticalAxis)
            {
                drawingContext.DrawLine(AxisPen, new Point(0, 0), new Point(0, _size.Height));
            }
            if (horizontalAxis)
            {
                drawingContext.DrawLine(AxisPen, new Point(0, _size.Height), new Point(_size.Width, _size.Height));
            }
        }

        private void RenderAxis(DrawingContext drawingContext, NumericalAxis axis, bool horizontal, bool drawGridLines, bool drawAxis)
        {
            double step = axis?.MajorStepOrDefault ?? 0;
            DataTuple topLeft = ConvertPointToData(new Point(0, 0));
            DataTuple bottomRight = ConvertPointToData(new Point(_size.Width, _size.Height));
            double from = (double)(horizontal ? topLeft.FirstValue : bottomRight.SecondValue);
            double to = (double)(horizontal ? bottomRight.FirstValue : topLeft.SecondValue);
            if (!(step > 0) || (to - from) / step > MaximumLinesPerAxis || Math.Abs(from / step) > 1e15)
            {
                return;
            }
            for (long tick = (long)Math.Floor(from / step); tick * step <= to; tick++)
            {
                double value = tick * step;
                double position = ToScreen(value, horizontal);
                double length = drawGridLines ? double.MaxValue : TickLength * 2;
                if (drawGridLines || drawAxis)
                {
                    DrawAxisLine(drawingContext, drawGridLines ? GridPen : AxisPen, position, horizontal, length);
                }
                if (drawAxis && (long)Math.Round((value - axis.Minimum) / step) % axis.LabelInterval == 0)
                {
                    var text = new FormattedText(
                        Math.Round(value, 6).ToString("G6", CultureInfo.CurrentCulture),
                        CultureInfo.CurrentCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(FontFamily, FontStyle, FontWeight, FontStretch),
                        FontSize,
                        Foreground ?? Brushes.Gray,
                        VisualTreeHelper.GetDpi(this).PixelsPerDip);
                    drawingContext.DrawText(text, horizontal
                        ? new Point(position - (text.Width / 2), _size.Height - (TickLength * 2) - text.Height)
                        : new Point((TickLength * 2) + 2, position - (text.Height / 2)));
                }
            }
        }

        private double ToScreen(double value, bool horizontal) => horizontal ? DataToScreen(value, 0, true).X : DataToScreen(0, value, true).Y;

        // A line of the given length up from the bottom edge (horizontal) or right from the left edge.
        private void DrawAxisLine(DrawingContext drawingContext, Pen pen, double position, bool horizontal, double length)
        {
            drawingContext.DrawLine(
                pen,
                horizontal ? new Point(position, _size.Height) : new Point(0, position),
                horizontal ? new Point(position, Math.Max(0, _size.Height - length)) : new Point(Math.Min(_size.Width, length), position));
        }

        /// <summary>
        /// Draws the grid under its children, arranges the series and line annotations over the
        /// whole chart and each custom annotation at its point.
        /// </summary>
        private sealed class ChartCanvas : Canvas
        {
            private readonly RadCartesianChart _chart;

            public ChartCanvas(RadCartesianChart chart) => _chart = chart;

            protected override Size ArrangeOverride(Size arrangeSize)
            {
                foreach (UIElement child in InternalChildren)
                {
                    child.Arrange(_chart.GetLayerRect(child, arrangeSize));
                }
                return arrangeSize;
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                base.OnRender(drawingContext);
                _chart.RenderGrid(drawingContext);
            }
        }
    }
}
