/*
 * The canvas side of the field editor: loading the canvas, the mouse work of every tool (draw,
 * cut, add or remove points, move, thumbs, ruler), turning a drawn geometry into the current
 * shape of the selected field and back into the sensor's per-angle distances, drawing the field
 * sets and the live radar plot, the per-field undo/redo history and the removal helpers.
 *
 * The sensor measures along rays that start at 132.4 degrees on the canvas (screen angles, Y
 * down, so 137.6 degrees left of straight up) and turn clockwise over 275.2 degrees: 689 rays
 * 0.4 degrees apart for the near field, 1377 rays 0.2 degrees apart for the others. A field is
 * stored as one distance per ray, the same rays AntiCollisionGeometryConverter draws them with.
 */
using AnticollisionDataModel.Models;
using AnticollisionDeviceConfiguration.Events;
using AnticollisionsystemEvents.Canvas;
using GallaVik.Event;
using GallaVik.GlobalVariables;
using GallaVik.Helpers;
using GallaVik.Settings;
using PelroVo;
using Quavovik.ZoomControl;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using WUtils;

namespace AnticollisionDataVisualization.Views
{
    public partial class AnticollisionFieldsettingView : UserControl
    {
        /// <summary>
        /// Canvas angle of the sensor's first ray and the span the rays cover, in degrees.
        /// </summary>
        private const double FirstRayAngleDegrees = 132.4;
        private const double ScanRangeDegrees = 275.2;

        private const string FinalGeometryTag = "FinalGeometry";
        private const string CombinedShapeTag = "CombinedShape";
        private const string FieldShapeTagPrefix = "field_";
        private const string RulerLineTag = "rulerLine";
        private const string RulerStartTag = "rulerStart";

        #region Canvas loading

        /// <summary>
        /// Sets up the zoom control and the canvas once, then draws the node lists that arrived
        /// before the canvas existed and tells the device panel that the canvas can be used.
        /// </summary>
        private void DrawingCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires again each time the view re-enters the region; the set-up runs once.
            if (_isLoaded)
                return;

            _isLoaded = true;

            rectPaths = new List<Path>();
            ellipsePaths = new List<Path>();
            polygonPaths = new List<Path>();
            linePaths = new List<Path>();
            lineGeometries = new List<LineGeometry>();
            combinedPoints = new List<Point>();

            // Provisional centre until the canvas reports the centre of its grid.
            _centerCanvas = new Point(drawingCanvas.ActualWidth / 2, drawingCanvas.ActualHeight / 2);

            zoomControl.Mode = ZoomControlModes.Fill;
            zoomControl.ZoomChanged += OnZoomChanged;
            zoomControl.Mode = ZoomControlModes.Custom;

            drawingCanvas.CanvasInitialized += OnQuavovikCanvasInitialized;
            drawingCanvas.CenterCalculated += OnCenterCalculated;
            drawingCanvas.SetMeasurementUnit(CurrentUnit);

            // The canvas initializes itself on its own Loaded, which runs before this handler.
            if (drawingCanvas.IsGridInitialized)
            {
                OnQuavovikCanvasInitialized(drawingCanvas, EventArgs.Empty);
            }

            // Panning is the tool the view starts with.
            ResetAllButtonStates();

            _isCanvasLoaded = true;

            while (_pendingNodes.Count > 0)
            {
                ProcessNodesAndNotifyCompletion(_pendingNodes.Dequeue());
            }

            _eventAggregator.GetEvent<DrawingCanvasLoadedEvent>().Publish();

            // Data that arrived before the canvas existed is drawn now.
            DrawRadarPlot();
        }

        private void OnQuavovikCanvasInitialized(object sender, EventArgs e)
        {
            if (sender is QuavovikCanvas quavovikCanvas)
            {
                _centerCanvas = quavovikCanvas.ActualCenter;

                // Zooming centres on the sensor origin rather than on the middle of the canvas.
                zoomControl.SetCustomCenter(_centerCanvas);

                noZoneGeometry = quavovikCanvas.GetNoZoneTriangle()?.Data as PathGeometry;
            }
        }

        private void OnCenterCalculated(object sender, Point center)
        {
            _centerCanvas = center;
        }

        /// <summary>
        /// Hands the zoom to the canvas and keeps the ruler the same size on screen.
        /// </summary>
        private void OnZoomChanged(object sender, ZoomChangedEventArgs e)
        {
            drawingCanvas.SetZoomLevel(e.NewZoom);

            currentRulerLineThickness = BaseRulerLineThickness / e.NewZoom;
            currentRulerLabelFontSize = BaseRulerLabelFontSize / e.NewZoom;
            if (rulerLine != null)
            {
                rulerLine.StrokeThickness = currentRulerLineThickness;
            }
            if (rulerLengthLabel != null)
            {
                rulerLengthLabel.FontSize = currentRulerLabelFontSize;
            }

            // Thumbs keep their size on screen and stay centred on their points.
            foreach (var thumb in thumbs.OfType<QuavovikShapeThumb>())
            {
                double centerX = Canvas.GetLeft(thumb) + thumb.Width / 2;
                double centerY = Canvas.GetTop(thumb) + thumb.Height / 2;
                thumb.ResizeThumb(e.NewZoom);
                Canvas.SetLeft(thumb, centerX - thumb.Width / 2);
                Canvas.SetTop(thumb, centerY - thumb.Height / 2);
            }

            UpdateGridLabelFontSizes();
        }

        #endregion

        #region Field sets

