using AnticollisionDataModel.Models;
using AnticollisionDataModel.NodesModel;
using AnticollisionDataVisualization.ViewModels;
using AnticollisionsystemEvents;
using GallaVik.Configuration;
using Quavovik.ZoomControl;
using PelroVo;
using LanguageSupport.Properties;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using WEnumerations;
using WUtils;

namespace AnticollisionDataVisualization.Views
{
    /// <summary>
    /// Interaction logic for AnticollisionFieldmonitoringView.xaml
    /// </summary>
    public partial class AnticollisionFieldmonitoringView : UserControl, IDisposable
    {
        public bool _isMirrored = false;
        private IEventAggregator _eventAggregator;
        private IRegionManager _regionManager;
        private Point _centerCanvas;
        private PointCollection noZoneRegion;
        private bool _isCanvasLoaded = false;
        private ParentNode _pendingSelectedNode = null;
        private readonly Color _lineColor = Color.FromArgb(255, 102, 102, 102);
        private bool _isLoaded;
        private AnticollisionFieldmonitoringViewModel _viewModel;
        private Dictionary<int, string> _labelMappingX;
        private Dictionary<int, string> _labelMappingY;
        PathGeometry noZoneGeometry;
        private MeasurmentUnit _currentUnit;
        private ErrorUserControl _errorUserControl;
        private int _originImageIndex = -1;
        private PropertyChangedEventHandler _viewModelPropertyChangedHandler;

        public MeasurmentUnit CurrentUnit
        {
            get => _currentUnit;
            set
            {
                if (_currentUnit != value)
                {
                    _currentUnit = value;
                }
            }
        }

        /// <summary>
        /// Method to set the MeasurementUnit.
        /// </summary>
        /// <param name="unit"></param>
        public void SetMeasurementUnit(MeasurmentUnit unit)
        {
            CurrentUnit = unit;
        }

        /// <summary>
        /// Method to toggle the value of MeasurementUnit.
        /// </summary>
        public void ToggleMeasurementUnit()
        {
            // Any unit other than Millimeter switches to Millimeter.
            CurrentUnit = CurrentUnit == MeasurmentUnit.Millimeter ? MeasurmentUnit.Inch : MeasurmentUnit.Millimeter;
        }

