using AnticollisionDataModel.Models;
using AnticollisionDataVisualization.Views;
using AnticollisionDeviceConfiguration.Events;
using GallaVik;
using PelroVo;
using Quavovik.ZoomControl;
using CustomInteractiveMessageBoxPopup.ViewModels;
using DeviceTeachIn;
using FormatFormWindow.Models;
using LanguageSupport.Properties;
using Microsoft.Practices.Unity;
using Prism.Events;
using Prism.Unity;
using GallaVik.Enum;
using AntiCollision.Enum;
using AnticollisionsystemEvents;
using RawdataDataVisualization.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using GallaVik.GlobalVariables;
using FormatFormWindow.Views;
using Prism.Regions;

namespace AnticollisionDataVisualization.Views
{
    public partial class AnticollisionFieldsettingView : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Orders points that lie on the rectangle's edges into one run around the border and
        /// inserts corner points between edges. A point counts as on an edge when it is within 1e-3
        /// of it. Points on no edge are dropped, and a point at a corner can appear in two edge
        /// lists.
        /// </summary>
        private List<System.Windows.Point> GetPointsWithCorners(List<Point> points, Rect rectangleBounds)
        {
            var resultPoints = new List<Point>();

            // Each edge is sorted so its points follow in the order the run walks the border: left
            // by rising Y, top by rising X, right by falling Y, bottom by falling X.
            var leftPoints = points.Where(p => Math.Abs(p.X - rectangleBounds.Left) < 1e-3).OrderBy(p => p.Y).ToList();
            var rightPoints = points.Where(p => Math.Abs(p.X - rectangleBounds.Right) < 1e-3).OrderByDescending(p => p.Y).ToList();
            var topPoints = points.Where(p => Math.Abs(p.Y - rectangleBounds.Top) < 1e-3).OrderBy(p => p.X).ToList();
            var bottomPoints = points.Where(p => Math.Abs(p.Y - rectangleBounds.Bottom) < 1e-3).OrderByDescending(p => p.X).ToList();

            if (leftPoints.Any()) resultPoints.Add(new Point(rectangleBounds.Left, rectangleBounds.Bottom));
            resultPoints.AddRange(leftPoints);
            if (topPoints.Any()) resultPoints.Add(new Point(rectangleBounds.Left, rectangleBounds.Top));
            resultPoints.AddRange(topPoints);
            // This corner is only added when the right edge has points.
            if (rightPoints.Any()) resultPoints.Add(new Point(rectangleBounds.Right, rectangleBounds.Top));
            resultPoints.AddRange(rightPoints);
            // The bottom-right corner is added when the bottom edge has points.
            if (bottomPoints.Any()) resultPoints.Add(new Point(rectangleBounds.Right, rectangleBounds.Bottom));
            resultPoints.AddRange(bottomPoints);

            return resultPoints;
        }
        private double DistanceFromOrigin(Point p, Point origin) =>
            Math.Sqrt(Math.Pow(p.X - origin.X, 2) + Math.Pow(p.Y - origin.Y, 2));

        private void VisualizeIntersection(Point point, Brush brush, double WidthHeight)
        {
            Brush fillbrush = brush;
            var ellipse = new Ellipse
            {
                Width = WidthHeight,
                Height = WidthHeight,
                Fill = fillbrush
            };

            Canvas.SetLeft(ellipse, point.X);
            Canvas.SetTop(ellipse, point.Y);
            Panel.SetZIndex(ellipse, 10000);
            drawingCanvas.Children.Add(ellipse);
        }