        /// <summary>
        /// Builds the shape of every field read from the sensor from its distances, redraws the
        /// field sets and then tells the device panel that the shapes are ready.
        /// </summary>
        private void ProcessNodesAndNotifyCompletion(ObservableCollection<ParentNode> nodes)
        {
            _currentNodes = nodes;

            foreach (var parentNode in nodes)
            {
                foreach (var child in parentNode.Children)
                {
                    // Shapes drawn or loaded from a project stay; a field read from the sensor, or
                    // one that has distances but no shape yet (a taught field), is built anew.
                    if (!child.FromSensor && child.Shape != null)
                        continue;

                    // A field of zeros is an empty field and has no shape.
                    if (child.SensorPoints != null && child.SensorPoints.Any(point => point != 0))
                    {
                        double resolution = child.FieldType == 1 ? 0.4 : RayStepDegrees;
                        child.Shape = AntiCollisionGeometryConverter.ConvertToCartesian(lineGeometries, _centerCanvas, child.SensorPoints, resolution);
                    }
                    else
                    {
                        child.Shape = null;
                    }
                }

                parentNode.UpdateCombinedShape();
            }

            DrawCanvasFromTreeView(nodes);

            // Queued behind the current work: the device panel subscribes to the completion
            // right after it has sent the nodes, so a synchronous publish would come too early.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                _eventAggregator.GetEvent<ShapeProcessingCompletedEvent>().Publish();
            }));
        }

        /// <summary>
        /// Makes the field chosen in the device panel the one the tools work on: its shape becomes
        /// the editable current shape, drawn in its field colour, and its history starts with its
        /// present state.
        /// </summary>
        private void SetSelectedNode(NodeIndex nodeIndex)
        {
            selectedFieldSet = nodeIndex;
            if (nodeIndex == null)
                return;

            fillColor = GetFieldBrush(nodeIndex.FieldType);

            ResetCanvas();
            if (_nodes != null)
            {
                foreach (var node in _nodes)
                {
                    ShowAllShapes(node, 0.7);
                }
            }
            else if (nodeIndex.Shape != null && nodeIndex.ChildNodeIndex > -1)
            {
                ReDrawGeometry(nodeIndex.Shape.Clone());
            }

            // The selection carries the field as it is now, also right after Accept, so a changed
            // field becomes a new step of its history.
            if (nodeIndex.ChildNodeIndex > -1)
            {
                RecordHistory(new ChildNode { FieldType = nodeIndex.FieldType, Shape = nodeIndex.Shape, SensorPoints = nodeIndex.SensorPoints });
            }

            // Undo and redo follow the history of the newly selected field.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Redraws the field sets after a field or set was shown or hidden in the tree. The shape
        /// being edited stays unless its own field was hidden.
        /// </summary>
        private void HandleShapeVisibilityEvent(ShapeVisibilityInfo shapeVisibilityInfo)
        {
            if (shapeVisibilityInfo?.Nodes == null)
                return;

            RemoveAllFieldSetCollectionShapes();

            var selectedChild = GetSelectedChild();
            if (selectedChild != null && !selectedChild.IsVisible)
            {
                RemoveAllFinalGeometries();
                RemoveAllThumbs();
                RemoveAllControlLines();
                currentPath = null;
                _pGeom = null;
                _completeGeometry = null;
            }

            foreach (var node in shapeVisibilityInfo.Nodes)
            {
                ShowAllShapes(node, 0.7);
            }
        }

        /// <summary>
        /// Draws the visible fields of one field set in their field colours. The selected field is
        /// not drawn as a plain shape: it becomes the editable current shape, unless one is
        /// already being edited; that one gets its thumbs when the arrow tool is on and has none.
        /// </summary>
        private void ShowAllShapes(ParentNode node, double opacity)
        {
            if (node == null)
                return;

            for (int i = 0; i < node.Children.Count; i++)
            {
                var child = node.Children[i];
                if (child?.Shape == null || !child.IsVisible)
                    continue;

                if (IsSelectedField(node, i))
                {
                    if (currentPath == null)
                    {
                        ReDrawGeometry(child.Shape.Clone());
                    }
                    else if (_renderThumbs && thumbs.Count == 0 && _pGeom != null)
                    {
                        AddThumbs(_pGeom);
                    }
                    continue;
                }

                var brush = GetFieldBrush(child.FieldType);
                var path = new Path
                {
                    Data = child.Shape,
                    Fill = brush,
                    Stroke = brush,
                    StrokeThickness = 1,
                    Opacity = opacity,
                    IsHitTestVisible = false,
                    Tag = $"{FieldShapeTagPrefix}{node.Index}_{i}"
                };

                // Near fields lie above middle fields, middle fields above far fields.
                drawingCanvas.AddUserDrawing(path, 4 - Math.Min(Math.Max(child.FieldType, 1), 3));
            }
        }

        private bool IsSelectedField(ParentNode node, int childIndex)
        {
            return selectedFieldSet != null && _nodes != null
                && selectedFieldSet.ChildNodeIndex == childIndex
                && _nodes.IndexOf(node) == selectedFieldSet.ParentNodeIndex;
        }

        private ChildNode GetSelectedChild()
        {
            if (selectedFieldSet == null || _nodes == null || selectedFieldSet.ChildNodeIndex < 0
                || selectedFieldSet.ParentNodeIndex < 0 || selectedFieldSet.ParentNodeIndex >= _nodes.Count)
                return null;

            var parentNode = _nodes[selectedFieldSet.ParentNodeIndex];
            return selectedFieldSet.ChildNodeIndex < parentNode.Children.Count ? parentNode.Children[selectedFieldSet.ChildNodeIndex] : null;
        }

        /// <summary>
        /// Near field (1) in the protection colour, middle (2) and far (3) in the two warning
        /// colours.
        /// </summary>
        private Brush GetFieldBrush(int fieldType)
        {
            switch (fieldType)
            {
                case 1:
                    return PROTECTION_ZONE_COLOR;
                case 2:
                    return WARNING_ZONE_COLOR_1;
                case 3:
                    return WARNING_ZONE_COLOR_2;
                default:
                    return (Brush)Application.Current.Resources["DefaultFieldColorBrush"];
            }
        }

        #endregion

        #region Undo and redo

        private static string GetHistoryKey(NodeIndex nodeIndex)
        {
            return $"{nodeIndex.ParentNodeIndex}_{nodeIndex.ChildNodeIndex}";
        }

        private HistoryHelper<ChildNode> GetSelectedHistory()
        {
            if (selectedFieldSet == null || selectedFieldSet.ChildNodeIndex < 0)
                return null;

            _history.TryGetValue(GetHistoryKey(selectedFieldSet), out var history);
            return history;
        }

        /// <summary>
        /// Records the present state of the selected field as its newest history step.
        /// </summary>
        private void AddShapeToHistory()
        {
            RecordHistory(GetSelectedChild());
        }

        /// <summary>
        /// Adds a copy of the state to the selected field's history unless it has the same
        /// distances as the step the history stands on.
        /// </summary>
        private void RecordHistory(ChildNode state)
        {
            if (state == null || selectedFieldSet == null || selectedFieldSet.ChildNodeIndex < 0)
                return;

            var history = GetSelectedHistory();
            if (history == null)
            {
                history = new HistoryHelper<ChildNode>();
                _history[GetHistoryKey(selectedFieldSet)] = history;
            }

            var copy = (ChildNode)state.Clone();
            if (history.TryGetCurrent(out var current) && current.IsSameAs(copy))
                return;

            history.AddToHistory(copy);
            CommandManager.InvalidateRequerySuggested();
        }

        private void UndoCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = GetSelectedHistory()?.IsAnyPrevious() == true;
            _viewModel.IsUndoToolEnabled = e.CanExecute;
        }

        private void UndoExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var history = GetSelectedHistory();
            if (history != null && history.IsAnyPrevious())
            {
                RestoreFromHistory(history.GetPrevious());
            }
        }

        private void RedoCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = GetSelectedHistory()?.IsAnyNext() == true;
            _viewModel.IsRedoToolEnabled = e.CanExecute;
        }

        private void RedoExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var history = GetSelectedHistory();
            if (history != null && history.IsAnyNext())
            {
                RestoreFromHistory(history.GetNext());
            }
        }

        /// <summary>
        /// Puts a history step back into the selected field the same way an accepted drawing
        /// reaches the device panel, then redraws.
        /// </summary>
        private void RestoreFromHistory(ChildNode state)
        {
            if (state == null || selectedFieldSet == null)
                return;

            selectedFieldSet.Shape = state.Shape?.Clone();
            selectedFieldSet.SensorPoints = new List<int>(state.SensorPoints ?? new List<int>());
            _eventAggregator.GetEvent<DrawingValidatedEvent>().Publish(selectedFieldSet);

            ResetCanvas();
            if (_nodes != null)
            {
                foreach (var node in _nodes)
                {
                    ShowAllShapes(node, 0.7);
                }
            }
        }

        #endregion

        #region Tools

        /// <summary>
        /// Back to the start: every tool off and panning on, no ruler, no polygon in progress and
        /// the view not mirrored.
        /// </summary>
        private void ResetAllButtons()
        {
            ResetAllButtonStates();
            RemoveRulerLine();
            rulerClickCount = 0;
            PopupToolInfoContainer.Children.Clear();

            IsMirrored = false;
            _bypassMirrorMethod = true;
            MirrorBtn.IsChecked = false;
            _bypassMirrorMethod = false;
        }

        /// <summary>
        /// Turns the tool of the named button on again after space-bar panning; its button stayed
        /// checked, only its mode flag was cleared.
        /// </summary>
        private void RestoreToolState(string buttonName)
        {
            zoomControl.IsPanning = false;
            drawingCanvas.Cursor = Cursors.Cross;

            switch (buttonName)
            {
                case nameof(btnArrow):
                    isArrowSelected = true;
                    drawingCanvas.Cursor = Cursors.Arrow;
                    break;
                case nameof(btnPointAddRemove):
                    isPointAddingRemoving = true;
                    break;
                case nameof(btnPanCanvas):
                    zoomControl.IsPanning = true;
                    drawingCanvas.Cursor = Cursors.Hand;
                    break;
                case nameof(drawingToolLine):
                    isLineShapeDrawing = true;
                    break;
                case nameof(drawingToolPolygon):
                    isPolygonShapeDrawing = true;
                    break;
                case nameof(drawingToolRectangle):
                    isRectangleShapeDrawing = true;
                    break;
                case nameof(drawingToolEllipse):
                    isEllipseShapeDrawing = true;
                    break;
                case nameof(drawingToolCutShape):
                    isCuttingMode = true;
                    break;
                case nameof(RulerBtn):
                    isRulerDrawing = true;
                    break;
            }
        }

        #endregion

        #region Mouse

        private void DrawingCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // While panning the press goes on to the zoom control, which moves the view.
            if (zoomControl.IsPanning || e.ChangedButton != MouseButton.Left)
                return;

            Point position = e.GetPosition(drawingCanvas);

            if (isRulerDrawing)
            {
                HandleRulerClick(position);
                e.Handled = true;
                return;
            }

            // Every other tool works on the selected field.
            if (selectedFieldSet == null || selectedFieldSet.ChildNodeIndex < 0)
                return;

            if (isPolygonShapeDrawing)
            {
                if (e.ClickCount == 2)
                {
                    CompletePolygonDrawing(true);
                }
                else
                {
                    AddPolygonPoint(position);
                }
            }
            else if (isRectangleShapeDrawing)
            {
                startPoint = position;
                rectangleGeometry = new RectangleGeometry(new Rect(position, position));
                drawingPath = CreatePreviewPath(rectangleGeometry);
                drawingCanvas.CaptureMouse();
            }
            else if (isEllipseShapeDrawing)
            {
                startPoint = position;
                ellipseGeometry = new EllipseGeometry(position, 0, 0);
                drawingPath = CreatePreviewPath(ellipseGeometry);
                drawingCanvas.CaptureMouse();
            }
            else if (isLineShapeDrawing)
            {
                startPoint = position;
                var line = new Line
                {
                    X1 = position.X,
                    Y1 = position.Y,
                    X2 = position.X,
                    Y2 = position.Y,
                    Stroke = Brushes.Black,
                    StrokeThickness = currentRulerLineThickness
                };
                drawingCanvas.AddUserDrawing(line, 20);
                // ProcessLineShape finds the preview line in the Tag of this path.
                drawingPath = new Path { Tag = line };
                drawingCanvas.CaptureMouse();
            }
            else if (isCuttingMode)
            {
                if (currentPath == null)
                    return;

                cutStartPoint = position;
                isDrawingCutShape = true;
                drawingCanvas.CaptureMouse();
            }
            else if (isPointAddingRemoving)
            {
                AddOrRemovePoint(position);
            }
            else if (isArrowSelected && currentPath != null && e.OriginalSource == currentPath)
            {
                // Dragging the shape itself moves it; its thumbs move single points.
                _selectedElement = currentPath;
                _dragging = true;
                originalPosition = position;
                _draggingDelta = new Vector();
                drawingCanvas.CaptureMouse();
            }
            else
            {
                return;
            }

            e.Handled = true;
        }

        private void DrawingCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            Point position = e.GetPosition(drawingCanvas);

            if (isRulerLineDrawing && rulerLine != null)
            {
                rulerLine.X2 = position.X;
                rulerLine.Y2 = position.Y;
                currentLineLength = GetRulerLength();
                UpdateRulerLengthLabel(position, currentLineLength);
                return;
            }

            if (isPolygonShapeDrawing && polygonGuideLine != null)
            {
                polygonGuideLine.X2 = position.X;
                polygonGuideLine.Y2 = position.Y;
                return;
            }

            if (e.LeftButton != MouseButtonState.Pressed)
                return;

            if (isRectangleShapeDrawing && rectangleGeometry != null)
            {
                rectangleGeometry.Rect = new Rect(startPoint, position);
            }
            else if (isEllipseShapeDrawing && ellipseGeometry != null)
            {
                // The ellipse fills the box spanned by the press and the mouse.
                ellipseGeometry.Center = new Point((startPoint.X + position.X) / 2, (startPoint.Y + position.Y) / 2);
                ellipseGeometry.RadiusX = Math.Abs(position.X - startPoint.X) / 2;
                ellipseGeometry.RadiusY = Math.Abs(position.Y - startPoint.Y) / 2;
            }
            else if (isLineShapeDrawing && drawingPath?.Tag is Line line)
            {
                line.X2 = position.X;
                line.Y2 = position.Y;
            }
            else if (isDrawingCutShape)
            {
                cutEndPoint = position;
                ShowTemporaryCutShape(cutStartPoint, cutEndPoint);
            }
            else if (_dragging && _selectedElement != null)
            {
                _draggingDelta = position - originalPosition;
                _selectedElement.RenderTransform = new TranslateTransform(_draggingDelta.X, _draggingDelta.Y);
            }
        }

        /// <summary>
        /// Ends every drag: the mouse is released and a moved shape gets its new place. It also
        /// runs when the space bar is released, to end a drag that was panning.
        /// </summary>
        private void DrawingCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (_dragging)
            {
                _dragging = false;
                if (_selectedElement != null)
                {
                    _selectedElement.RenderTransform = null;
                    _selectedElement = null;
                }

                if (_pGeom != null && _draggingDelta.Length > 0)
                {
                    ReDrawGeometry(Geometry.Combine(_pGeom, Geometry.Empty, GeometryCombineMode.Union,
                        new TranslateTransform(_draggingDelta.X, _draggingDelta.Y)));
                }
                _draggingDelta = new Vector();
            }

            if (drawingCanvas.IsMouseCaptured)
            {
                drawingCanvas.ReleaseMouseCapture();
            }
        }

        /// <summary>
        /// Ends the drawing of a rectangle, an ellipse, a line or a cut. A shape without size is
        /// dropped.
        /// </summary>
        private void DrawingCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Point position = e.GetPosition(drawingCanvas);

            if (isRectangleShapeDrawing && drawingPath != null && rectangleGeometry != null)
            {
                var path = drawingPath;
                bool hasSize = rectangleGeometry.Rect.Width > 0 && rectangleGeometry.Rect.Height > 0;
                drawingPath = null;
                rectangleGeometry = null;
                drawingCanvas.Children.Remove(path);
                if (hasSize)
                {
                    ProcessRectShape(path);
                }
            }
            else if (isEllipseShapeDrawing && drawingPath != null && ellipseGeometry != null)
            {
                var path = drawingPath;
                bool hasSize = ellipseGeometry.RadiusX > 0 && ellipseGeometry.RadiusY > 0;
                drawingPath = null;
                ellipseGeometry = null;
                drawingCanvas.Children.Remove(path);
                if (hasSize)
                {
                    ellipsePaths.Add(path);
                    ProcessEllipseShape(path);
                }
            }
            else if (isLineShapeDrawing && drawingPath?.Tag is Line line)
            {
                var path = drawingPath;
                drawingPath = null;
                if (line.X1 != line.X2 || line.Y1 != line.Y2)
                {
                    ProcessLineShape(path);
                }
                else
                {
                    drawingCanvas.Children.Remove(line);
                }
            }
            else if (isDrawingCutShape)
            {
                isDrawingCutShape = false;
                cutEndPoint = position;
                if (temporaryCutPath != null)
                {
                    drawingCanvas.Children.Remove(temporaryCutPath);
                    temporaryCutPath = null;
                }
                if (cutStartPoint != cutEndPoint)
                {
                    CreateCutShape(cutStartPoint, cutEndPoint);
                }
            }
        }

        /// <summary>
        /// The right button drops what is being drawn: the polygon in progress, the preview shape,
        /// the cut preview or the ruler.
        /// </summary>
        private void DrawingCanvas_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (isPolygonShapeDrawing && currentPolygon != null)
            {
                RemovePolygonGuideLine();
                drawingCanvas.Children.Remove(currentPolygon);
                currentPolygon = null;
                polygonPoints = new List<Point>();
            }

            if (drawingPath != null)
            {
                drawingCanvas.Children.Remove(drawingPath);
                if (drawingPath.Tag is Line line)
                {
                    drawingCanvas.Children.Remove(line);
                }
                drawingPath = null;
                rectangleGeometry = null;
                ellipseGeometry = null;
            }

            if (isDrawingCutShape)
            {
                isDrawingCutShape = false;
                drawingCanvas.Children.Remove(temporaryCutPath);
                temporaryCutPath = null;
            }

            if (isRulerDrawing)
            {
                RemoveRulerLine();
                rulerClickCount = 0;
            }

            if (drawingCanvas.IsMouseCaptured)
            {
                drawingCanvas.ReleaseMouseCapture();
            }
        }

        private Path CreatePreviewPath(Geometry geometry)
        {
            var path = new Path
            {
                Data = geometry,
                Stroke = Brushes.Black,
                StrokeThickness = 1,
                Fill = fillColor,
                Opacity = 0.5,
                Tag = Guid.NewGuid().ToString()
            };
            drawingCanvas.AddUserDrawing(path, 20);
            return path;
        }

        /// <summary>
        /// The first click starts the polygon; every click adds a corner, and a guide line follows
        /// the mouse from the last corner.
        /// </summary>
        private void AddPolygonPoint(Point position)
        {
            if (currentPolygon == null)
            {
                polygonPoints = new List<Point>();
                currentPolygon = new Polygon
                {
                    Stroke = Brushes.Black,
                    StrokeThickness = 1,
                    Fill = fillColor,
                    Opacity = 0.5
                };
                drawingCanvas.AddUserDrawing(currentPolygon, 20);
            }

            polygonPoints.Add(position);
            currentPolygon.Points = new PointCollection(polygonPoints);

            RemovePolygonGuideLine();
            polygonGuideLine = new Line
            {
                X1 = position.X,
                Y1 = position.Y,
                X2 = position.X,
                Y2 = position.Y,
                Stroke = Brushes.Black,
                StrokeThickness = currentRulerLineThickness,
                StrokeDashArray = new DoubleCollection { 2, 2 },
                IsHitTestVisible = false
            };
            drawingCanvas.AddUserDrawing(polygonGuideLine, 20);
        }

        /// <summary>
        /// Closes the polygon from its corners and adds it to the current shape. With fewer than
        /// three corners there is no polygon and it is dropped. onCanvas tells that the polygon
        /// was drawn with the mouse, so its preview and guide line are on the canvas.
        /// </summary>
        private void CompletePolygonDrawing(bool onCanvas)
        {
            if (onCanvas)
            {
                RemovePolygonGuideLine();
                if (currentPolygon != null)
                {
                    drawingCanvas.Children.Remove(currentPolygon);
                }
            }

            // A double-click adds its position twice, once per click.
            var corners = new List<Point>();
            foreach (var point in polygonPoints)
            {
                if (corners.Count == 0 || !IsPointNear(corners[corners.Count - 1], point))
                {
                    corners.Add(point);
                }
            }

            var fill = currentPolygon?.Fill ?? fillColor;
            currentPolygon = null;
            polygonPoints = new List<Point>();

            if (corners.Count < 3)
                return;

            var figure = new PathFigure
            {
                StartPoint = corners[0],
                IsClosed = true,
                IsFilled = true
            };
            figure.Segments.Add(new PolyLineSegment(corners.Skip(1), true));

            var geometry = new PathGeometry();
            geometry.Figures.Add(figure);

            var path = new Path
            {
                Data = geometry,
                Stroke = Brushes.Black,
                StrokeThickness = 1,
                Fill = fill,
                Opacity = 0.7,
                Tag = Guid.NewGuid().ToString()
            };
            polygonPaths.Add(path);
            ProcessNewGeometry(path);
        }

        /// <summary>
        /// Two clicks measure: the first sets the start, the second the end; the length is shown
        /// in the unit of the view.
        /// </summary>
        private void HandleRulerClick(Point position)
        {
            rulerClickCount++;

            if (rulerClickCount == 1)
            {
                RemoveRulerLine();

                startRulerEllipse = CreateRulerEllipse(position);
                rulerLine = new Line
                {
                    X1 = position.X,
                    Y1 = position.Y,
                    X2 = position.X,
                    Y2 = position.Y,
                    Stroke = Brushes.Green,
                    StrokeThickness = currentRulerLineThickness,
                    IsHitTestVisible = false,
                    Tag = RulerLineTag
                };
                drawingCanvas.AddUserDrawing(rulerLine, 6);
                isRulerLineDrawing = true;
            }
            else
            {
                rulerLine.X2 = position.X;
                rulerLine.Y2 = position.Y;
                endRulerEllipse = CreateRulerEllipse(position);
                isRulerLineDrawing = false;

                currentLineLength = GetRulerLength();
                UpdateRulerLengthLabel(position, currentLineLength);
                rulerClickCount = 0;
            }
        }

        private Ellipse CreateRulerEllipse(Point center)
        {
            double size = currentRulerLineThickness * 4;
            var ellipse = new Ellipse
            {
                Width = size,
                Height = size,
                Fill = Brushes.Green,
                IsHitTestVisible = false,
                Tag = RulerStartTag
            };
            Canvas.SetLeft(ellipse, center.X - size / 2);
            Canvas.SetTop(ellipse, center.Y - size / 2);
            drawingCanvas.AddUserDrawing(ellipse, 6);
            return ellipse;
        }

        /// <summary>
        /// Length of the ruler line in millimetres, or in inches in the imperial unit.
        /// </summary>
        private double GetRulerLength()
        {
            double pixels = (new Point(rulerLine.X2, rulerLine.Y2) - new Point(rulerLine.X1, rulerLine.Y1)).Length;
            return CurrentUnit == MeasurmentUnit.Millimeter ? drawingCanvas.ConvertToMillimeter(pixels) : drawingCanvas.ConvertToInch(pixels);
        }

        /// <summary>
        /// A click on a corner removes it; a click near an edge adds a corner there.
        /// </summary>
        private void AddOrRemovePoint(Point position)
        {
            if (_pGeom == null)
                return;

            var removal = FindBestRemovalLocation(_pGeom, position);
            if (removal.found)
            {
                RemovePointFromGeometry(removal.figIndex, removal.segIndex, removal.pointIndex, removal.removalType);
                return;
            }

            var geometry = _pGeom;
            var target = FindTargetSegmentAndIndex(geometry, position);
            if (target.segmentIndex < 0)
                return;

            // Corners are added to straight edges; curves are turned into straight pieces first.
            if (!(GetSegment(geometry, target.segmentIndex) is PolyLineSegment || GetSegment(geometry, target.segmentIndex) is LineSegment))
            {
                geometry = geometry.GetFlattenedPathGeometry();
                target = FindTargetSegmentAndIndex(geometry, position);
                if (target.segmentIndex < 0)
                    return;
            }

            ReDrawGeometry(InsertPointIntoGeometry(geometry, target.segmentIndex, target.insertIndex, position));
        }

        /// <summary>
        /// The segment at an index counted over all figures in order, as FindTargetSegmentAndIndex
        /// counts them.
        /// </summary>
        private PathSegment GetSegment(PathGeometry geometry, int segmentIndex)
        {
            return geometry.Figures.SelectMany(figure => figure.Segments).ElementAtOrDefault(segmentIndex);
        }

        private PathGeometry InsertPointIntoGeometry(PathGeometry geometry, int segmentIndex, int insertIndex, Point point)
        {
            var newGeometry = new PathGeometry();
            int currentSegmentIndex = 0;

            foreach (var figure in geometry.Figures)
            {
                var newFigure = new PathFigure
                {
                    StartPoint = figure.StartPoint,
                    IsClosed = figure.IsClosed,
                    IsFilled = figure.IsFilled
                };

                foreach (var segment in figure.Segments)
                {
                    if (currentSegmentIndex == segmentIndex && segment is PolyLineSegment polyLine)
                    {
                        var points = new PointCollection(polyLine.Points);
                        points.Insert(Math.Min(insertIndex, points.Count), point);
                        newFigure.Segments.Add(new PolyLineSegment(points, polyLine.IsStroked));
                    }
                    else if (currentSegmentIndex == segmentIndex && segment is LineSegment line)
                    {
                        newFigure.Segments.Add(new PolyLineSegment(new[] { point, line.Point }, line.IsStroked));
                    }
                    else
                    {
                        newFigure.Segments.Add(segment.Clone());
                    }
                    currentSegmentIndex++;
                }

                newGeometry.Figures.Add(newFigure);
            }

            return newGeometry;
        }

        #endregion

        #region Current shape

        private void ProcessRectShape(Path rectPath)
        {
            rectPaths.Add(rectPath);
            ProcessNewGeometry(rectPath);
        }

        /// <summary>
        /// The ellipse is turned into straight pieces, so its corners can be moved, added and
        /// removed like those of the other shapes.
        /// </summary>
        private void ProcessEllipseShape(Path ellipsePath)
        {
            ellipsePath.Data = ellipsePath.Data.GetFlattenedPathGeometry();
            ProcessNewGeometry(ellipsePath);
        }

        /// <summary>
        /// Adds a drawn or typed shape to the current shape of the selected field (the union of
        /// both) and shows the result.
        /// </summary>
        private void ProcessNewGeometry(Path path)
        {
            if (path?.Data == null)
                return;

            drawingCanvas.Children.Remove(path);
            _shapesOnCanvas.Add(path.Tag?.ToString());

            // Combining also applies the transforms of the shapes, such as a rectangle's rotation.
            combinedGeometry = Geometry.Combine(currentPath?.Data ?? Geometry.Empty, path.Data, GeometryCombineMode.Union, null);
            ReDrawGeometry((PathGeometry)combinedGeometry);
        }

        /// <summary>
        /// Makes the geometry the current shape: the shape the tools edit and that Accept stores
        /// in the selected field. With the arrow tool on, its corners get thumbs.
        /// </summary>
        private void ReDrawGeometry(PathGeometry geometry)
        {
            RemoveAllFinalGeometries();
            RemoveAllThumbs();
            RemoveAllControlLines();

            _pGeom = geometry;
            _completeGeometry = geometry;

            currentPath = new Path
            {
                Data = geometry,
                Stroke = Brushes.Black,
                StrokeThickness = 1,
                Fill = fillColor,
                Opacity = 0.8,
                Tag = FinalGeometryTag
            };
            drawingCanvas.AddUserDrawing(currentPath, 10);

            if (_renderThumbs)
            {
                AddThumbs(geometry);
            }
        }

        /// <summary>
        /// One thumb on every thumbPointStep-th point of a shape with many points (a field read
        /// from the sensor has one per ray), on every point otherwise.
        /// </summary>
        private void AddThumbs(PathGeometry geometry)
        {
            var points = GetGeometryPoints(geometry);
            int step = points.Count > thumbPointStep ? thumbPointStep : 1;

            for (int i = 0; i < points.Count; i += step)
            {
                var thumb = new QuavovikShapeThumb
                {
                    Tag = new ThumbTag { PointIndex = i },
                    Cursor = Cursors.SizeAll
                };
                thumb.ResizeThumb(zoomControl.Zoom);
                Canvas.SetLeft(thumb, points[i].X - thumb.Width / 2);
                Canvas.SetTop(thumb, points[i].Y - thumb.Height / 2);
                thumb.DragDelta += Thumb_DragDelta;
                thumb.DragCompleted += Thumb_DragCompleted;

                thumbs.Add(thumb);
                drawingCanvas.AddUserDrawing(thumb, 100);
            }

            // The handles of curves are joined to their curve points by control lines.
            if (step == 1)
            {
                foreach (var figure in geometry.Figures)
                {
                    Point current = figure.StartPoint;
                    foreach (var segment in figure.Segments)
                    {
                        if (segment is BezierSegment bezier)
                        {
                            DrawControlLine(bezier.Point1, current);
                            DrawControlLine(bezier.Point2, bezier.Point3);
                        }
                        else if (segment is PolyBezierSegment polyBezier)
                        {
                            for (int i = 0; i + 2 < polyBezier.Points.Count; i += 3)
                            {
                                DrawControlLine(polyBezier.Points[i], i == 0 ? current : polyBezier.Points[i - 1]);
                                DrawControlLine(polyBezier.Points[i + 1], polyBezier.Points[i + 2]);
                            }
                        }
                        current = GetSegmentEndPoint(segment, current);
                    }
                }
            }
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (!(sender is Thumb thumb) || !(thumb.Tag is ThumbTag thumbTag) || _pGeom == null)
                return;

            double left = Canvas.GetLeft(thumb) + e.HorizontalChange;
            double top = Canvas.GetTop(thumb) + e.VerticalChange;
            Canvas.SetLeft(thumb, left);
            Canvas.SetTop(thumb, top);

            // The geometry is changed in place, so the shape follows the thumb at once.
            MoveGeometryPoint(_pGeom, thumbTag.PointIndex, new Point(left + thumb.Width / 2, top + thumb.Height / 2));
            hasThumbDragged = true;
        }

        private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (hasThumbDragged && _pGeom != null)
            {
                hasThumbDragged = false;
                ReDrawGeometry(_pGeom);
            }
        }

        /// <summary>
        /// Every point of the geometry in drawing order: each figure's start, then the points of
        /// its segments, handles of curves included. MoveGeometryPoint counts the same way.
        /// </summary>
        private List<Point> GetGeometryPoints(PathGeometry geometry)
        {
            var points = new List<Point>();
            foreach (var figure in geometry.Figures)
            {
                points.Add(figure.StartPoint);
                foreach (var segment in figure.Segments)
                {
                    switch (segment)
                    {
                        case PolyLineSegment polyLine:
                            points.AddRange(polyLine.Points);
                            break;
                        case LineSegment line:
                            points.Add(line.Point);
                            break;
                        case BezierSegment bezier:
                            points.Add(bezier.Point1);
                            points.Add(bezier.Point2);
                            points.Add(bezier.Point3);
                            break;
                        case PolyBezierSegment polyBezier:
                            points.AddRange(polyBezier.Points);
                            break;
                    }
                }
            }
            return points;
        }

        private void MoveGeometryPoint(PathGeometry geometry, int pointIndex, Point newPoint)
        {
            int index = 0;
            foreach (var figure in geometry.Figures)
            {
                if (index++ == pointIndex)
                {
                    figure.StartPoint = newPoint;
                    return;
                }

                foreach (var segment in figure.Segments)
                {
                    switch (segment)
                    {
                        case PolyLineSegment polyLine:
                            if (pointIndex < index + polyLine.Points.Count)
                            {
                                polyLine.Points[pointIndex - index] = newPoint;
                                return;
                            }
                            index += polyLine.Points.Count;
                            break;
                        case LineSegment line:
                            if (index++ == pointIndex)
                            {
                                line.Point = newPoint;
                                return;
                            }
                            break;
                        case BezierSegment bezier:
                            if (pointIndex == index) { bezier.Point1 = newPoint; return; }
                            if (pointIndex == index + 1) { bezier.Point2 = newPoint; return; }
                            if (pointIndex == index + 2) { bezier.Point3 = newPoint; return; }
                            index += 3;
                            break;
                        case PolyBezierSegment polyBezier:
                            if (pointIndex < index + polyBezier.Points.Count)
                            {
                                polyBezier.Points[pointIndex - index] = newPoint;
                                return;
                            }
                            index += polyBezier.Points.Count;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The distance the sensor must store for each of its rays: from the canvas centre to the
        /// farthest point where the ray crosses the outline of the geometry, in millimetres; 0
        /// where the ray misses it. stepDegrees is the angle between rays (0.4 gives 689 rays,
        /// 0.2 gives 1377). The rays are kept in lineGeometries and the points hit in
        /// combinedPoints.
        /// </summary>
        private List<int> DrawLinesForSensor(Geometry geometry, double stepDegrees)
        {
            var values = new List<int>();
            lineGeometries = new List<LineGeometry>();
            combinedPoints = new List<Point>();

            if (geometry == null)
                return values;

            // The outline as straight edges, each figure closed back to its start.
            var edges = new List<(Point Start, Point End)>();
            foreach (var figure in geometry.GetFlattenedPathGeometry().Figures)
            {
                var outline = new List<Point> { figure.StartPoint };
                foreach (var segment in figure.Segments)
                {
                    if (segment is PolyLineSegment polyLine)
                        outline.AddRange(polyLine.Points);
                    else if (segment is LineSegment line)
                        outline.Add(line.Point);
                }
                for (int i = 0; i < outline.Count; i++)
                {
                    edges.Add((outline[i], outline[(i + 1) % outline.Count]));
                }
            }

            int rayCount = (int)Math.Round(ScanRangeDegrees / stepDegrees) + 1;
            for (int i = 0; i < rayCount; i++)
            {
                double angle = (FirstRayAngleDegrees + i * stepDegrees) * Math.PI / 180;
                Point rayEnd = _centerCanvas + RayLength * new Vector(Math.Cos(angle), Math.Sin(angle));
                lineGeometries.Add(new LineGeometry(_centerCanvas, rayEnd));

                double farthest = 0;
                Point farthestPoint = _centerCanvas;
                foreach (var edge in edges)
                {
                    Point? intersection = GetLineIntersection(_centerCanvas, rayEnd, edge.Start, edge.End);
                    if (intersection.HasValue)
                    {
                        double distance = DistanceFromOrigin(intersection.Value, _centerCanvas);
                        if (distance > farthest)
                        {
                            farthest = distance;
                            farthestPoint = intersection.Value;
                        }
                    }
                }

                combinedPoints.Add(farthestPoint);
                values.Add(AntiCollisionGeometryConverter.ConvertToMilimeter(farthest));
            }

            listOfPoints = values;
            return values;
        }

        #endregion

        #region Radar plot

        /// <summary>
        /// Draws the latest scan of the sensor around the canvas centre, angle 0 straight up and
        /// positive angles clockwise, reflected while the view is mirrored. Any earlier plot is
        /// replaced; nothing is drawn while the plot is switched off or without a complete scan.
        /// </summary>
        private void DrawRadarPlot()
        {
            if (!_isRadarPlotVisible || _viewModel == null)
                return;

            var distances = _viewModel.Distances;
            var angles = _viewModel.Angles;
            if (distances == null || angles == null || distances.Count == 0 || distances.Count != angles.Count)
                return;

            RemoveRadarPlot();

            var radarPlotFigure = new PathFigure
            {
                StartPoint = _centerCanvas,
                IsClosed = true
            };

            var points = new PointCollection();
            for (int i = 0; i < distances.Count; i++)
            {
                double angle = angles[i] * (IsMirrored ? -1 : 1);
                double distanceInPixels = drawingCanvas.ConvertToPixels(distances[i]);
                double angleInRadians = (angle - 90) * (Math.PI / 180.0);
                points.Add(new Point(_centerCanvas.X + distanceInPixels * Math.Cos(angleInRadians),
                                     _centerCanvas.Y + distanceInPixels * Math.Sin(angleInRadians)));
            }
            radarPlotFigure.Segments.Add(new PolyLineSegment(points, true));

            var radarPlotGeometry = new PathGeometry();
            radarPlotGeometry.Figures.Add(radarPlotFigure);
            var radarPlotPath = new Path
            {
                Data = radarPlotGeometry,
                StrokeThickness = 1,
                IsHitTestVisible = false,
                Tag = "radarPlot"
            };
            radarPlotPath.SetResourceReference(Shape.FillProperty, "FillAntiColGraphColor");
            radarPlotPath.SetResourceReference(Shape.StrokeProperty, "LineAntiColGraphColor");

            drawingCanvas.AddRadarDrawing(radarPlotPath);
        }

        #endregion

        #region Removal helpers

        /// <summary>
        /// Removes the field shapes, the control lines and the thumbs; the current shape, the
        /// ruler and the radar plot stay.
        /// </summary>
        private void ClearCanvas()
        {
            drawingCanvas.ClearDrawings();
            thumbs.Clear();
            controlPointThumbs.Clear();
        }

        private void RemoveAllThumbs()
        {
            foreach (var thumb in drawingCanvas.Children.OfType<Thumb>().ToList())
            {
                drawingCanvas.Children.Remove(thumb);
            }
            thumbs.Clear();
            controlPointThumbs.Clear();
        }

        private void RemoveAllControlLines()
        {
            RemoveChildren<Line>(line => line.Tag?.ToString() == "ControlLine");
        }

        private void RemoveAllCombinedShapes()
        {
            RemoveChildren<Path>(path => path.Tag?.ToString() == CombinedShapeTag);
        }

        private void RemoveAllFinalGeometries()
        {
            RemoveChildren<Path>(path => path.Tag?.ToString() == FinalGeometryTag);
        }

        private void RemoveAllFieldSetCollectionShapes()
        {
            RemoveChildren<Path>(path => path.Tag?.ToString().StartsWith(FieldShapeTagPrefix) == true);
        }

        private void RemovePolygonGuideLine()
        {
            if (polygonGuideLine != null)
            {
                drawingCanvas.Children.Remove(polygonGuideLine);
                polygonGuideLine = null;
            }
        }

        /// <summary>
        /// Removes the ruler with its end marks and its length label.
        /// </summary>
        private void RemoveRulerLine()
        {
            drawingCanvas.Children.Remove(rulerLine);
            drawingCanvas.Children.Remove(startRulerEllipse);
            drawingCanvas.Children.Remove(endRulerEllipse);
            if (rulerLengthLabel?.Parent is Border labelContainer)
            {
                drawingCanvas.Children.Remove(labelContainer);
            }

            rulerLine = null;
            startRulerEllipse = null;
            endRulerEllipse = null;
            rulerLengthLabel = null;
            isRulerLineDrawing = false;
            currentLineLength = 0;
        }

        private void RemoveChildren<T>(Func<T, bool> predicate) where T : UIElement
        {
            foreach (var element in drawingCanvas.Children.OfType<T>().Where(predicate).ToList())
            {
                drawingCanvas.Children.Remove(element);
            }
        }

        #endregion
    }
}
