using AnticollisionDataModel.Models;
using AnticollisionDataModel.TeachInModel;
using AnticollisionDataVisualization.ViewModels;
using AnticollisionDeviceConfiguration.Events;
using AnticollisionsystemEvents;
using Quavovik.ZoomControl;
using GallaVik;
using GallaVik.Configuration;
using GallaVik.Enum;
using GallaVik.GlobalVariables;
using GallaVik.Settings;
using GallaVik.Singletons;
using PelroVo;
using DeviceTeachIn.Views;
using GallaVik.Plotter;
using FormatFormWindow.Models;
using FormatFormWindow.Views;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using WEnumerations;
using WUtils;

namespace AnticollisionDataVisualization.Views
{
    /// <summary>
    /// Interaction logic for AnticollisionFieldsettingView.xaml
    /// </summary>
    public partial class AnticollisionFieldsettingView : UserControl
    {
        private int _originImageIndex = -1;
        private bool _bypassMirrorMethod;
        private ObservableCollection<ParentNode> _nodes { get; set; }

        private IEventAggregator _eventAggregator;
        private IRegionManager _regionManager;
        public MeasurmentUnit CurrentUnit
        {
            get { return _currentUnit; }
            set
            {
                if (_currentUnit != value)
                {
                    _currentUnit = value;
                }
            }
        }
        private bool isScatteredPlotGraphType;
        private bool isDatPointsSelected;

        public PointCollection points = new PointCollection();

        public Random random = new Random();
        private bool _isLoaded = false;
        private bool _renderThumbs = false;
        private ErrorUserControl _errorUserControl;


        private ObservableCollection<GraphPlotInformation> customShapePoints = new ObservableCollection<GraphPlotInformation>();

        private SubscriptionToken _mirrorToken;

        public PathGeometry _pGeom;
        private Color _lineColor = Color.FromArgb(255, 102, 102, 102);
        private List<string> _shapesOnCanvas = new List<string>();
        private List<int> listOfPoints = new List<int>();
        private PointCollection listOfThumbPoints = new PointCollection();
        private PointCollection polygonShapePoints = new PointCollection();
        private List<Point> polygonPoints = new List<Point>();

        private Point _centerCanvas;
        private AdornerLayer adornerLayer;
        private UIElement _selectedElement;
        private bool _dragging;
        private Vector _draggingDelta;

        /// <summary>
        /// The rays are spaced 0.2 degrees apart, so a full turn is 1800 rays. RayLength only has
        /// to be long enough to reach past any shape on the 400000 by 200000 grid.
        /// </summary>
        private const double RayStepDegrees = 0.2;
        private const double RayLength = 1e6;

        private List<Point> combinedPoints;
        private Geometry combinedGeometry;
        private List<LineGeometry> lineGeometries;
        private Path currentPath;
        private PointCollection currentShapePointCollection;
        private Path currentShapePath;
        private Point startPoint;
        private RectangleGeometry rectangleGeometry;
        private EllipseGeometry ellipseGeometry;
        private Path drawingPath;
        private List<Polygon> layerPolygons;
        private List<Path> rectPaths;
        private List<Path> ellipsePaths;
        private List<Path> polygonPaths;
        private List<Path> linePaths;
        private NodeIndex selectedFieldSet;
        private Polygon currentPolygon;
        private List<Point> rectPoints;

        private bool isRectangleShapeDrawing;
        private bool isEllipseShapeDrawing;
        private bool isPolygonShapeDrawing;
        private bool isLineShapeDrawing;
        private bool isArrowSelected;
        private bool isPointAddingRemoving;

        private bool isCuttingMode;
        private Point cutStartPoint;
        private Point cutEndPoint;
        private bool isDrawingCutShape;
        private Path temporaryCutPath;

        private bool isRulerDrawing;
        private int rulerClickCount;
        private bool isRulerLineDrawing;
        private Line rulerLine;
        private Ellipse startRulerEllipse;
        private Ellipse endRulerEllipse;
        private double currentLineLength;

