using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using WUtils;
using Image = System.Windows.Controls.Image;
using Line = System.Windows.Shapes.Line;
using Path = System.Windows.Shapes.Path;

namespace Quavovik.ZoomControl
{
    /// <summary>
    /// Grid lines, labels and zone paths are added to Children as elements. The two DrawingVisuals
    /// are only cleared by opening and closing an empty drawing context, so they end up with no
    /// content.
    /// </summary>
    public class QuavovikCanvas : Canvas
    {
        /// <summary>
        /// Half-extent of the grid in millimetres, so the grid runs from -26000 to +26000 around
        /// the centre. The horizontal extent is also scaled by the aspect ratio.
        /// </summary>
        private const double GRID_SIZE_MM = 26000;
        /// <summary>
        /// Half-extent of the grid in inches, so the grid runs from -1080 to +1080 around the
        /// centre. The horizontal extent is also scaled by the aspect ratio.
        /// </summary>
        private const double GRID_SIZE_INCH = 1080;
        private DrawingVisual _gridVisual;
        private DrawingVisual _labelVisual;
        private double _currentZoom = 1.0;
        private MeasurmentUnit _currentUnit = MeasurmentUnit.Metric; // Default to Metric
        /// <summary>
        /// Starts true so that the first ZoomCompleted after load runs a full render.
        /// </summary>
        private bool _needsRedraw = true;
        private Point _centerPoint;
        private Point _calculatedCenterPoint;
        private double _canvasWidth;
        private double _canvasHeight;
        public event System.EventHandler<System.Windows.Point> CenterCalculated;
        public event System.EventHandler CanvasInitialized;
        private DispatcherTimer _updateTimer;
        private ZoomControl _parentZoomControl;
        private bool _isInitialized = false;
        private bool _gridVisible = true;
        private bool _axisVisible = true;
        /// <summary>
        /// Angles use 0 as straight up (towards smaller Y) and increase clockwise. -137.6 and 137.6
        /// match the fixed edges of the no-zone triangle.
        /// </summary>
        private double _boundaryAngle1=-137.6;

        public double BoundingAngle1
        {
            get { return _boundaryAngle1; }
            set
            {
                if (_boundaryAngle1 != value)
                {
                    _boundaryAngle1 = value;
                    // Only the boundary polygon is rebuilt here, not the whole grid. It is built
                    // around the last calculated centre.
                    AddBoundingZoneRegion();
                }
            }
        }

        /// <summary>
        /// This is the default right edge of the boundary sector. It mirrors BoundingAngle1.
        /// </summary>
        private double _boundaryAngle2 = 137.6;

        public double BoundingAngle2
        {
            get { return _boundaryAngle2 ; }
            set
            {
                if (_boundaryAngle2 != value)
                {
                    _boundaryAngle2 = value;
                    AddBoundingZoneRegion();
                }
            }
        }

        public MeasurmentUnit CurrentUnit
        {
            get { return _currentUnit; }
            set
            {
                if (_currentUnit != value)
                {
                    var oldUnit = _currentUnit;
                    _currentUnit = value;
                    // The old unit is passed along but not used. A change only rebuilds the canvas
                    // once it is initialized.
                    OnUnitChanged(oldUnit, value);
                }
            }
        }

        public Point CenterPoint
        {
            get { return _centerPoint; }
            private set
            {
                if (_centerPoint != value)
                {
                    _centerPoint = value;
                    // This only sets the redraw flag. The grid is rebuilt on the parent's next
                    // ZoomCompleted.
                    RequestRedraw();
                }
            }
        }

        public Point CalculatedCenterPoint
        {
            get { return _calculatedCenterPoint; }
        }

        public double CurrentZoom
        {
            get { return _currentZoom; }
            set
            {
                // Changes of 0.001 or less are ignored, so tiny zoom jitter does not flag a
                // redraw.
                if (Math.Abs(_currentZoom - value) > 0.001)
                {
                    _currentZoom = value;
                    RequestRedraw();
                }
            }
        }

        public ZoomControl ParentZoomControl
        {
            get { return _parentZoomControl; }
            set { _parentZoomControl = value; }
        }

        // Initialization state
        public bool IsGridInitialized => _isInitialized;
        /// <summary>
        /// This is the same value as CalculatedCenterPoint and GetCanvasCenter. All three return
        /// the axis crossing found by CalculateGridCenter.
        /// </summary>
        public Point ActualCenter => _calculatedCenterPoint;

        public Grid DrawingGrid
        {
            get;
            set;          
        }
        

        public QuavovikCanvas()
        {
            _gridVisual = new DrawingVisual();
            _labelVisual = new DrawingVisual();

            AddVisualChild(_gridVisual);
            AddVisualChild(_labelVisual);

            AddLogicalChild(_gridVisual);
            AddLogicalChild(_labelVisual);

            this.Loaded += QuavovikCanvas_Loaded;
            this.SizeChanged += QuavovikCanvas_SizeChanged;
        }

       
        /// <summary>
        /// Redraws happen only when the parent reports that a zoom has finished, and only if
        /// something flagged a redraw in the meantime. This keeps rebuilds from running on every
        /// intermediate zoom step.
        /// </summary>
        private void _parentZoomControl_ZoomCompleted(object sender, System.EventArgs e)
        {
            if (this._needsRedraw)
            {
                this.RenderCompleteGrid();
                this._needsRedraw = false;
            }

        }

        /// <summary>
        /// The two DrawingVisuals take indices 0 and 1. Panel children are shifted up by two, so
        /// the visuals sit beneath every child element.
        /// </summary>
        protected override int VisualChildrenCount => base.VisualChildrenCount + 2;

        protected override Visual GetVisualChild(int index)
        {
            if (index == 0) return _gridVisual;
            if (index == 1) return _labelVisual;
            // Subtracting 2 maps the index back into the base Canvas children range.
            return base.GetVisualChild(index - 2);
        }

        /// <summary>
        /// This needs _parentZoomControl to be non-null when it runs. It comes either from the
        /// ParentZoomControl setter or from the visual-tree search in InitializeCanvas.
        /// </summary>
        private void QuavovikCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            // Initialize as soon as canvas is loaded
            InitializeCanvas();
            _parentZoomControl.ZoomCompleted -= _parentZoomControl_ZoomCompleted;
            _parentZoomControl.ZoomChanged -= ParentZoomControl_ZoomChanged;
            _parentZoomControl.ZoomCompleted += _parentZoomControl_ZoomCompleted;
            _parentZoomControl.ZoomChanged += ParentZoomControl_ZoomChanged;
        }