        public AnticollisionFieldmonitoringView(
    IEventAggregator eventAggregator,
    IRegionManager regionManager,
    ConfigurationHelper pConfigHelper)
        {
            _eventAggregator = eventAggregator;
            _regionManager = regionManager;

            InitializeComponent();
            _viewModel = new AnticollisionFieldmonitoringViewModel(eventAggregator, regionManager, pConfigHelper);

            // Assign the ViewModel to the DataContext
            DataContext = _viewModel;
            _labelMappingX = new Dictionary<int, string>();
            _labelMappingY = new Dictionary<int, string>();
            // Set the base width and height
            drawingGridShell.Width = 400000;
            drawingGridShell.Height = 200000;

            drawingCanvas.Loaded += DrawingCanvas_Loaded;

            _eventAggregator.GetEvent<SelectedNodeChangedEvent>().Subscribe(selectedNode =>
            {
                // Until the canvas has loaded, only the latest selection is kept.
                // DrawingCanvas_Loaded draws that selection and then clears it.
                if (_isCanvasLoaded)
                    DisplaySelectedNodeShapes(selectedNode);
                else
                    _pendingSelectedNode = selectedNode;
            });
            // Both Hidden and Collapsed count as hidden.
            _eventAggregator.GetEvent<GridVisibilityEvent>().Subscribe(isVisible => { drawingCanvas.ToggleHideGrid(isVisible == Visibility.Visible); });
            _eventAggregator.GetEvent<AxisVisibilityEvent>().Subscribe(isVisible => { drawingCanvas.ToggleHideAxis(isVisible == Visibility.Visible); });
            _eventAggregator.GetEvent<MonitoringMirrorStateEvent>().Subscribe(x => _isMirrored = x);

            _eventAggregator.GetEvent<UnitChange>().Subscribe(OnMeasurementUnitChanged);
            _eventAggregator.GetEvent<ClearCanvasEvent>().Subscribe(() => { ClearCanvas(); });
            _eventAggregator.GetEvent<ResetViewEvent>().Subscribe(() =>
            {
                // Zoom is ignored while Fill fits the content, and is re-enabled before returning
                // to Custom, so the user can zoom again from the fitted view.
                zoomControl.IgnoreZoom = true;
                zoomControl.Mode = ZoomControlModes.Fill;
                zoomControl.IsPanning = true;
                zoomControl.IgnoreZoom = false;
                zoomControl.Mode = ZoomControlModes.Custom;

                _viewModel.AvailableNodes.Clear();
                // The list is rebuilt as 16 field sets with 1-based Index values.
                for (int i = 0; i < 16; i++)
                {
                    _viewModel.AvailableNodes.Add(new ParentNode { Name = "Field Set", Index = i + 1 });
                }

                if (_viewModel.AvailableNodes != null && _viewModel.AvailableNodes.Count > 0)
                {
                    // Subscribers are notified first. Then the bound selection is updated, and any
                    // buffered node is dropped so it is not drawn later.
                    _eventAggregator.GetEvent<SelectedNodeChangedEvent>().Publish(_viewModel.AvailableNodes[0]);

                    _viewModel.SelectedNode = _viewModel.AvailableNodes[0];

                    _pendingSelectedNode = null;
                }

                _viewModel.IsInputSwitchingActivated = false;
            });

            _eventAggregator.GetEvent<ConnectionStatusChangeEvent>().Subscribe(status =>
            {
                // Connection status only affects the view for these two product types.
                if (GallaVik.Singletons.AppState.Instance.SelectedDevice.ProductType == GallaVik.Enum.ProjectModel.RSL424
                    || GallaVik.Singletons.AppState.Instance.SelectedDevice.ProductType == GallaVik.Enum.ProjectModel.RLS424c)
                {
                    switch (status)
                    {
                        case ConnectionStatusEnum.CONNECTED:
                        case ConnectionStatusEnum.CONNECTED_SELECTED:
                            HideErrorContainer();
                            break;
                        case ConnectionStatusEnum.RECONNECTING:
                            DisplayErrorContainer(LanguageSupport.Properties.Resources.ERROR_CONNECTION_RECONNECTING);
                            DisableRadarPlot();
                            break;
                        default:
                            break;
                    }
                }
            });
            //added boundary angle related code for ued830
            _eventAggregator.GetEvent<AngleRangeChangedEvent>().Subscribe(boundaryAngle =>
            {
                // Item1 picks which boundary, 1 or 2, to update; any other value is ignored. With
                // "0.##", 12.345 shows as "12.35 °" and 12 shows as "12 °".
                if (boundaryAngle.Item1 == 1)
                {
                    drawingCanvas.BoundingAngle1 = boundaryAngle.Item2;
                    labelBoundaryAngle1.Text = $"{boundaryAngle.Item2:0.##} °";
                }
                else if (boundaryAngle.Item1 == 2)
                {
                    drawingCanvas.BoundingAngle2 = boundaryAngle.Item2;
                    labelBoundaryAngle2.Text = $"{boundaryAngle.Item2:0.##} °";
                }
            });

        }