        public Brush fillColor;
        private Line polygonGuideLine;
        private PathGeometry noZoneGeometry;
        private Geometry _completeGeometry;
        private Point originalPosition;
        private PointCollection noZoneRegion;
        private bool hasThumbDragged;
        private bool IsMirrored;

        private bool _isCanvasLoaded = false;

        private List<Thumb> thumbs = new List<Thumb>();
        private List<Thumb> controlPointThumbs = new List<Thumb>();

        private int thumbPointStep = 20;

        private bool _isGridVisible = true;
        private bool _isAxisVisible = true;
        private Dictionary<int, string> _labelMappingX;
        private Dictionary<int, string> _labelMappingY;
        private Dictionary<string, HistoryHelper<ChildNode>> _history = new Dictionary<string, HistoryHelper<ChildNode>>();

        private readonly Brush PROTECTION_ZONE_COLOR = (SolidColorBrush)Application.Current.Resources["NearFieldColorBrush"];
        private readonly Brush WARNING_ZONE_COLOR_1 = (SolidColorBrush)Application.Current.Resources["MiddleFieldColorBrush"];
        private readonly Brush WARNING_ZONE_COLOR_2 = (SolidColorBrush)Application.Current.Resources["FarFieldColorBrush"];

        private ObservableCollection<ParentNode> _currentNodes;

        private AnticollisionFieldsettingViewModel _viewModel;
        Queue<ObservableCollection<ParentNode>> _pendingNodes = new Queue<ObservableCollection<ParentNode>>();
        private bool _isRadarPlotVisible = true;
        private bool _forceRadarPlotVisible;

        TextBlock rulerLengthLabel;

        const double BaseRulerLineThickness = 2; // Base thickness at 100% zoom
        const double BaseRulerLabelFontSize = 20; // Base font size at 100% zoom
        private double currentRulerLineThickness = BaseRulerLineThickness;
        private double currentRulerLabelFontSize = BaseRulerLabelFontSize;

        private bool _isSpaceBarPressed = false;
        private string _previousActiveButton = null;
        private bool _wasAlreadyPanning = false;

        private Path _centerCrossPath;   // permanent cross-marker for (0,0)

        private string LastDrawingToolSelected;
        private MeasurmentUnit _currentUnit;
        private bool _isAltKeyPressed = false;
        private bool _isResettingProgrammatically;
        private Dictionary<string, bool> _shapeVisibilityStates = new Dictionary<string, bool>();