        private void ParentZoomControl_ZoomChanged(object sender, ZoomChangedEventArgs e)
        {
            // The sensor image is found by its Tag rather than kept in a field. If it is absent,
            // the zoom change is ignored.
            var originImage = this.Children
                .OfType<System.Windows.Controls.Image>()
                .FirstOrDefault(img => (string)img.Tag == "OriginImage");

            if (originImage == null)
            {
                return;
            }

            // Calculate inverse scale factor based on zoom level
            // This ensures the image stays at a fixed size on screen
            double inverScaleFactor = 1.0 / _parentZoomControl.Zoom * 0.5;
            // Scaling about the image centre keeps it centred on the origin while its size
            // changes.
            originImage.RenderTransformOrigin = new Point(0.5, 0.5);
            originImage.RenderTransform = new ScaleTransform(inverScaleFactor, inverScaleFactor);
        }




        private void QuavovikCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            _canvasWidth = e.NewSize.Width;
            _canvasHeight = e.NewSize.Height;

            // Before initialization, only the size is stored. InitializeCanvas then uses
            // ActualWidth and ActualHeight directly.
            if (_isInitialized) // Only redraw if already initialized
            {
                // The backing field is set directly, bypassing the CenterPoint setter, and the
                // redraw is requested explicitly.
                _centerPoint = new Point(_canvasWidth / 2, _canvasHeight / 2);
                RequestRedraw();
            }
        }

        private void OnUnitChanged(MeasurmentUnit oldUnit, MeasurmentUnit newUnit)
        {
            if (_isInitialized)
            {
                ForceCompleteRefresh();
            }
        }

        public void InitializeCanvas()
        {
            // Running this a second time has no effect.
            if (_isInitialized) return;

            // If layout has not yet given the canvas a size, 80000 is used as the fallback width
            // and height. That makes the centre 40000, 40000.
            _canvasWidth = this.ActualWidth > 0 ? this.ActualWidth : 80000;
            _canvasHeight = this.ActualHeight > 0 ? this.ActualHeight : 80000;
            _centerPoint = new Point(_canvasWidth / 2, _canvasHeight / 2);

            // This must run before RenderCompleteGrid, because the label pass divides by
            // _parentZoomControl.Zoom.
            FindParentZoomControl();
            RenderCompleteGrid();
            _isInitialized = true;
            
            // Notify that canvas is now initialized
            CanvasInitialized?.Invoke(this, System.EventArgs.Empty);
        }

        // Clear drawings when user toggles radar
        public void ClearDrawings()
        {

            // User shapes are recognised only by Tag. Paths tagged "CombinedShape", or whose Tag
            // starts with "field_", are removed. Paths with no Tag are always kept.
            var userElementsToRemove = Children.OfType<Path>()
                .Where(p => p.Tag != null && (p.Tag.ToString() == "CombinedShape" || p.Tag?.ToString().StartsWith("field_") == true)) 
                .ToList();

            // The matches are collected with ToList first, so that removing them does not change
            // the collection being enumerated.
            foreach (var element in userElementsToRemove)
            {
                Children.Remove(element);
            }

            var userElementsToRemoveLine = Children.OfType<Line>()
                .Where(p => p.Tag != null && p.Tag.ToString() == "ControlLine")
                .ToList();

            foreach (var element in userElementsToRemoveLine)
            {
                Children.Remove(element);
            }

            // Clear thumbs
            var thumbsToRemove = new List<UIElement>();
            // Every Thumb child is removed, whatever its Tag.
            foreach (UIElement child in Children)
            {
                if (child is System.Windows.Controls.Primitives.Thumb)
                {
                    thumbsToRemove.Add(child);
                }
            }
            foreach (var thumb in thumbsToRemove)
            {
                Children.Remove(thumb);
            }
        }

        // Method to set measurement unit
        public void SetMeasurementUnit(MeasurmentUnit unit)
        {
            CurrentUnit = unit;
        }

        public void SetZoomLevel(double zoom)
        {
            CurrentZoom = zoom;
        }

        public void RefreshGrid()
        {
            if (_isInitialized)
            {
                RequestRedraw();
            }
        }

        public void ForceCompleteRefresh()
        {
            if (_isInitialized)
            {
                ClearAllVisuals();
                RenderCompleteGrid();
            }
        }

        public Point GetCanvasCenter()
        {
            return _calculatedCenterPoint; // Return calculated center
        }

        public double ConvertToMillimeter(double pixels)
        {
            // One WPF unit is 1/96 inch, so 96 units come to 25.4 mm.
            return pixels * MM_PER_WPF_UNIT;
        }

        // Convert from millimeters to pixels (real-world scale)
        public double ConvertToPixels(double millimeters)
        {
            // For example, 100 mm gives about 377.95 units, which is one small metric grid cell.
            return millimeters * WPF_UNITS_PER_MM;
        }

        public double ConvertToInch(double pixels)
        {
            // For example, 96 units give 1 inch.
            double inches = pixels * INCH_PER_WPF_UNIT;

            return inches;
        }

        public double ConvertInchesToPixels(double inches)
        {
            double pixels = inches * WPF_UNITS_PER_INCH;
            return pixels;
        }

        public void ClearUserElements()
        {
            // Everything is removed except Paths tagged "noZoneTriangle" or "originEllipse". That
            // includes grid lines, labels, the boundary zone and the sensor image.
            var userElements = Children.OfType<UIElement>()
                .Where(child =>
                    !(child is Path path && (path.Tag?.ToString() == "noZoneTriangle" || path.Tag?.ToString() == "originEllipse")))
                .ToList();

            foreach (var element in userElements)
            {
                Children.Remove(element);
            }
        }




        private void FindParentZoomControl()
        {
            // The search starts at this canvas and walks up the visual tree. It stops at the first
            // ZoomControl ancestor. If there is none, the field keeps whatever was set before.
            DependencyObject parent = this;
            while (parent != null)
            {
                parent = VisualTreeHelper.GetParent(parent);
                if (parent is ZoomControl zoomControl)
                {
                    _parentZoomControl = zoomControl;
                    break;
                }
            }
        }

        private void RequestRedraw()
        {
            // This only sets a flag. The rebuild happens in the ZoomCompleted handler.
            _needsRedraw = true;          
        }

        private void ClearAllVisuals()
        {
            // Opening and disposing a drawing context without drawing replaces the visual's
            // content with nothing.
            using (var dc = _gridVisual.RenderOpen()) { }
            using (var dc = _labelVisual.RenderOpen()) { }
            ClearGridElements();
        }

        private void RenderCompleteGrid()
        {
            // This guards against a zero or negative stored size. Nothing is rebuilt until a real
            // size exists.
            if (_canvasWidth <= 0 || _canvasHeight <= 0) return;

            ClearAllVisuals();
            // The centre must be computed before the zones and the ZoomControl centre are set,
            // because they all use _calculatedCenterPoint.
            CalculateGridCenter();
            RenderGridLines();
            RenderGridLabels();
            // The zones and icon are drawn after the grid lines and labels. All of them rely on
            // explicit ZIndex values rather than insertion order.
            AddNoZoneRegion();
            AddBoundingZoneRegion();
            // AddOriginSensor returns early if the icon already exists. So the icon keeps its
            // first position across rebuilds.
            AddOriginSensor();
            UpdateZoomControlCenter();

            // Notify center updated
            CenterCalculated?.Invoke(this, _calculatedCenterPoint);
        }

        private void CalculateGridCenter()
        {
            // Calculate grid center by tracing through actual rendering logic
            var config = GetGridConfiguration();
            double gridSize = _currentUnit == MeasurmentUnit.Metric ? GRID_SIZE_MM : GRID_SIZE_INCH;
            double gridSizePixels = _currentUnit == MeasurmentUnit.Metric
                ? gridSize * WPF_UNITS_PER_MM
                : gridSize * WPF_UNITS_PER_INCH;

            // This is the 1-based index of the line at offset 0. Metric: 26000 mm is about 98267.7
            // units, and dividing by 377.95 gives 260, so the count is 520 / 2 + 1 = 261.
            // Imperial: 1080 * 96 = 103680, divided by 384 gives 270, so the count is 271. The
            // division by 2 is integer division.
            int gridCount = (int)Math.Round((2.0 * gridSizePixels / config.SmallSpacing)) / 2 + 1;

            // Trace through X-axis loop to find where axis line is rendered
            Point calculatedCenterPoint = new Point();

            int xCount = 0;
            // This replays the same accumulating loop as RenderGridLines. The centre therefore
            // matches where the axis line was actually placed, including any floating-point drift
            // from repeated addition.
            for (var x = -gridSizePixels; x <= gridSizePixels; x += config.SmallSpacing)
            {
                xCount += 1;
                if (xCount == gridCount)
                {
                    // This is where X-axis line is actually rendered
                    calculatedCenterPoint.X = x + _centerPoint.X;
                    break;
                }
            }

            // Trace through Y-axis loop to find where axis line is rendered
            int yCount = 0;
            // The vertical extent here is the unscaled grid size, as in the Y loop of
            // RenderGridLines. No aspect ratio is applied.
            for (var y = -gridSizePixels; y <= gridSizePixels; y += config.SmallSpacing)
            {
                yCount += 1;
                if (yCount == gridCount)
                {
                    // This is where Y-axis line is actually rendered
                    calculatedCenterPoint.Y = y + _centerPoint.Y;
                    break;
                }
            }

            // If the loops never reach gridCount, the centre coordinate for that axis stays at 0.
            _calculatedCenterPoint = calculatedCenterPoint;
        }

        // Clear grid elements (not drawings)
        private void ClearGridElements()
        {
            // Use ToList() to avoid "Collection was modified" exception
            var elementsToRemove = Children.OfType<UIElement>()
                .Where(child =>
                    (child is Line line && !(line.Tag?.ToString() == "rulerLine" || line.Tag?.ToString() == "rulerStart" || line.Tag?.ToString() == "ControlLine")
                    || (child is TextBlock && (child as TextBlock)?.Tag?.ToString() == "GridLabel")
                    || (child is Path path && (path.Tag?.ToString() == "noZoneTriangle" || path.Tag?.ToString() == "originEllipse"))))
                .ToList();

            foreach (var element in elementsToRemove)
            {
                Children.Remove(element);
            }            
        }

        // Add user drawing (away from grid area)
        public void AddUserDrawing(UIElement element, int zFactor)
        {
            // User drawings sit at ZIndex 5000 and above. That is below labels (10000), the sensor
            // icon (9999) and the boundary zone (10001), unless zFactor pushes them higher.
            Children.Add(element);

            // Force Z-Index to ensure it stays on top (Z-Index: 5000+)
            System.Windows.Controls.Panel.SetZIndex(element, 5000 + zFactor);
        }

        // Method to add element with radar Z-Index
        public void AddRadarDrawing(UIElement element, int zIndex = 100)
        {
            Children.Add(element);
            System.Windows.Controls.Panel.SetZIndex(element, zIndex);
        }

        // Method to keep all drawing elements on top
        public void EnsureDrawingsOnTop()
        {
            // Every child except the two marked Paths is set to ZIndex 1000. That includes grid
            // lines, labels and the sensor icon, which lowers the icon and labels from their usual
            // 9999 and 10000.
            foreach (UIElement child in Children)
            {
                if (child is Path path)
                {
                    // Skip if it's Origin Ellipse or No Zone Triangle
                    if (path.Tag?.ToString() == "noZoneTriangle" ||
                        path.Tag?.ToString() == "originEllipse")
                        continue;
                }

                // Move other elements to forefront
                System.Windows.Controls.Panel.SetZIndex(child, 1000);
            }
        }

        // Method to get Safety Zone triangle
        public Path GetNoZoneTriangle()
        {
            return Children.OfType<Path>()
                .FirstOrDefault(p => p.Tag?.ToString() == "noZoneTriangle");
        }

        // Get current font size
        public double GetCurrentFontSize()
        {
            return CalculateFontSize();
        }

        public void TestFontScaling()
        {
            var testZooms = new[] { 0.01, 0.05, 0.1, 0.2, 0.3, 0.5, 0.8, 1.0, 1.5, 2.0 };
            var originalZoom = _currentZoom;

            foreach (var zoom in testZooms)
            {
                // This overwrites the zoom field directly so that the setter does not flag a
                // redraw. It is restored afterwards.
                _currentZoom = zoom;
                var fontSize = CalculateFontSize();
            }

            _currentZoom = originalZoom; // Restore original zoom
        }

        public void ToggleHideGrid(bool isVisible)
        {
            // The flag is kept so that lines created in later rebuilds start with the same
            // visibility.
            _gridVisible = isVisible;

            var textBlockToRemove = Children.OfType<FrameworkElement>()
                                   .Where(child => child.Tag?.ToString() == "GridLine")
                                   .ToList();

            // Existing lines are hidden through Visibility rather than removed, so showing them
            // again needs no rebuild.
            foreach (var textBlock in textBlockToRemove)
            {
                textBlock.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public void ToggleHideAxis(bool isVisible)
        {
            _axisVisible = isVisible;

            // Hiding the axis also hides every distance label, because both share this toggle.
            var textBlockToRemove = Children.OfType<FrameworkElement>()
                                    .Where(child => child.Tag?.ToString() == "AxisLine" || child.Tag?.ToString() == "GridLabel")
                                    .ToList();

            foreach (var textBlock in textBlockToRemove)
            {
                textBlock.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
            }

        }

        private void RenderGridLines()
        {
            using (var dc = _gridVisual.RenderOpen())
            {
                var config = GetGridConfiguration();
                var thinPen = CreateScaledPen(GetGridBrush(), 1.0);
                var thickPen = CreateScaledPen(GetGridBrush(), 2.0);
                var axisPen = CreateScaledPen(GetAxisBrush(), 2.0);

                // This ratio widens only the horizontal extent, so the grid can fill a non-square
                // canvas. It divides by ActualHeight, which must be non-zero.
                double aspectRatio = (this.ActualWidth / this.ActualHeight);

                // Calculate grid size in pixels (WPF units)
                // Horizontal grid size is scaled by the aspect ratio
                double gridSize = _currentUnit == MeasurmentUnit.Metric ? GRID_SIZE_MM * aspectRatio : GRID_SIZE_INCH * aspectRatio;
                // Metric example at 1.5 : 1 gives 39000 mm, unchanged. At 4 : 3 it gives 34666.7
                // mm, which rounds up to 35000. Imperial at 1.5 : 1 gives 1620 inches, which
                // rounds up to 2000.
                gridSize = GetRoundedValue(gridSize, _currentUnit);

                double gridSizePixels = _currentUnit == MeasurmentUnit.Metric
                    ? gridSize * WPF_UNITS_PER_MM
                    : gridSize * WPF_UNITS_PER_INCH;

                double basicGridSize = _currentUnit == MeasurmentUnit.Metric ? GRID_SIZE_MM : GRID_SIZE_INCH;
                double gridSizePixelsForY = _currentUnit == MeasurmentUnit.Metric
                    ? basicGridSize * WPF_UNITS_PER_MM
                    : basicGridSize * WPF_UNITS_PER_INCH;

                // Calculate grid line count (maintain current logic)
                int gridCount = (int)Math.Round(2.0 * gridSizePixels / config.SmallSpacing) / 2 + 1;
                // This is the number of small cells per major cell: 10 for metric (1000 / 100 mm)
                // and 3 for imperial (12 / 4 inches).
                int increaseRatio = (int)Math.Round(config.LargeSpacing / config.SmallSpacing);

                int xCount = 0;
                for (var x = -gridSizePixels; x <= gridSizePixels; x += config.SmallSpacing)
                {
                    xCount += 1;
                    // The axis is chosen by loop count rather than by x == 0, so floating-point
                    // drift cannot skip it.
                    bool isGridLine = xCount == gridCount;
                    // Counting from the axis in both directions makes every increaseRatio-th line
                    // a major line. A negative remainder of zero still matches.
                    bool isMajor = !isGridLine && (xCount - gridCount) % increaseRatio == 0;
                    var pen = isGridLine ? axisPen : isMajor ? thickPen : thinPen;

                    double drawX = x + _centerPoint.X;



                    Line line = null;
                    if (isGridLine)
                    {
                        line = new Line
                        {
                            X1 = drawX,
                            Y1 = 0,
                            X2 = drawX,
                            Y2 = _canvasHeight,
                            Tag = "AxisLine",
                            StrokeThickness = pen.Thickness * 2,
                        };

                        // New lines take the current toggle state, so a rebuild does not undo
                        // ToggleHideAxis or ToggleHideGrid.
                        line.Visibility = this._axisVisible ? Visibility.Visible : Visibility.Collapsed;
                        line.Fill = GetAxisBrush();

                        // A resource reference lets the stroke follow theme changes to "AxisColor"
                        // without a rebuild.
                        line.SetResourceReference(Line.StrokeProperty, "AxisColor");

                    }
                    else
                    {
                        line = new Line
                        {
                            X1 = drawX,
                            Y1 = 0,
                            X2 = drawX,
                            Y2 = _canvasHeight,
                            Tag = "GridLine",
                            StrokeThickness = pen.Thickness,
                        };

                        line.Visibility = this._gridVisible ? Visibility.Visible : Visibility.Collapsed;
                        line.Fill = GetGridBrush();

                        line.SetResourceReference(Line.StrokeProperty, "GridColor");
                    }

                    this.Children.Add(line);
                }

                // Calculate grid parameters for Y-axis
                int gridCountY = (int)Math.Round(2.0 * gridSizePixelsForY / config.SmallSpacing) / 2 + 1;
                int increaseRatioY = (int)Math.Round(config.LargeSpacing / config.SmallSpacing);

                int yCount = 0;
                for (var y = -gridSizePixelsForY; y <= gridSizePixelsForY; y += config.SmallSpacing)
                {
                    yCount += 1;
                    bool isGridLine = yCount == gridCountY;
                    bool isMajor = !isGridLine && (yCount - gridCountY) % increaseRatioY == 0;
                    var pen = isGridLine ? axisPen : isMajor ? thickPen : thinPen;

                    double drawY = y + _centerPoint.Y;

                    Line line = null;
                    if (isGridLine)
                    {
                        line = new Line
                        {
                            X1 = 0,
                            Y1 = drawY,
                            X2 = _canvasWidth,
                            Y2 = drawY,
                            StrokeThickness = pen.Thickness * 2,
                            Tag = "AxisLine"
                        };
                        line.Visibility = this._axisVisible ? Visibility.Visible : Visibility.Collapsed;
                        line.Fill = GetAxisBrush();

                        line.SetResourceReference(Line.StrokeProperty, "AxisColor");
                    }
                    else
                    {
                        line = new Line
                        {
                            X1 = 0,
                            Y1 = drawY,
                            X2 = _canvasWidth,
                            Y2 = drawY,
                            StrokeThickness = pen.Thickness,
                            Tag = "GridLine"
                        };

                        line.Visibility = this._gridVisible ? Visibility.Visible : Visibility.Collapsed;
                        line.Fill = GetGridBrush();

                        line.SetResourceReference(Line.StrokeProperty, "GridColor");
                    }

                    this.Children.Add(line);
                }
            }
        }

        private void RenderGridLabels()
        {
            // This visual is cleared here. The labels themselves are added as TextBlock children.
            using (var dc = _labelVisual.RenderOpen())
            {
                double defaultFigure = 14;
                bool isPaired = false;
                var config = GetGridConfiguration();
                var typeface = new Typeface("Arial");
                double fontSize = CalculateFontSize();
                var textBrush = GetLabelBrush();
                double n_FontSize = -1;

                double aspectRatio = (this.ActualWidth / this.ActualHeight);

                if (this.CurrentUnit == MeasurmentUnit.Metric)
                {
                    // The label font grows as the zoom shrinks, so labels keep a similar size on
                    // screen. For example, zoom 0.1 gives 140 and zoom 0.01 gives 1400. This needs
                    // a non-zero Zoom.
                    n_FontSize = defaultFigure / _parentZoomControl.Zoom;
                }
                else
                {
                    n_FontSize = defaultFigure / _parentZoomControl.Zoom;

                    //Refine font size
                    if (n_FontSize > 1000)
                    {
                        isPaired = true;
                    }
                    else
                    {
                        isPaired = false;
                    }


                    // Imperial label size is capped at 1200. Metric label size has no cap.
                    if (n_FontSize > 1200)
                    {
                        n_FontSize = 1200;
                    }

                }

                // Labels are positioned from the canvas midpoint, not from _calculatedCenterPoint.
                var origin = new Point(this.ActualWidth / 2, this.ActualHeight / 2);
                TextBlock zeroPosition = new TextBlock
                {
                    Text = "0",
                    FontSize = n_FontSize,
                    Foreground = Brushes.Black,
                    FontWeight = FontWeights.Bold,
                    Tag = "GridLabel",
                    TextAlignment = TextAlignment.Center
                };

                Canvas.SetLeft(zeroPosition, origin.X - 5);
                Canvas.SetTop(zeroPosition, origin.Y + 10);
                this.Children.Add(zeroPosition);

                // Calculate grid size in pixels (same as grid lines)
                double gridSize = _currentUnit == MeasurmentUnit.Metric ? GRID_SIZE_MM * aspectRatio : GRID_SIZE_INCH * aspectRatio;
                gridSize = GetRoundedValue(gridSize, _currentUnit);

                double gridSizePixels = _currentUnit == MeasurmentUnit.Metric
                    ? gridSize * WPF_UNITS_PER_MM
                    : gridSize * WPF_UNITS_PER_INCH;

                double basicGridSize = _currentUnit == MeasurmentUnit.Metric ? GRID_SIZE_MM : GRID_SIZE_INCH;
                double gridSizePixelsForY = _currentUnit == MeasurmentUnit.Metric
                    ? basicGridSize * WPF_UNITS_PER_MM
                    : basicGridSize * WPF_UNITS_PER_INCH;

                // Calculate spacing based on zoom level
                double labelSpacing = config.SmallSpacing;
                // Below zoom 0.3 only major labels are placed, and below 0.6 every second small
                // label. This limits overlap when zoomed out.
                if (_currentZoom < 0.3)
                {
                    labelSpacing = config.LargeSpacing; // Show only major labels when zoomed out
                }
                else if (_currentZoom < 0.6)
                {
                    labelSpacing = config.SmallSpacing * 2; // Show every 2nd label at medium zoom
                }

                double referenceX = -1;

                if (this.CurrentUnit == MeasurmentUnit.Metric)
                {
                    referenceX = GRID_SIZE_MM;
                }
                else
                {
                    referenceX = GRID_SIZE_INCH;
                }

                // Metric: 377.95 / 100 / 200 truncates to 0. Imperial: 384 / 4 / 8 = 12.
                int gridCount = (int)(config.SmallSpacing / config.SmallSpacingValue / (2 * config.SmallSpacingValue));
                // For imperial at 1.5 : 1 this gives -1620 + 144 = -1476. Only a label whose
                // signed value equals it exactly gets the name.
                var negativeHor = (-referenceX * aspectRatio) + gridCount * 12;
                var positiveHor = (referenceX * aspectRatio) - gridCount * 12;

                // This uses integer division, so 12 / 12 * 4 * 12 = 48 for imperial, giving -1032.
                // For metric the count is 0, so the result is -26000.
                double positiveVer = -referenceX + gridCount / 12 * 4 * 12;
                double negativeVer = referenceX - gridCount / 12 * 4 * 12;

                bool isPairedX = true;

                // X-axis labels - use SAME coordinate system as RenderGridLines()
                for (double x = -gridSizePixels; x <= gridSizePixels + (2 * labelSpacing); x += labelSpacing)
                {
                    // Offset 0 is skipped because the bold "0" label added above already marks the
                    // centre.
                    if (Math.Abs(x) < 0.1) continue; // Skip center label
                    // This snaps the offset to whole small cells before converting it to a real
                    // value. Metric: about 3779.5 units is 10 cells, giving 1000, which is shown
                    // as "1m". Imperial: 384 units is 1 cell, giving 4, which is shown as 4".
                    var labelValueInt = (int)((int)Math.Round(x / config.SmallSpacing) * config.SmallSpacingValue);
                    // Both sides of the axis show positive distances.
                    var labelValue = FormatXLabel(Math.Abs(labelValueInt));

                    if (isPaired)
                    {
                        // Pairing alternates, starting with the first label shown and the second
                        // blanked. The flag is reset before the Y loop.
                        if (!isPairedX)
                        {
                            labelValue = "";
                        }
                        isPairedX = !isPairedX;
                    }

                    var labelText = new TextBlock
                    {
                        Text = labelValue.ToString(),
                        FontSize = n_FontSize,
                        Tag = "GridLabel",
                        TextAlignment = TextAlignment.Center,
                        RenderTransform = new RotateTransform { Angle = 45 }
                    };

                    // Bind Foreground to XAML resource
                    labelText.SetResourceReference(TextBlock.ForegroundProperty, "AxisTextColor");

                    // The comparison uses the signed value, not the absolute value used for the
                    // text.
                    if (labelValueInt == negativeHor)
                    {
                        labelText.Name = "NEGATIVE_HOR";
                    }
                    else if (labelValueInt == positiveHor)
                    {
                        labelText.Name = "POSITIVE_HOR";
                    }

                    // Match the "First Label Position" logic
                    Canvas.SetLeft(labelText, x + origin.X - 15);
                    Canvas.SetTop(labelText, origin.Y + 10);

                    System.Windows.Controls.Panel.SetZIndex(labelText, 10000);
                    this.Children.Add(labelText);
                }

                // Y-axis labels - use SAME coordinate system as RenderGridLines()
                isPairedX = true;

                for (double y = -gridSizePixelsForY; y <= gridSizePixelsForY + labelSpacing; y += labelSpacing)
                {
                    if (Math.Abs(y) < 0.1) continue; // Skip center label
                    var labelValueInt = (int)((int)Math.Round(y / config.SmallSpacing) * config.SmallSpacingValue);
                    var labelValue = FormatYLabel(Math.Abs(labelValueInt));

                    if (isPaired)
                    {
                        if (!isPairedX)
                        {
                            labelValue = "";
                        }
                        isPairedX = !isPairedX;
                    }

                    var labelText = new TextBlock
                    {
                        Text = labelValue.ToString(),
                        FontSize = n_FontSize,
                        Foreground = System.Windows.Media.Brushes.DarkGray,
                        Tag = "GridLabel",
                        TextAlignment = TextAlignment.Right
                    };

                    if (labelValueInt == positiveVer)
                    {
                        labelText.Name = "POSITIVE_VER";
                    }
                    else if (labelValueInt == negativeVer)
                    {
                        labelText.Name = "NEGATIVE_VER";
                    }

                    // Match the "First Label Position" logic
                    Canvas.SetLeft(labelText, origin.X + 250);
                    Canvas.SetTop(labelText, y + origin.Y - 10);

                    System.Windows.Controls.Panel.SetZIndex(labelText, 10000);
                    this.Children.Add(labelText);
                }
            }
        }



        // Convert real-world coordinates to WPF coordinates
        public Point ConvertRealPointToWpfScale(Point realWorldPoint)
        {
            // Use correct scale factor based on current unit (whether zoomed or not)
            double wpfScaleFactor = _currentUnit == MeasurmentUnit.Metric ? WPF_UNITS_PER_MM : WPF_UNITS_PER_INCH;

            // Canvas center point
            var origin = new Point(this.ActualWidth / 2, this.ActualHeight / 2);

            // Calculate offset in real-world coordinates first
            var deltaX_realWorld = realWorldPoint.X; // In the case of the X-axis, it is the same as deltaX_world 
            var deltaY_realWorld = realWorldPoint.Y; // In the case of the Y-axis, it is the same as deltaY_world

            // Calculate offset in WPF coordinates (regardless of zoom level)
            var deltaX_screen = deltaX_realWorld * wpfScaleFactor;
            var deltaY_screen = deltaY_realWorld * wpfScaleFactor;

            // Convert to screen coordinates
            var wpfX = origin.X + deltaX_screen;
            // Y is negated because screen Y grows downward. For example, metric (1000, 500) maps
            // to midpoint + (3779.5, -1889.8).
            var wpfY = origin.Y - deltaY_screen; // Y-axis needs to be flipped downward (upward is positive in real-world coordinates)

            return new Point(wpfX, wpfY);
        }

        // Convert real-world distance to WPF scale
        public double ConvertRealDistanceToWpfScale(double realWorldDistance)
        {
            // A distance uses the same factor as a point but no origin shift or Y flip.
            var wpfScaleFactor = _currentUnit == MeasurmentUnit.Metric ? WPF_UNITS_PER_MM : WPF_UNITS_PER_INCH;
            return realWorldDistance * wpfScaleFactor;
        }

        // No-zone triangle between -137.6 and 137.6 degrees from the origin
        private void AddNoZoneRegion()
        {
            // Remove existing triangle
            var existingTriangle = this.Children.OfType<Path>()
                .FirstOrDefault(p => p.Tag?.ToString() == "noZoneTriangle");
            if (existingTriangle != null)
            {
                this.Children.Remove(existingTriangle);
            }

            // Calculate Origin center
            var origin = _calculatedCenterPoint;

            // Set triangle dimensions
            double triangleHeight = 1000000;

            double angle = -137.6;
            double angleRight = 137.6;

            // A rotation of 0 about the origin leaves the points unchanged.
            RotateTransform rotate = new RotateTransform(0, origin.X, origin.Y);
            // Subtracting 90 makes 0 degrees point up. With Y pointing down, positive angles then
            // turn clockwise, so ±137.6 spans the sector behind the origin.
            var angle1Radians = (angle - 90) * Math.PI / 180;
            var radarDirection1 = new Vector(Math.Cos(angle1Radians), Math.Sin(angle1Radians));
            Point pointLeft = origin + (triangleHeight * radarDirection1);
            pointLeft = rotate.Transform(pointLeft);

            var angle2Radians = (angleRight - 90) * Math.PI / 180;
            var radarDirection2 = new Vector(Math.Cos(angle2Radians), Math.Sin(angle2Radians));
            Point pointRight = origin + (triangleHeight * radarDirection2);
            pointRight = rotate.Transform(pointRight);

            // Create triangle vertices array
            var trianglePoints = new PointCollection();

            // Vertex 1: Origin
            trianglePoints.Add(_calculatedCenterPoint);

            // Vertex 2: Left angle point
            trianglePoints.Add(pointLeft);

            // Vertex 3: Right angle point
            trianglePoints.Add(pointRight);

            // Additional vertex to complete triangle (close the path)
            trianglePoints.Add(_calculatedCenterPoint);

            // Create triangle path
            var triangleFigure = new PathFigure
            {
                StartPoint = trianglePoints[0],
                IsClosed = true,
                IsFilled = true
            };

            // Add remaining vertices
            triangleFigure.Segments.Add(new PolyLineSegment(trianglePoints.Skip(1), true));

            var triangleGeometry = new PathGeometry();
            triangleGeometry.Figures.Add(triangleFigure);

            var noZoneTriangle = new Path
            {
                Opacity = 0.8,
                Data = triangleGeometry,
                Tag = "noZoneTriangle"
            };

            noZoneTriangle.SetResourceReference(Path.FillProperty, "NoZoneColor");

            // Set Z-Index
            System.Windows.Controls.Panel.SetZIndex(noZoneTriangle, 10);
            this.Children.Add(noZoneTriangle);
        }

        private void AddBoundingZoneRegion()
        {
            // Remove existing zone
            var existingZone = this.Children.OfType<Path>()
                .FirstOrDefault(p => p.Tag?.ToString() == "boundaryZone");
            if (existingZone != null)
            {
                this.Children.Remove(existingZone);
            }

            // 1. Establishment of global variables
            // Origin Center Point
            var origin = _calculatedCenterPoint;

            // Sensor radiation range (triangle height) - same scale as red triangle
            double triangleHeight = 1000000;

            // Coordinate calculation function (keep same as red triangle)
            Point CalcPoint(double angle)
            {
                // Convert angle to radians, 0 is Y-axis up, clockwise positive
                var angleRadians = (angle - 90) * Math.PI / 180; // -90 because 0 degree is up
                return origin + triangleHeight * new Vector(Math.Cos(angleRadians), Math.Sin(angleRadians));
            }

            // 2. Calculate vertices
            double angle = -137.6;  // default bounding angle1
            double angleRight = 137.6; // default bounding angle2
            double boundingAngle1 = this.BoundingAngle1; // User-set bounding angle1
            double boundingAngle2 = this.BoundingAngle2; // User-set bounding angle2

            // Vertex C: User-set left angle point
            Point p1 = CalcPoint(boundingAngle1);

            // Vertex A: Default left angle point
            Point p2 = CalcPoint( angle);
            // Vertex D: Default right angle point
            Point p3 = CalcPoint(angleRight);
            // Vertex E: User-set right angle point
            Point p4 = CalcPoint(boundingAngle2);

            // 3. Create polygon
            // Order: B(origin) → C → A → D → E

            var polygonPoints = new PointCollection()
            {
                origin,    // B - Origin
                p1,        // C - Left user-set angle point
                p2,        // A - Left default angle point
                p3,     // D - Right default angle point
                p4, // E - Right user-set angle point
                origin     // F - Return to origin (close polygon)
            };

            // 4. Create Path figure
            var polygonFigure = new PathFigure
            {
                StartPoint = polygonPoints[0],
                IsClosed = true,
                IsFilled = true
            };

            // Add remaining vertices
            polygonFigure.Segments.Add(new PolyLineSegment(polygonPoints.Skip(1), true));

            var polygonGeometry = new PathGeometry();
            polygonGeometry.Figures.Add(polygonFigure);

            // 5. Create Path element
            var boundingZone = new Path
            {
                // Visual properties
                Opacity = 0.8,
                Data = polygonGeometry,

                // Metadata
                Tag = "boundaryZone",
            };

            // This reuses the no-zone colour, so the widened sector reads as the same restricted
            // area.
            boundingZone.SetResourceReference(Path.FillProperty, "NoZoneColor");
            // At 10001 it draws above the grid labels (10000) and the sensor icon (9999).
            System.Windows.Controls.Panel.SetZIndex(boundingZone, 10001);
            this.Children.Add(boundingZone);
        }

        private void AddOriginEllipse()
        {
            // Remove existing Origin Ellipse
            var existingOrgin = this.Children.OfType<Path>()
                .FirstOrDefault(p => p.Tag?.ToString() == "originEllipse");

            if (existingOrgin != null)
            {
                this.Children.Remove(existingOrgin);
            }

            // Create Ellipse Geometry
            var ellipseGeometry = new EllipseGeometry
            {
                Center = _calculatedCenterPoint,  // Use calculated Origin
                RadiusX = 20,  // 20 pixel radius
                RadiusY = 20
            };

            var ellipsePath = new Path
            {
                Fill = System.Windows.Media.Brushes.Black,  // Origin symbol color
                Data = ellipseGeometry,
                Opacity = 0.8,
                Tag = "originEllipse"
            };

            // Set Z-Index
            System.Windows.Controls.Panel.SetZIndex(ellipsePath, 10);
            this.Children.Add(ellipsePath);
        }

        private void AddOriginSensor()
        {
            // 1. Check duplicate addition
            var existingImage = this.Children.OfType<System.Windows.Controls.Image>()
                .FirstOrDefault(img => (string)img.Tag == "OriginImage");

            // The icon is added only once. Later rebuilds do not move it, even if CenterPoint has
            // changed.
            if (existingImage != null)
            {
                return;
            }

            // 2. Set BitmapImage
            var imageSource = new BitmapImage(
                new Uri("pack://application:,,,/Images/OriginGraphLogo.png",
                        UriKind.RelativeOrAbsolute));

            // Create Image control
            var originImage = new System.Windows.Controls.Image
            {
                Source = imageSource,
                Width = imageSource.PixelWidth,
                Height = imageSource.PixelHeight,
                Tag = "OriginImage"
            };

            // Set position: center the image
            Canvas.SetLeft(originImage, CenterPoint.X - originImage.Width / 2);
            Canvas.SetTop(originImage, CenterPoint.Y - originImage.Height / 2);

            // Set top Z-Index
            System.Windows.Controls.Panel.SetZIndex(originImage, 9999);
            this.Children.Add(originImage);
        }

        private void UpdateZoomControlCenter()
        {
            // Set dynamic center point in ZoomControl
            _parentZoomControl?.SetCustomCenter(_calculatedCenterPoint);
        }

        private GridConfiguration GetGridConfiguration()
        {
            // Both metric and imperial modes use the same real-world calculations
            // The scale factor always converts to actual millimeters/inches
            if (_currentUnit == MeasurmentUnit.Metric)
            {
                return new GridConfiguration
                {
                    SmallSpacing = 100 * WPF_UNITS_PER_MM,
                    LargeSpacing = 1000 * WPF_UNITS_PER_MM,
                    SmallSpacingValue = SMALL_GRID_SPACING_MM,
                    LargeSpacingValue = LARGE_GRID_SPACING_MM
                };
            }
            else // Imperial
            {
                return new GridConfiguration
                {
                    SmallSpacing = 4 * WPF_UNITS_PER_INCH,
                    LargeSpacing = 12 * WPF_UNITS_PER_INCH,
                    SmallSpacingValue = 4,
                    LargeSpacingValue = 12,
                };
            }
        }

        private Pen CreateScaledPen(Brush brush, double thickness)
        {
            // Scale line thickness inversely with zoom, but keep minimum visibility
            // This makes lines appear consistent in physical size regardless of zoom
            double scaledThickness = thickness / Math.Max(_currentZoom, 0.1);

            // Ensure minimum visibility
            double minThickness = 5.0;  // Minimum thickness
            scaledThickness = Math.Max(scaledThickness, minThickness);

            Pen scaledPen = new Pen(brush, scaledThickness);
            // Freezing the pen makes it read-only.
            scaledPen.Freeze();
            return scaledPen;
        }

        private double CalculateFontSize()
        {
            const double baseSize = 12;
            const double minSize = 8;
            const double maxSize = 2000;
            const double minZoomClamp = 0.01;


            var clampedZoom = Math.Max(_currentZoom, minZoomClamp);
            double calculatedSize = 0;

            // Examples: zoom 1 or more gives 12, zoom 0.8 gives 15, zoom 0.2 gives 90, and zoom
            // 0.01 gives 1800. The result is then clamped to the range 8 to 2000.
            if (_currentZoom >= 1.0)
            {
                calculatedSize = baseSize;
            }
            else if (_currentZoom >= 0.5)
            {
                calculatedSize = baseSize / clampedZoom;
            }
            else if (_currentZoom >= 0.1)
            {
                calculatedSize = baseSize / clampedZoom * 1.5;
            }
            else
            {
                calculatedSize = baseSize / clampedZoom * 1.5;
            }

            return Math.Max(minSize, Math.Min(maxSize, calculatedSize));
        }

        private string FormatXLabel(int labelValue)
        {
            if (labelValue == 0) return "0";

            if (_currentUnit == MeasurmentUnit.Imperial)
            {
                return $"{labelValue}\"";
            }
            else // Metric
            {

                // Only exact multiples of 1000 mm switch to metres. For example, 2000 gives "2m",
                // while 1500 stays "1500".
                if (labelValue >= 1000 && labelValue % 1000 == 0)
                {
                    return $"{labelValue / 1000}m";
                }
                else
                {
                    return $"{labelValue}";
                }
            }
        }

        private string FormatYLabel(int labelValue)
        {
            return FormatXLabel(labelValue);  // Same as X-axis
        }

        private Brush GetGridBrush()
        {
            // Find brush from XAML resource
            var brush = TryFindResource("GridColor") as Brush;
            if (brush != null) return brush;

            return new SolidColorBrush(System.Windows.Media.Color.FromRgb(200, 200, 200)); // Maintain default value
        }

        private Brush GetAxisBrush()
        {
            // Find brush from XAML resource
            var brush = TryFindResource("AxisColor") as Brush;
            if (brush != null) return brush;

            return new SolidColorBrush(System.Windows.Media.Colors.Black); // Maintain default value
        }

        private Brush GetLabelBrush()
        {
            // Find brush from XAML resource
            var brush = TryFindResource("AxisTextColor") as Brush;
            if (brush != null) return brush;

            return new SolidColorBrush(System.Windows.Media.Colors.Black); // Maintain default value
        }

        private double GetRoundedValue(double value, MeasurmentUnit unit)
        {
            if (unit == MeasurmentUnit.Metric)
            {
                // For metric: round to nearest sensible value that fills canvas
                if (value >= 10000) return Math.Ceiling(value / 1000.0) * 1000; // Round to nearest 1000mm
                // These steps round up to the next 1000, 100 or 10. For example, 34666.7 gives
                // 35000.
                if (value >= 1000) return Math.Ceiling(value / 100.0) * 100;    // Round to nearest 100mm
                if (value >= 100) return Math.Ceiling(value / 10.0) * 10;       // Round to nearest 10mm
                return Math.Ceiling(value);  // Round up for smaller values
            }
            else // Imperial
            {
                // For imperial: use nearest nice value
                double[] nicevalues = { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000 };
                // Values up to 1000 snap up to the next value in the list. Larger values round up
                // to the next 1000.
                foreach (double nice in nicevalues)
                {
                    if (value <= nice) return nice;
                }
                return Math.Ceiling(value / 1000.0) * 1000;
            }
        }

        private class GridConfiguration
        {
            public double SmallSpacing { get; set; }
            public double LargeSpacing { get; set; }
            public double SmallSpacingValue { get; set; }
            public double LargeSpacingValue { get; set; }
        }

        public System.Windows.Point ConvertToRealCanvasPoint(System.Windows.Point wpfPoint)
        {

            System.Windows.Point origin = new System.Windows.Point(this.ActualWidth / 2, this.ActualHeight / 2);
            double wpfScaleFactor = _currentUnit == MeasurmentUnit.Metric ? WPF_UNITS_PER_MM : WPF_UNITS_PER_INCH;

            // This is the inverse of ConvertRealPointToWpfScale. It measures from the canvas
            // midpoint and negates Y so that up is positive.
            double deltaX_screen = wpfPoint.X - origin.X;
            double deltaY_screen = wpfPoint.Y - origin.Y;

            double deltaX_realWorld = deltaX_screen / wpfScaleFactor;
            double deltaY_realWorld = deltaY_screen / wpfScaleFactor;

            return new System.Windows.Point(deltaX_realWorld, -deltaY_realWorld);
        }



        /// <summary>
        /// WPF units are 1/96 inch, so one unit is 25.4 / 96 mm.
        /// </summary>
        private const double MM_PER_WPF_UNIT = 0.26458333333333334;     // 25.4 * 2 / 192
        private const double WPF_UNITS_PER_MM = 3.7795275590551185;    // 1 / MM_PER_WPF_UNIT
        private const double INCH_PER_WPF_UNIT = 0.010416666666666666;  // 2 / 192  
        private const double WPF_UNITS_PER_INCH = 96.0;
        private const double SMALL_GRID_SPACING_MM = 100.0;
        private const double LARGE_GRID_SPACING_MM = 1000.0;
        private const double SMALL_GRID_SPACING_IN = 4.0;
        private const double LARGE_GRID_SPACING_IN = 12.0;
        private const double UPDATE_DELAY_MS = 50;
        private const double BASE_FONT_SIZE = 12;
        private const double MIN_FONT_SIZE = 8;
        private const double MAX_FONT_SIZE = 2000;
        private const double MIN_ZOOM_CLAMP = 0.01;
    }
}