        private void DisableRadarPlot()
        {
            // Status events may arrive off the UI thread, and canvas children must be touched on
            // the dispatcher thread. Invoke blocks the caller until this has run.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var radarPlotPath = drawingCanvas.Children
                                    .OfType<Path>()
                                    .FirstOrDefault(p => p.Tag?.ToString() == "radarPlot");

                if (radarPlotPath == null) { return; }
                // These are resource references, so theme changes still apply. The next
                // DrawRadarPlot replaces this path with the normal colours.
                radarPlotPath.SetResourceReference(Shape.FillProperty, "FillDisabledGraphColor");
                radarPlotPath.SetResourceReference(Shape.StrokeProperty, "LineDisabledGraphColor");
            });
        }

        private void HideErrorContainer()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                PopupErrorContainer.Children.Clear();
                _errorUserControl?.HideErrorMessage();
            });
        }

        private void DisplayErrorContainer(string message)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Each message gets a new control, and the container is cleared first, so only one
                // error is shown at a time.
                _errorUserControl = new ErrorUserControl();
                PopupErrorContainer.Children.Clear();
                PopupErrorContainer.Children.Add(_errorUserControl);

                _errorUserControl.DisplayErrorMessage(message);
            });
        }

        public void Dispose()
        {
            if (_viewModel != null)
            {
                _viewModel.PropertyChanged -= OnViewModelPropertyChanged;
                _viewModel.PropertyChanged -= _viewModelPropertyChangedHandler;
            }
        }

        /// <summary>
        /// Method to clear the canvas from drawings.
        /// </summary>
        private void ClearCanvas()
        {
            drawingCanvas.ClearDrawings();
        }

        private void DisplaySelectedNodeShapes(ParentNode selectedNode)
        {
            int fieldTypePriority = 0;
            if (selectedNode == null)
            {
                return;
            }

            try
            {
                RemoveExistingFieldShapes();
                // Shapes are drawn only when PathCollection has entries, even though Children is
                // what gets drawn. Existing field shapes are removed in either case.
                if (selectedNode.PathCollection != null && selectedNode.PathCollection.Any())
                {

                    for (int i = 0; i < selectedNode.Children.Count; i++)
                    {
                        var child = selectedNode.Children[i];
                        var fieldProperties = GetFieldProperties(child.FieldType, i);
                        var geometry = child.Shape;
                        var brush = GetBrushForFieldType(child.FieldType);
                        // Fill and stroke use the same brush, and a 0.7 opacity lets overlapping
                        // fields show through.
                        var path = new Path
                        {
                            Data = geometry,
                            Fill = brush,
                            Stroke = brush,
                            StrokeThickness = 2,
                            Opacity = 0.7,
                            Tag = fieldProperties.FieldTag
                        };

                        // Near fields get priority 4, middle 3 and far 2. An unknown type keeps
                        // the priority of the previous child, or 0 if it is the first child,
                        // because the variable lives outside the loop.
                        switch (child.FieldType)
                        {
                            case 1:
                                fieldTypePriority = 4;
                                break;
                            case 2:
                                fieldTypePriority = 3;
                                break;
                            case 3:
                                fieldTypePriority = 2;
                                break;
                            default:
                                break;
                        }
                        drawingCanvas.AddUserDrawing(path, fieldTypePriority);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private Brush GetBrushForFieldType(int fieldType)
        {
            switch (fieldType)
            {
                case 1: // Near Field
                    return (SolidColorBrush)Application.Current.Resources["NearFieldColorBrush"];
                case 2: // Middle Field
                    return (SolidColorBrush)Application.Current.Resources["MiddleFieldColorBrush"];
                case 3: // Far Field
                    return (SolidColorBrush)Application.Current.Resources["FarFieldColorBrush"];
                default:
                    // Unknown field types are drawn gray.
                    return new SolidColorBrush(Colors.Gray);
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_viewModel.Distances) || e.PropertyName == nameof(_viewModel.Angles))
            {
                // Only one path tagged "radarPlot" should exist, so the old one is removed before
                // a new one is drawn.
                var existingRadarPlot = drawingCanvas.Children
                                                   .OfType<Path>()
                                                   .FirstOrDefault(p => p.Tag?.ToString() == "radarPlot");
                if (existingRadarPlot != null)
                {
                    drawingCanvas.Children.Remove(existingRadarPlot);
                }
                DrawRadarPlot();
            }
        }

        /// <summary>
        /// Method called when the measurement unit changes; passes the new unit on to SetMeasurementUnit.
        /// </summary>
        /// <param name="newUnit"></param>
        private void OnMeasurementUnitChanged(MeasurmentUnit newUnit)
        {
                SetMeasurementUnit(newUnit);
        }

        /// <summary>
        /// Method called when the QuavovikCanvas is being loaded. Sets up the zoom control and its eventhandler, hooks the QuavovikCanvas events, passes the measurementUnit to it and draws the pending node and the radar plot.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrawingCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters the visual tree. This guard keeps
            // handlers from being attached twice.
            if (_isLoaded)
                return;

            _isLoaded = true;

            // This is a provisional centre. OnQuavovikCanvasInitialized and OnCenterCalculated
            // replace it with the canvas's own centre.
            _centerCanvas = new Point(drawingCanvas.ActualWidth / 2, drawingCanvas.ActualHeight / 2);

            zoomControl.Mode = ZoomControlModes.Fill;
            zoomControl.IsPanning = true;

            zoomControl.ZoomChanged += OnZoomChanged;
            zoomControl.Mode = ZoomControlModes.Custom;
            drawingCanvas.Cursor = Cursors.Hand;

            RemoveExistingFieldShapes();

                if (drawingCanvas is QuavovikCanvas quavovikCanvas)
                {
                    quavovikCanvas.CanvasInitialized += OnQuavovikCanvasInitialized;
                    quavovikCanvas.CenterCalculated += OnCenterCalculated;
                    quavovikCanvas.SetMeasurementUnit(_currentUnit);


                    // If the grid finished before this subscription was made, the event has
                    // already passed, so the handler is run directly.
                    if (quavovikCanvas.IsGridInitialized)
                    {
                        OnQuavovikCanvasInitialized(quavovikCanvas, EventArgs.Empty);
                    }
                }

                // The flag is set before the buffered node is drawn, so later selections draw
                // straight away.
                _isCanvasLoaded = true;


                if (_pendingSelectedNode != null)
                {
                    DisplaySelectedNodeShapes(_pendingSelectedNode);
                    _pendingSelectedNode = null;
                }

                // This handler redraws the radar plot when Distances or Angles change, and redraws
                // field shapes when the selection changes.
                _viewModel.PropertyChanged += _viewModelPropertyChangedHandler = (s, args) =>
                {
                    if (args.PropertyName == nameof(_viewModel.Distances) || args.PropertyName == nameof(_viewModel.Angles))
                    {
                        var existingRadarPlot = drawingCanvas.Children
                                                           .OfType<Path>()
                                                           .FirstOrDefault(p => p.Tag?.ToString() == "radarPlot");
                        if (existingRadarPlot != null)
                        {
                            drawingCanvas.Children.Remove(existingRadarPlot);
                        }
                        DrawRadarPlot();
                    }
                    if (args.PropertyName == nameof(AnticollisionFieldmonitoringViewModel.SelectedNode))
                    {
                        DrawNodeShapes(_viewModel.SelectedNode);
                    }
                };

                // This draws any data that arrived before the canvas loaded.
                DrawRadarPlot();
            }

        private void RefreshGrid()
        {
            // Remove existing grid lines and labels
            var elementsToRemove = drawingCanvas.Children.OfType<UIElement>()
                .Where(child =>
                    child is Line ||               // Remove all lines
                    (child is TextBlock tb && tb.Tag?.ToString() == "GridLabel") || // Remove labels
                    (child is Path path && path.Tag?.ToString() == "noZoneTriangle") || // Remove no-zone triangle
                    (child is Image image && image.Tag?.ToString() == "OriginImage") // Remove the original image
                )
                .ToList();

            foreach (var element in elementsToRemove)
            {
                drawingCanvas.Children.Remove(element);
            }
        }

        private void OnQuavovikCanvasInitialized(object sender, EventArgs e)
        {
            if (sender is QuavovikCanvas quavovikCanvas)
            {
                _centerCanvas = quavovikCanvas.ActualCenter;

                // Zoom centres on the sensor origin rather than the middle of the canvas.
                zoomControl.SetCustomCenter(_centerCanvas);

                var noZonePath = quavovikCanvas.GetNoZoneTriangle() as Path;
                noZoneGeometry = noZonePath.Data as PathGeometry;
            }
        }

        private void OnCenterCalculated(object sender, System.Windows.Point center)
        {
            _centerCanvas = center;
        }

        /// <summary>
        /// Method of the zoomcontrol that passes the new zoom level from the <param name="e"></param> - ZoomChangedEventArgs to the QuavovikCanvas.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnZoomChanged(object sender, ZoomChangedEventArgs e)
        {
            // The new zoom level is passed on to the canvas.
            drawingCanvas.SetZoomLevel(e.NewZoom);
        }

        private void DrawRadarPlot()
        {
            // This cast assumes DataContext is still the view model assigned in the constructor.
            var viewModel = (AnticollisionFieldmonitoringViewModel)DataContext;

            // Distances and Angles are paired by index, so both must be non-empty and the same
            // length. Otherwise nothing is drawn and any previous plot stays removed.
            if (viewModel.Distances == null || viewModel.Angles == null ||
                viewModel.Distances.Count == 0 || viewModel.Angles.Count == 0 ||
                viewModel.Distances.Count != viewModel.Angles.Count)
            {
                return;
            }

            // The figure starts at the sensor centre and is closed, so the outline fans out from
            // the origin and returns to it.
            var radarPlotFigure = new PathFigure
            {
                StartPoint = _centerCanvas,
                IsClosed = true
            };

            var points = new PointCollection();
            for (int i = 0; i < viewModel.Distances.Count; i++)
            {
                double distance = viewModel.Distances[i];
                // Mirroring negates each angle, which reflects the outline about the vertical
                // axis. _isMirrored is read only here, so a mirror change shows on the next
                // redraw.
                double angle = viewModel.Angles[i] * (_isMirrored ? -1 : 1);

                double distanceInPixels = ConvertToPixels(distance);
                // Subtracting 90 makes angle 0 point straight up from the centre and positive
                // angles turn clockwise in screen coordinates, where Y grows downward. For
                // example, 0° gives -90° in radians terms, so cos = 0 and sin = -1 and the point
                // lies directly above the centre; 90° gives 0, so the point lies to the right.
                double angleInRadians = (angle - 90) * (Math.PI / 180.0);
                double x = _centerCanvas.X + distanceInPixels * Math.Cos(angleInRadians);
                double y = _centerCanvas.Y + distanceInPixels * Math.Sin(angleInRadians);

                points.Add(new Point(x, y));
            }
            radarPlotFigure.Segments.Add(new PolyLineSegment(points, true));

            var radarPlotGeometry = new PathGeometry();
            radarPlotGeometry.Figures.Add(radarPlotFigure);
            var radarPlotPath = new Path
            {
                Data = radarPlotGeometry,
                StrokeThickness = 1,
                Tag = "radarPlot",
                RenderTransform = new RotateTransform(360, _centerCanvas.X, _centerCanvas.Y)
            };
            radarPlotPath.SetResourceReference(Shape.FillProperty, "FillAntiColGraphColor");
            radarPlotPath.SetResourceReference(Shape.StrokeProperty, "LineAntiColGraphColor");

            drawingCanvas.Children.Add(radarPlotPath);
        }

        private int ConvertToMilimeter(double v)
        {
            // This is the inverse of ConvertToPixels, but the int cast truncates. For example, 96
            // units gives 25.4, which truncates to 25 mm.
            return (int)((v / 96) * 25.4);
        }

        private double ConvertToPixels(double mm)
        {
            // WPF lays out at 96 device-independent units per inch, and an inch is 25.4 mm. For
            // example, 1000 mm gives 1000 / 25.4 * 96 ≈ 3779.5 units.
            return (mm / 25.4) * 96;
        }

        private void DrawNodeShapes(ParentNode node)
        {
            int fieldTypePriority = 0;
            if (node == null)
            {
                return;
            }

            // Old field shapes are removed before the null and empty checks, so selecting a node
            // without children leaves the canvas without any fields.
            RemoveExistingFieldShapes();


            if (node.Children == null || node.Children.Count == 0)
            {
                return;
            }

            if (drawingCanvas == null)
            {
                return;
            }

            for (int i = 0; i < node.Children.Count; i++)
            {
                var child = node.Children[i];
                var fieldProperties = GetFieldProperties(child.FieldType, i);
                var geometry = child.Shape;
                var brush = GetBrushForFieldType(child.FieldType);
                var path = new Path
                {
                    Data = geometry,
                    Fill = brush,
                    Stroke = brush,
                    StrokeThickness = 2,
                    Opacity = 0.7,
                    Tag = fieldProperties.FieldTag
                };

                // The priority mapping is the same as in DisplaySelectedNodeShapes. An unknown
                // type inherits the priority of the previous child.
                switch (child.FieldType)
                {
                    case 1:
                        fieldTypePriority = 4;
                        break;
                    case 2:
                        fieldTypePriority = 3;
                        break;
                    case 3:
                        fieldTypePriority = 2;
                        break;
                    default:
                        break;
                }

                drawingCanvas.AddUserDrawing(path, fieldTypePriority);
            }
        }

        private Path CreatePathForChild(ChildNode child, int index)
        {
            var (fillColor, strokeBrush, fieldTag) = GetFieldProperties(child.FieldType, index);

            return new Path
            {
                Data = child.Shape,
                Tag = fieldTag,
                StrokeThickness = 1,
                Stroke = fillColor,
                Opacity = 0.8,
                Fill = strokeBrush
            };
        }

        // Returns the fill, stroke and tag for the different FieldTypes
        private (Brush fill, Brush stroke, string FieldTag) GetFieldProperties(int fieldType, int index)
        {
            switch (fieldType)
            {
                case 1: // Near Field
                    return (Brushes.Red, (SolidColorBrush)Application.Current.Resources["NearFieldColorBrush"], "field_protection");
                case 2: // Middle Field
                    return (Brushes.Orange, (SolidColorBrush)Application.Current.Resources["MiddleFieldColorBrush"], "field_warningOne");
                case 3: // Far Field
                    return (Brushes.Yellow, (SolidColorBrush)Application.Current.Resources["FarFieldColorBrush"], "field_warningTwo");
                default: // Unknown or default stop field
                    // Appending the index keeps the tags of unknown fields distinct. The "field_"
                    // prefix is what lets RemoveExistingFieldShapes find them.
                    return (Brushes.Gray, (SolidColorBrush)Application.Current.Resources["DefaultFieldColorBrush"], $"field_unknown_{index}");
            }
        }



        private void ZoomInBtn_Click(object sender, RoutedEventArgs e)
        {
            double newZoom = Math.Min(zoomControl.Zoom * 1.2, zoomControl.MaxZoom);
            zoomControl.DoZoom(1.2, _centerCanvas, _centerCanvas, _centerCanvas, ZoomAction.ZoomIn);
        }

        private void ZoomOutBtn_Click(object sender, RoutedEventArgs e)
        {
            double newZoom = Math.Max(zoomControl.Zoom / 1.2, zoomControl.MaxZoom);
            zoomControl.DoZoom(1 / 1.2, _centerCanvas, _centerCanvas, _centerCanvas, ZoomAction.ZoomOut);
        }

        private void RemoveExistingFieldShapes()
        {
            // Every tag produced by GetFieldProperties starts with "field_", so all field shapes
            // are found, whatever their type.
            var shapesToRemove = drawingCanvas.Children.OfType<Path>().Where(p => p.Tag?.ToString().StartsWith("field_") == true).ToList();

            foreach (var path in shapesToRemove)
            {
                drawingCanvas.Children.Remove(path);
            }
        }
    }
}