        public AnticollisionFieldsettingView(IEventAggregator eventAggregator, IRegionManager regionManager, ConfigurationHelper pConfigHelper)
        {
            _eventAggregator = eventAggregator;
            _regionManager = regionManager;

            InitializeComponent();
            _viewModel = new AnticollisionFieldsettingViewModel(eventAggregator, regionManager, pConfigHelper);
            DataContext = _viewModel;
            var viewModel = this.DataContext as AnticollisionFieldsettingViewModel;
            btnToggleMDI.IsChecked = true;
            rulerDistanceLabel.Visibility = Visibility.Collapsed;
            _eventAggregator.GetEvent<SendReceiveNodes>().Subscribe((ObservableCollection<ParentNode> nodes) =>
            {
                if (_isCanvasLoaded)
                {
                    ProcessNodesAndNotifyCompletion(nodes);
                }
                else
                {
                    // Node lists that arrive before the canvas has loaded are queued here instead
                    // of drawn, because drawing needs the loaded canvas. Every list that arrives
                    // after loading is processed at once.
                    _pendingNodes.Enqueue(nodes);
                }
            });

            _eventAggregator.GetEvent<ClearCanvasEvent>().Subscribe(delegate
            {
                ResetCanvas();
            });

            drawingCanvas.Loaded += DrawingCanvas_Loaded;
            drawingCanvas.MouseDown += DrawingCanvas_MouseDown;
            drawingCanvas.MouseMove += DrawingCanvas_MouseMove;
            drawingCanvas.MouseUp += DrawingCanvas_MouseUp;
            drawingCanvas.MouseLeftButtonUp += DrawingCanvas_MouseLeftButtonUp;
            drawingCanvas.MouseRightButtonUp += DrawingCanvas_MouseRightButtonUp;

            drawingCanvas.DrawingGrid = drawingGridShell;
            _labelMappingX = new Dictionary<int, string>();
            _labelMappingY = new Dictionary<int, string>();

            // The grid shell is made far larger than the visible area so shapes and panning stay
            // inside it at any zoom level.
            drawingGridShell.Width = 400000;
            drawingGridShell.Height = 200000;

            _eventAggregator.GetEvent<SelectedFieldSetInfo>().Subscribe((NodeIndex x) =>
            {
                SetSelectedNode(x);
            });

            _eventAggregator.GetEvent<ShapeVisibilityEvent>().Subscribe(HandleShapeVisibilityEvent);

            _eventAggregator.GetEvent<UnitChange>().Subscribe(OnMeasurementUnitChanged);

            // Only Visible and Hidden change the grid. Collapsed is ignored and leaves the grid as
            // it was. The axis handler below follows the same rule.
            _eventAggregator.GetEvent<GridVisibilityEvent>().Subscribe(delegate (Visibility isVisible)
            {
                if (isVisible == Visibility.Visible)
                {
                    ToggleGridVisibility(true);
                }
                else if (isVisible == Visibility.Hidden)
                {
                    ToggleGridVisibility(false);
                }
            });

            _eventAggregator.GetEvent<AxisVisibilityEvent>().Subscribe(delegate (Visibility isVisible)
            {
                if (isVisible == Visibility.Visible)
                {
                    ToggleAxisVisibility(true);
                }
                else if (isVisible == Visibility.Hidden)
                {
                    ToggleAxisVisibility(false);
                }
            });

            // A clear request first records the current shapes in history, so the clear can be
            // undone.
            _eventAggregator.GetEvent<ClearFieldSetRequestedEvent>().Subscribe(() =>
            {
                AddShapeToHistory();
            });

            _eventAggregator.GetEvent<DisconnectEvent>().Subscribe(() =>
            {
                HideRadarPlot();
            });

            _eventAggregator.GetEvent<ResetViewEvent>().Subscribe(() =>
            {
                ResetAllButtons();
                // Zoom is ignored while the mode is switched to Fill, which fits the content to
                // the view. Then zoom is re-enabled and the mode goes back to Custom, so the user
                // can zoom freely from the fitted view. The order matters: setting Custom before
                // Fill would leave the view unfitted.
                zoomControl.IgnoreZoom = true;
                zoomControl.Mode = ZoomControlModes.Fill;
                zoomControl.IsPanning = true;
                zoomControl.IgnoreZoom = false;
                zoomControl.Mode = ZoomControlModes.Custom;
            });

            _eventAggregator.GetEvent<ThemeChangedEvent>().Subscribe(() =>
            {
                drawingCanvas.ForceCompleteRefresh();
            });

            _eventAggregator.GetEvent<ZoomInEvent>().Subscribe(() =>
            {
                ZoomInBtn_Click(null, null);
            });
            _eventAggregator.GetEvent<ZoomOutEvent>().Subscribe(() =>
            {
                ZoomOutBtn_Click(null, null);
            });

            // The token is kept so this subscription can be told apart from others on the same
            // event. The flag is raised only around the IsChecked assignment so the button's
            // checked handler can tell an event-driven toggle from a user click and does not
            // mirror the shapes a second time.
            _mirrorToken = _eventAggregator.GetEvent<MirrorEvent>().Subscribe(() =>
            {
                IsMirrored = !IsMirrored;

                _bypassMirrorMethod = true;
                MirrorBtn.IsChecked = IsMirrored;
                _bypassMirrorMethod = false;
            });

            // Two handlers on the same event keep the latest tree nodes and also redraw the canvas
            // from them.
            _eventAggregator.GetEvent<TreeViewDataLoadedEvent>().Subscribe((x) =>
            {
                _nodes = x;
            });
            _eventAggregator.GetEvent<TreeViewDataLoadedEvent>().Subscribe(DrawCanvasFromTreeView);


            CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, UndoExecuted, UndoCanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, RedoExecuted, RedoCanExecute));