        /// <summary>
        /// Returns the point where segment 1 meets segment 2, or null when they do not touch. Both
        /// inputs are finite segments, not infinite lines, so an intersection past either end is
        /// rejected.
        /// </summary>
        private Point? GetLineIntersection(
    Point line1Start, Point line1End,
    Point line2Start, Point line2End)
        {
            double xdelta1 = line1End.X - line1Start.X;
            double ydelta1 = line1End.Y - line1Start.Y;
            double xdelta2 = line2End.X - line2Start.X;
            double ydelta2 = line2End.Y - line2Start.Y;

            // 2D cross product of the two direction vectors; zero (within 1e-8) means the segments
            // are parallel or one has zero length.
            double denominator = xdelta1 * ydelta2 - ydelta1 * xdelta2;

            // Parallel lines
            if (Math.Abs(denominator) < 1e-8)
            {
                // Cross product of the offset between start points with direction 1; nonzero means
                // the parallel segments lie on different lines and can never meet.
                double crossProduct = (line2Start.X - line1Start.X) * ydelta1 -
                                      (line2Start.Y - line1Start.Y) * xdelta1;

                if (Math.Abs(crossProduct) > 1e-8)
                    return null;

                // Check if overlapping segments
                double dot1 = xdelta1 * xdelta1 + ydelta1 * ydelta1;
                // Segment 1 has zero length, so there is no direction to project onto and the
                // overlap test below would divide by zero.
                if (dot1 < 1e-8) return null;

                // Projects both ends of segment 2 onto segment 1 as parameters along it, where 0
                // is line1Start and 1 is line1End. For example, line1 (0,0)-(10,0) and line2
                // (5,0)-(15,0) give t0 = 0.5 and t1 = 1.5.
                double t0 = ((line2Start.X - line1Start.X) * xdelta1 + (line2Start.Y - line1Start.Y) * ydelta1) / dot1;
                double t1 = ((line2End.X - line1Start.X) * xdelta1 + (line2End.Y - line1Start.Y) * ydelta1) / dot1;

                double tMin = Math.Min(t0, t1);
                double tMax = Math.Max(t0, t1);

                // Clips the projected range to segment 1. In the example above the overlap is
                // [0.5, 1].
                double tStart = Math.Max(0, tMin);
                double tEnd = Math.Min(1, tMax);

                // No shared stretch after clipping, so collinear segments that only lie end to end
                // with a gap return null.
                if (tEnd + 1e-8 < tStart)
                    return null;

                // For an overlap only one point is returned, at the far end of the shared range (t
                // = 1 in the example, giving (10,0)), not a whole segment.
                double tClamped = Math.Max(0, Math.Min(1, tEnd));
                return new Point(
                    line1Start.X + tClamped * xdelta1,
                    line1Start.Y + tClamped * ydelta1);
            }

            // Compute intersection point for non-parallel lines
            double xdiff = line2Start.X - line1Start.X;
            double ydiff = line2Start.Y - line1Start.Y;

            // t is the parameter along segment 1 and u the parameter along segment 2; both must
            // fall in [0, 1] for the hit to lie on both segments.
            double t = (xdiff * ydelta2 - ydiff * xdelta2) / denominator;
            double u = (xdiff * ydelta1 - ydiff * xdelta1) / denominator;

            // The 1e-8 slack keeps hits exactly at shared endpoints or vertices from being lost to
            // rounding.
            if (t >= -1e-8 && t <= 1 + 1e-8 && u >= -1e-8 && u <= 1 + 1e-8)
            {
                double x = line1Start.X + t * xdelta1;
                double y = line1Start.Y + t * ydelta1;
                return new Point(x, y);
            }

            return null;
        }
        private bool IsBetween(double a, double b, double value)
        {
            return value >= Math.Min(a, b) && value <= Math.Max(a, b);
        }
        /// <summary>
        /// Unlike IsBetween, this allows 1e-4 of slack on each axis so that points computed by
        /// intersection, which carry rounding error, still count as on the segment.
        /// </summary>
        private bool IsWithinBounds(double x, double y, Point p1, Point p2)
        {
            bool withinX = x >= Math.Min(p1.X, p2.X) - 1e-4 && x <= Math.Max(p1.X, p2.X) + 1e-4;
            bool withinY = y >= Math.Min(p1.Y, p2.Y) - 1e-4 && y <= Math.Max(p1.Y, p2.Y) + 1e-4;
            return withinX && withinY;
        }
        /// <summary>
        /// Blocks cut, copy and paste on the element this handler is attached to. Marking the event
        /// handled stops the command from being offered further up the tree.
        /// </summary>
        private void HandleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Cut ||
                  e.Command == ApplicationCommands.Copy ||
                  e.Command == ApplicationCommands.Paste)
            {
                e.CanExecute = false;
                e.Handled = true;
            }
        }
        private void NumericTextBoxInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Each composed character is tested on its own, not the whole box text. Digits and '-'
            // pass; '.' never matches this pattern, so the decimal-point check below never runs.
            Regex regex = new Regex(@"^(|-?([0-9]{0,3}))$"); // Regex to validate numeric input
            if (regex.IsMatch(e.Text))
            {
                if (!(e.Text == "." && ((System.Windows.Controls.TextBox)sender).Text.Contains(e.Text)))
                {
                    e.Handled = false; // Allow input
                    return;
                }
            }
            e.Handled = true; // Prevent invalid input
        }


        /// <summary>
        /// The MDI toggle only opens the radar plot and leaves the current tool and the other
        /// buttons alone. Every other button first clears the other tools and any polygon in
        /// progress.
        /// </summary>
        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            var toggleButton = sender as ToggleButton;

            // Buttons are told apart by their XAML Name, so renaming a button in XAML silently
            // cuts it off from this switch.
            if (toggleButton.Name == "btnToggleMDI")
            {
                // Show the radar plot and toggle menus
                _isRadarPlotVisible = true;
                ShowRadarPlot();
                return;
            }
            ResetAllButtonStatesExceptSafe(toggleButton.Name);
            ResetPolygonShapeDrawing();
            // A new toast control is made on every check but is only shown for the tools that put
            // it into PopupToolInfoContainer.
            TimedUserControl timedUserControl = new TimedUserControl();
            switch (toggleButton.Name)
            {
                case "btnArrow":
                    isArrowSelected = true;
                    _renderThumbs = true;
                    zoomControl.IsPanning = false;
                    drawingCanvas.Cursor = Cursors.Arrow;
                    LastDrawingToolSelected = null;
                    ClearCanvas();
                    // Redraws every stored shape at 0.7 opacity once the canvas is cleared, so the
                    // arrow tool can select them.
                    foreach (var node in _nodes)
                    {
                        ShowAllShapes(node, 0.7);
                    }
                    break;

                case "btnPointAddRemove":
                    timedUserControl.LabelText = LanguageSupport.Properties.Resources.TOOLTIP_ADDREMOVE_POINT;
                    PopupToolInfoContainer.Margin = new Thickness(GetButtonXPosition(btnPointAddRemove), 0, 0, 0);
                    PopupToolInfoContainer.Children.Clear();
                    PopupToolInfoContainer.Children.Add(timedUserControl);

                    isPointAddingRemoving = true;
                    zoomControl.IsPanning = false;
                    drawingCanvas.Cursor = Cursors.Cross;
                    LastDrawingToolSelected = null;
                    break;

                case "btnPanCanvas":
                    zoomControl.IsPanning = true;
                    drawingCanvas.Cursor = Cursors.Hand;
                    LastDrawingToolSelected = null;
                    break;

                case "drawingToolLine":
                    isLineShapeDrawing = true;
                    zoomControl.IsPanning = false;
                    drawingCanvas.Cursor = Cursors.Cross;
                    break;

                case "drawingToolPolygon":
                    // The hint toast is shown only when this tool was not the last one used, so
                    // picking the same tool again does not repeat it.
                    if (LastDrawingToolSelected != "drawingToolPolygon")
                    {
                        timedUserControl.LabelText = LanguageSupport.Properties.Resources.TOAST_POLYGON_SELECTION;
                        PopupToolInfoContainer.Margin = new Thickness(GetButtonXPosition(drawingToolPolygon), 0, 0, 0);
                        PopupToolInfoContainer.Children.Clear();
                        PopupToolInfoContainer.Children.Add(timedUserControl);
                    }


                    isPolygonShapeDrawing = true;
                    zoomControl.IsPanning = false;
                    drawingCanvas.Cursor = Cursors.Cross;
                    break;

                case "drawingToolRectangle":
                    if (LastDrawingToolSelected != "drawingToolRectangle")
                    {
                        timedUserControl.LabelText = LanguageSupport.Properties.Resources.TOAST_RECTANGLE_SELECTION;
                        PopupToolInfoContainer.Margin = new Thickness(GetButtonXPosition(drawingToolRectangle), 0, 0, 0);
                        PopupToolInfoContainer.Children.Clear();
                        PopupToolInfoContainer.Children.Add(timedUserControl);
                    }

                    isRectangleShapeDrawing = true;
                    zoomControl.IsPanning = false;
                    drawingCanvas.Cursor = Cursors.Cross;
                    break;

                case "drawingToolEllipse":
                    if (LastDrawingToolSelected != "drawingToolEllipse")
                    {
                        timedUserControl.LabelText = LanguageSupport.Properties.Resources.TOAST_ELLIPSE_SELECTION;
                        PopupToolInfoContainer.Margin = new Thickness(GetButtonXPosition(drawingToolEllipse), 0, 0, 0);
                        PopupToolInfoContainer.Children.Clear();
                        PopupToolInfoContainer.Children.Add(timedUserControl);
                    }

                    isEllipseShapeDrawing = true;
                    zoomControl.IsPanning = false;
                    drawingCanvas.Cursor = Cursors.Cross;
                    break;

                case "drawingToolCutShape":
                    isCuttingMode = true;
                    zoomControl.IsPanning = false;
                    drawingCanvas.Cursor = Cursors.Cross;
                    break;

                case "RulerBtn":
                    rulerDistanceLabel.Visibility = Visibility.Visible;
                    RemoveAllThumbs();
                    isRulerDrawing = true;
                    // Restarts the two-click ruler measurement from the first click.
                    rulerClickCount = 0;
                    zoomControl.IsPanning = false;
                    drawingCanvas.Cursor = Cursors.Cross;
                    break;
                case "MirrorBtn":
                    Mirror();

                    break;
            }
        }

        private double GetButtonXPosition(ToggleButton button)
        {
            return button.TranslatePoint(new Point(0, 0), this).X;
        }
        /// <summary>
        /// Both checking and unchecking the mirror button call Mirror, so every click mirrors.
        /// </summary>
        private void ToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            var toggleButton = sender as ToggleButton;
            switch (toggleButton.Name)
            {
                case "btnToggleMDI":
                    _isRadarPlotVisible = false;
                    HideRadarPlot();
                    break;
                case "drawingToolPolygon":
                    if (!_isResettingProgrammatically) ResetAllButtonStates();
                    PopupToolInfoContainer.Children.Clear();
                    break;
                case "drawingToolRectangle":
                    if (!_isResettingProgrammatically) ResetAllButtonStates();
                    PopupToolInfoContainer.Children.Clear();
                    break;
                case "drawingToolEllipse":
                    if (!_isResettingProgrammatically) ResetAllButtonStates();
                    PopupToolInfoContainer.Children.Clear();
                    break;
                case "btnArrow":
                    isArrowSelected = false;
                    _renderThumbs = false;
                    RemoveAllThumbs();
                    RemoveAllControlLines();
                    break;
                case "RulerBtn":
                    rulerDistanceLabel.Visibility = Visibility.Collapsed;
                    isRulerDrawing = false;
                    isRulerLineDrawing = false;
                    RemoveRulerLine();
                    drawingCanvas.Cursor = Cursors.Arrow;
                    zoomControl.IsPanning = true;
                    break;
                case "MirrorBtn":
                    Mirror();
                    break;
                default:
                    // Unchecks caused by ResetAllButtonStatesExceptSafe are ignored here. Without
                    // this guard, each button it clears would trigger a full reset that also
                    // unchecks the button being turned on.
                    if (!_isResettingProgrammatically)
                    {
                        ResetAllButtonStates();
                    }
                    break;
            }
        }

        /// <summary>
        /// Unchecks every tool but the named one and clears every mode flag, including the named
        /// tool's own; the caller sets that flag again afterwards. The flag stays set for the whole
        /// time so the Unchecked handler can tell these changes apart from the user's. The finally
        /// block makes sure the flag is cleared even if a handler throws.
        /// </summary>
        private void ResetAllButtonStatesExceptSafe(string exceptButtonName)
        {
            _isResettingProgrammatically = true;
            try
            {
                if (exceptButtonName != "btnArrow") btnArrow.IsChecked = false;
                if (exceptButtonName != "btnPointAddRemove") btnPointAddRemove.IsChecked = false;
                if (exceptButtonName != "btnPanCanvas") btnPanCanvas.IsChecked = false;
                if (exceptButtonName != "drawingToolLine") drawingToolLine.IsChecked = false;
                if (exceptButtonName != "drawingToolPolygon") drawingToolPolygon.IsChecked = false;
                if (exceptButtonName != "drawingToolEllipse") drawingToolEllipse.IsChecked = false;
                if (exceptButtonName != "drawingToolRectangle") drawingToolRectangle.IsChecked = false;
                if (exceptButtonName != "drawingToolCutShape") drawingToolCutShape.IsChecked = false;
                if (exceptButtonName != "RulerBtn") RulerBtn.IsChecked = false;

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
            finally
            {
                _isResettingProgrammatically = false;
            }
        }


        /// <summary>
        /// Stores the accepted shape on the selected field set and turns it into per-angle sensor
        /// values. Field type 1 samples every 0.4 degrees; types 2 and 3 use RayStepDegrees. Any
        /// other type stores an empty list.
        /// </summary>
        private void acceptDrawingBtn_Click(object sender, RoutedEventArgs e)
        {
            if (_pGeom != null)
            {
                selectedFieldSet.Shape = _pGeom;
                var values = new List<int>();
                values.Clear();
                if (selectedFieldSet.FieldType == 1)
                {
                    // This samples _completeGeometry, while the field's Shape and ValidateDrawing
                    // use _pGeom.
                    values = DrawLinesForSensor(_completeGeometry, 0.4);
                }
                else if (selectedFieldSet.FieldType == 2 || selectedFieldSet.FieldType == 3)
                {
                    values = DrawLinesForSensor(_completeGeometry, RayStepDegrees);
                }
                selectedFieldSet.SensorPoints = values;
                // Two events are published: SelectedFieldSetInfo, then DrawingValidatedEvent.
                // ValidateDrawing publishes only the second one.
                _eventAggregator.GetEvent<SelectedFieldSetInfo>().Publish(selectedFieldSet);
                _eventAggregator.GetEvent<DrawingValidatedEvent>().Publish(selectedFieldSet);
                ResetCanvas();
                foreach (var node in _nodes)
                {
                    ShowAllShapes(node, 0.7);
                }

                CustomInteractiveMessageBoxPopup.ViewModels.MessageWindowViewModel.MsgShow(LanguageSupport.Properties.Resources.ANTICOLLISION_FIELDS_DRAWING_SHAPE_ADDED, GallaVik.Enum.MessagePopupButtonTypes.OkOnly, GallaVik.Enum.MessagePopupTypes.Information, null, null, null);
            }
        }
        /// <summary>
        /// Same conversion as the accept button, but with no confirmation message and no
        /// SelectedFieldSetInfo event. It also records the result in the shape history.
        /// </summary>
        private void ValidateDrawing()
        {
            if (_pGeom != null)
            {
                selectedFieldSet.Shape = _pGeom;
                var values = new List<int>();
                values.Clear();
                if (selectedFieldSet.FieldType == 1)
                {
                    values = DrawLinesForSensor(_pGeom, 0.4);
                }
                else if (selectedFieldSet.FieldType == 2 || selectedFieldSet.FieldType == 3)
                {
                    values = DrawLinesForSensor(_pGeom, RayStepDegrees);
                }
                selectedFieldSet.SensorPoints = values;
                _eventAggregator.GetEvent<DrawingValidatedEvent>().Publish(selectedFieldSet);
                ResetCanvas();
                foreach (var node in _nodes)
                {
                    ShowAllShapes(node, 0.7);
                }
                AddShapeToHistory();
            }
        }
        /// <summary>
        /// Detaches the shape and zeroes the sensor values while keeping their count, so the number
        /// of angles stays the same. History is recorded even when there was no shape.
        /// </summary>
        private void ClearFieldSetContent(ChildNode childNode)
        {
            if (childNode.Shape != null)
            {
                childNode.Shape.Clone().Clear();
                childNode.Shape = null;
                if (childNode.SensorPoints != null)
                {
                    if (!childNode.SensorPoints.All(point => point == 0))
                    {
                        // The list is only replaced when some value is nonzero, so an already
                        // all-zero list keeps the same instance.
                        childNode.SensorPoints = childNode.SensorPoints.Select(x => 0).ToList();
                    }
                }

            }
            AddShapeToHistory();
        }
        /// <summary>
        /// Clears every selected child field in all nodes, redraws the rest, and re-enables the
        /// Apply button for the device editor.
        /// </summary>
        private void rejectDrawingBtn_Click(object sender, RoutedEventArgs e)
        {
            foreach (var node in _nodes)
            {
                foreach (var childNode in node.Children)
                {
                    if (childNode.IsSelected)
                    {
                        ClearFieldSetContent(childNode);
                    }
                }
            }
            ResetCanvas();
            foreach (var node in _nodes)
            {
                ShowAllShapes(node, 0.7);
            }
            _eventAggregator.GetEvent<ToggleApplyButtonEvent>().Publish((true, AntiCollisionScreenMode.DeviceEditor));
        }
        private void ZoomInBtn_Click(object sender, RoutedEventArgs e)
        {
            // Zooms around the custom center if one is set, or else around the middle of the
            // control. Zooming in by 1.2 and out by 1/1.2 cancel out exactly.
            Point center = zoomControl.CustomCenter ?? new System.Windows.Point(zoomControl.ActualWidth / 2, zoomControl.ActualHeight / 2);
            zoomControl.DoZoom(1.2, center, center, center, ZoomAction.ZoomIn);
        }

        private void ZoomOutBtn_Click(object sender, RoutedEventArgs e)
        {
            Point center = zoomControl.CustomCenter ?? new System.Windows.Point(zoomControl.ActualWidth / 2, zoomControl.ActualHeight / 2);
            double zoomOut = 1 / 1.20;
            zoomControl.DoZoom(zoomOut, center, center, center, ZoomAction.ZoomOut);
        }
        private void RulerBtn_Checked(object sender, RoutedEventArgs e)
        {
            isRulerDrawing = true;
            drawingCanvas.Cursor = Cursors.Cross;
            return;
        }

        private void RulerBtn_Unchecked(object sender, RoutedEventArgs e)
        {
            isRulerDrawing = false;
            drawingCanvas.Cursor = Cursors.Arrow;
            drawingCanvas.Children.Remove(rulerLine);
            drawingCanvas.Children.Remove(startRulerEllipse);
            drawingCanvas.Children.Remove(endRulerEllipse);
            return;
        }
        private void ShowRadarPlot()
        {
            DrawRadarPlot();
        }


        private void HideRadarPlot()
        {
            RemoveRadarPlot();
            _isRadarPlotVisible = false;
            btnToggleMDI.IsChecked = false;
        }

        /// <summary>
        /// Finds the radar plot by its Tag "radarPlot" and removes only the first match.
        /// </summary>
        private void RemoveRadarPlot()
        {
            var radarPlot = drawingCanvas.Children
                .OfType<System.Windows.Shapes.Path>()
                .FirstOrDefault(p => p.Tag?.ToString() == "radarPlot");

            if (radarPlot != null)
            {
                drawingCanvas.Children.Remove(radarPlot);
            }
        }
        /// <summary>
        /// Builds a canvas shape from values typed into a form, then validates it so the sensor
        /// values are published. Unknown drawing types are validated with no new shape.
        /// </summary>
        private void DrawFromFormWindows(DrawingBase drawingBase)
        {
            switch (drawingBase.Type)
            {
                case DrawingType.RectangleDrawing:
                    RectangleDrawing rectangularDrawing = drawingBase as RectangleDrawing;
                    CreateRectangleShape(rectangularDrawing);
                    break;
                case DrawingType.CircleDrawing:
                    CircleDrawing circularDrawing = drawingBase as CircleDrawing;
                    CreateCircleShape(circularDrawing);
                    break;
                case DrawingType.PolygonDrawing:
                    PolygonDrawing polygonDrawing = drawingBase as PolygonDrawing;
                    CreatePolygonShape(polygonDrawing);
                    break;
                case DrawingType.LineDrawing:
                    LineDrawing lineDrawing = drawingBase as LineDrawing;
                    CreateLineShape(drawingCanvas.ConvertRealPointToWpfScale(lineDrawing.StartPoint), drawingCanvas.ConvertRealPointToWpfScale(lineDrawing.EndPoint));
                    break;
                case DrawingType.SectorDrawing:
                    SectorDrawing sectorDrawing = drawingBase as SectorDrawing;
                    CreateSectorShape(sectorDrawing);
                    break;
                default:
                    break;
            }
            ValidateDrawing();
        }
        /// <summary>
        /// Draws a closed pie slice from the canvas center, with the arc approximated by cubic
        /// Bezier segments. Angles are in degrees, counter-clockwise on screen (Y is flipped). The
        /// sweep is split into at most 90 degree pieces; a 200 degree sector gives 3 curves of
        /// about 66.7 degrees each.
        /// </summary>
        private void CreateSectorShape(SectorDrawing sector)
        {
            if (sector == null) return;

            Point center = drawingCanvas.ConvertRealPointToWpfScale(sector.Center);
            double radius = drawingCanvas.ConvertRealDistanceToWpfScale(sector.Radius);

            double startAngleRad = sector.StartAngle * Math.PI / 180;
            double angleDiff = sector.EndAngle * Math.PI / 180 - startAngleRad;

            // A zero sweep gives zero curves, and angleStep then becomes 0/0 = NaN; the loop adds
            // no curves and the figure is only the line to the start point.
            int numberOfCurves = (int)Math.Ceiling(Math.Abs(angleDiff) / (Math.PI / 2));
            double angleStep = angleDiff / numberOfCurves;
            Point startPoint = new Point(
                center.X + radius * Math.Cos(startAngleRad),
                center.Y - radius * Math.Sin(startAngleRad)
            );
            // The figure starts at _centerCanvas, not at the sector's own center, so the radial
            // edges reach the canvas center even when sector.Center lies elsewhere.
            Point itialCenter = _centerCanvas;

            PathFigure pathFigure = new PathFigure
            {
                StartPoint = itialCenter,
                IsClosed = true,
                IsFilled = true
            };

            pathFigure.Segments.Add(new LineSegment(startPoint, true));

            double currentAngle = startAngleRad;

            for (int i = 0; i < numberOfCurves; i++)
            {
                double nextAngle = currentAngle + angleStep;
                // Standard Bezier arc factor k = 4/3 * tan(theta/4). For a 90 degree step, k is
                // about 0.5523 of the radius.
                double k = (4.0 / 3.0) * Math.Tan((nextAngle - currentAngle) / 4);

                Point middlePoint = new Point(
                    center.X + radius * Math.Cos(currentAngle),
                    center.Y - radius * Math.Sin(currentAngle)
                );

                Point nextPoint = new Point(
                    center.X + radius * Math.Cos(nextAngle),
                    center.Y - radius * Math.Sin(nextAngle)
                );

                // The control points lie on the tangents at each end of the arc piece. The signs
                // follow the flipped screen Y axis.
                Point controlPoint1 = new Point(
                    middlePoint.X - k * radius * Math.Sin(currentAngle),
                    middlePoint.Y - k * radius * Math.Cos(currentAngle)
                );

                Point controlPoint2 = new Point(
                    nextPoint.X + k * radius * Math.Sin(nextAngle),
                    nextPoint.Y + k * radius * Math.Cos(nextAngle)
                );

                pathFigure.Segments.Add(new BezierSegment(
                    controlPoint1,
                    controlPoint2,
                    nextPoint,
                    true
                ));

                currentAngle = nextAngle;
            }

            PathGeometry pathGeometry = new PathGeometry();
            pathGeometry.Figures.Add(pathFigure);

            Path path = new Path
            {
                Data = pathGeometry,
                Stroke = Brushes.Black,
                StrokeThickness = 1,
                Fill = new SolidColorBrush(Colors.Orange),
                Opacity = 0.8,
                Tag = Guid.NewGuid().ToString()
            };
            ProcessNewGeometry(path);
            ValidateDrawing();

        }
        /// <summary>
        /// Needs at least 3 points; fewer, or a null input, does nothing. The canvas center is put
        /// first, so the polygon always fans out from the sensor origin.
        /// </summary>
        private void CreatePolygonShape(PolygonDrawing polygon)
        {
            if (polygon?.Points == null || polygon.Points.Count < 3)
                return;

            currentPolygon = new Polygon
            {
                Stroke = Brushes.Black,
                StrokeThickness = 1,
                Fill = Brushes.Beige,
                Opacity = 0.7
            };

            List<Point> convertedPoints = new List<Point> { _centerCanvas };

            convertedPoints.AddRange(polygon.Points
                .Select(p => drawingCanvas.ConvertRealPointToWpfScale(p))
                .ToList());

            polygonPoints = convertedPoints;
            CompletePolygonDrawing(false);
            ValidateDrawing();
        }
        /// <summary>
        /// Circles go through the ellipse path list and ProcessEllipseShape. Unlike sectors and
        /// polygons, they are not validated here; the caller, DrawFromFormWindows, does that.
        /// </summary>
        private void CreateCircleShape(CircleDrawing circle)
        {
            Point center = drawingCanvas.ConvertRealPointToWpfScale(circle.Center);
            double radius = drawingCanvas.ConvertRealDistanceToWpfScale(circle.Radius);
            EllipseGeometry ellipseGeometry = new EllipseGeometry
            {
                Center = center,
                RadiusX = radius,
                RadiusY = radius
            };

            Path path = new Path
            {
                Data = ellipseGeometry,
                Stroke = Brushes.Black,
                StrokeThickness = 1,
                Fill = new SolidColorBrush(Colors.Orange),
                Opacity = 0.8,
                Tag = Guid.NewGuid().ToString()
            };

            ellipsePaths.Add(path);
            ProcessEllipseShape(path);

        }
    }
}