            // Ensure the UserControl can receive key events
            this.Focusable = true;
            this.KeyDown += OnKeyDown;
            this.KeyUp += OnKeyUp;

            // Focus the UserControl when it's clicked
            this.MouseDown += (s, e) =>
            {
                this.Focus();
            };

            _viewModel.PropertyChanged += (s, args) =>
            {
                // Every change of Distances or Angles removes the old radar plot first, so at most
                // one plot exists on the canvas. A new plot is drawn while the MDI toggle is on,
                // or when teach-in forces the plot visible, which also turns the toggle on.
                if (args.PropertyName == "Distances" || args.PropertyName == "Angles")
                {
                    RemoveRadarPlot();

                    if (btnToggleMDI.IsChecked == true || _forceRadarPlotVisible)
                    {
                        _isRadarPlotVisible = true;
                        btnToggleMDI.IsChecked = true;
                        DrawRadarPlot();
                    }
                }
            };

            // Connection status affects the view only for REMOTE_2D and REMOTE_3D devices.
            // Disconnected and None hide the error popup. Reconnecting shows the error and greys
            // out the radar plot. The view model is updated for every status of these device
            // types.
            _eventAggregator.GetEvent<ConnectionStatusChangeEvent>().Subscribe((ConnectionStatusEnum status) =>
            {
                if (AppState.Instance.SelectedDevice.ProductType == ProjectModel.REMOTE_2D || AppState.Instance.SelectedDevice.ProductType == ProjectModel.REMOTE_3D)
                {
                    if (status == ConnectionStatusEnum.Disconnected || status == ConnectionStatusEnum.None)
                    {
                        HideErrorContainer();
                    }
                    else if (status == ConnectionStatusEnum.Reconnecting)
                    {
                        DisplayErrorContainer(LanguageSupport.Properties.Resources.ERROR_CONNECTION_RECONNECTING);
                        DisableRadarPlot();
                    }

                    _viewModel.UpdateUIReconnecting(status);
                }
            });

            _eventAggregator.GetEvent<TeachInStatusEvent>().Subscribe(delegate (TeachInDto teachInDto)
            {
                // During teach-in both toolbars and the WindowsIQ button are disabled and panning
                // is selected, so the fields cannot be edited while the device learns them. Any
                // previous in-progress view is removed before the new one is added and started.
                if (teachInDto.LearningStatus == FieldLearningStatusEnum.TEACH_IN_IN_PROGRESS)
                {
                    LeftToolbarDockPanel.IsEnabled = false;
                    RightToolbarDockPanel.IsEnabled = false;
                    WindowsIQButton.IsEnabled = false;
                    btnPanCanvas.IsChecked = true;

                    var deviceTeachInInProgressView = new DeviceTeachInInProgressView(_regionManager, _eventAggregator, teachInDto.ZoneType, teachInDto.FieldSetIndex, teachInDto.MeasurmentUnit, teachInDto.FieldReductionValue);
                    TeachInContainer.Children.Clear();
                    TeachInContainer.Children.Add(deviceTeachInInProgressView);
                    deviceTeachInInProgressView.StartTeachIn();
                }
                else if (teachInDto.LearningStatus == FieldLearningStatusEnum.NONE)
                {
                    LeftToolbarDockPanel.IsEnabled = true;
                    RightToolbarDockPanel.IsEnabled = true;
                    WindowsIQButton.IsEnabled = true;

                    TeachInContainer.Children.Clear();
                }
            });

            // This second handler on the same event keeps the radar plot forced visible for the
            // whole of teach-in. While the flag is set, each new reading redraws the plot even if
            // the MDI toggle is off.
            _eventAggregator.GetEvent<TeachInStatusEvent>().Subscribe((teachInDto) =>
            {
                if (teachInDto.LearningStatus == FieldLearningStatusEnum.TEACH_IN_IN_PROGRESS)
                {
                    _forceRadarPlotVisible = true;
                }
                else if (teachInDto.LearningStatus == FieldLearningStatusEnum.NONE)
                {
                    _forceRadarPlotVisible = false; // Fallback reset
                }
            });

            _eventAggregator.GetEvent<AngleRangeChangedEvent>().Subscribe((boundaryAngle) =>
            {
                // BoundaryAngle1 selects which boundary gets updated: 1 is the first and 2 is the
                // second. Any other value is ignored. The label shows up to two decimals; for
                // example 12.5 is displayed as "12.5 °".
                switch (boundaryAngle.BoundaryAngle1)
                {
                    case 1:
                        drawingCanvas.BoundingAngle1 = boundaryAngle.Angle;
                        labelBoundaryAngle1.Text = string.Format("{0:0.##} °", boundaryAngle.Angle);
                        break;

                    case 2:
                        drawingCanvas.BoundingAngle2 = boundaryAngle.Angle;
                        labelBoundaryAngle2.Text = string.Format("{0:0.##} °", boundaryAngle.Angle);
                        break;
                }
            });

            _eventAggregator.GetEvent<DrawingSelectedEvent>().Subscribe((drawingBase) =>
            {
                DrawFromFormWindows(drawingBase);
            });
        }

        private void DisableRadarPlot()
        {
            // The dispatcher is used because this can be called from the connection event, which
            // may not be on the UI thread. When there is no radar plot on the canvas nothing
            // happens.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var radarPlot = drawingCanvas.Children
                    .OfType<System.Windows.Shapes.Path>()
                    .FirstOrDefault(p => p.Tag?.ToString() == "radarPlot");

                if (radarPlot == null) return;

                // Resource references are used here instead of fixed brushes, so the disabled
                // colours follow theme changes.
                radarPlot.SetResourceReference(System.Windows.Shapes.Path.FillProperty, "FillDisabledGraphColor");
                radarPlot.SetResourceReference(System.Windows.Shapes.Path.StrokeProperty, "LineDisabledGraphColor");
            }));
        }

        private void HideErrorContainer()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                PopupErrorContainer.Children.Clear();

                // Reset error display
                if (_errorUserControl != null)
                {
                    _errorUserControl.HideErrorMessage();
                }
            }));
        }

        /// <summary>
        /// Each call creates a new error control and replaces any earlier one, so at most one error
        /// is shown at a time.
        /// </summary>
        private void DisplayErrorContainer(string message)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _errorUserControl = new ErrorUserControl();

                PopupErrorContainer.Children.Clear();
                PopupErrorContainer.Children.Add(_errorUserControl);

                _errorUserControl.DisplayErrorMessage(message);
            }));
        }

        /// <summary>
        /// The canvas is cleared first so shapes from an earlier tree load are not drawn twice.
        /// Each parent node is then drawn with the 0.2 value passed to ShowAllShapes.
        /// </summary>
        private void DrawCanvasFromTreeView(ObservableCollection<ParentNode> nodes)
        {
            ResetCanvas();

            foreach (var parentNode in nodes)
                ShowAllShapes(parentNode, 0.2);
        }

        /// <summary>
        /// The unit is passed to the canvas and to the view model so the axes and the values shown
        /// stay in the same unit.
        /// </summary>
        private void OnMeasurementUnitChanged(MeasurmentUnit newUnit)
        {
            CurrentUnit = newUnit;
            // Update the drawing canvas or any other UI element as needed
            drawingCanvas.SetMeasurementUnit(newUnit);
            _viewModel.CurrentUnit = newUnit;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {

            // The pressed flag stops key auto-repeat from saving the tool state again. A repeat
            // would overwrite the saved tool with the panning state and lose the tool to restore.
            if (e.Key == Key.Space && !_isSpaceBarPressed)
            {
                _isSpaceBarPressed = true;
                e.Handled = true;

                SaveCurrentToolState();
                EnableSpaceBarPanning();
            }
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space && _isSpaceBarPressed)
            {
                _isSpaceBarPressed = false;
                e.Handled = true;

                RestorePreviousToolState();

                // Releasing the space bar fakes a left-button release, so a drag that was panning
                // while space was held ends cleanly. Without it the mouse-up handler would not run
                // when the mouse button was released after the key.
                MouseButtonEventArgs mouseUpArgs = new MouseButtonEventArgs(
                Mouse.PrimaryDevice, Environment.TickCount, MouseButton.Left)
                {
                    RoutedEvent = MouseLeftButtonUpEvent,
                    Source = (object)sender
                };

                DrawingCanvas_MouseUp(sender, mouseUpArgs);
            }
        }

        private void SaveCurrentToolState()
        {
            _wasAlreadyPanning = zoomControl.IsPanning;
            _previousActiveButton = GetCurrentActiveButton();
        }

        private void EnableSpaceBarPanning()
        {
            // Every tool flag is cleared before panning starts, so mouse events during the pan are
            // not read as drawing, cutting or measuring. The tool is restored on key release from
            // the state saved in SaveCurrentToolState.
            ResetAllToolStates();
            zoomControl.IsPanning = true;
            drawingCanvas.Cursor = Cursors.Hand;
        }

        private void RestorePreviousToolState()
        {
            // Restore priority: panning that was already on before space was pressed wins. Next
            // comes the tool button that was active. With neither, panning is turned off and the
            // arrow cursor returns. Both saved values are cleared afterwards, so a later release
            // cannot restore stale state.
            if (_wasAlreadyPanning)
            {
                zoomControl.IsPanning = true;
                drawingCanvas.Cursor = Cursors.Hand;
            }
            else if (!string.IsNullOrEmpty(_previousActiveButton))
            {
                RestoreToolState(_previousActiveButton);
            }
            else
            {
                zoomControl.IsPanning = false;
                drawingCanvas.Cursor = Cursors.Arrow;
            }

            _previousActiveButton = null;
            _wasAlreadyPanning = false;
        }

        private string GetCurrentActiveButton()
        {
            if (isArrowSelected) return nameof(btnArrow);
            if (isPointAddingRemoving) return nameof(btnPointAddRemove);
            // Panning counts as the active tool only when the pan button itself is checked.
            // Panning switched on by the space bar alone therefore yields no button name. The
            // checks run in a fixed order, so when several flags are set the first match wins.
            if (zoomControl.IsPanning == true && btnPanCanvas.IsChecked == true) return nameof(btnPanCanvas);
            if (isLineShapeDrawing) return nameof(drawingToolLine);
            if (isPolygonShapeDrawing) return nameof(drawingToolPolygon);
            if (isRectangleShapeDrawing) return nameof(drawingToolRectangle);
            if (isEllipseShapeDrawing) return nameof(drawingToolEllipse);
            if (isCuttingMode) return nameof(drawingToolCutShape);
            if (isRulerDrawing) return nameof(RulerBtn);
            return null;
        }

        /// <summary>
        /// Panning, the ruler and cutting do not count as drawing tools here.
        /// </summary>
        private bool IsDrawingToolEnabled()
        {
            return isLineShapeDrawing || isPolygonShapeDrawing || isRectangleShapeDrawing || isEllipseShapeDrawing ||
                   isArrowSelected || isPointAddingRemoving;
        }

        private void ResetAllToolStates()
        {
            isArrowSelected = false;
            isPointAddingRemoving = false;
            isLineShapeDrawing = false;
            isPolygonShapeDrawing = false;
            isEllipseShapeDrawing = false;
            isRectangleShapeDrawing = false;
            isRulerDrawing = false;
            isRulerLineDrawing = false;
            isCuttingMode = false;
        }
    }
}
