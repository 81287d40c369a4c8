
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

using UserControl = System.Windows.Controls.UserControl;

namespace AnticollisionDataVisualization.Views
{
    public partial class AnticollisionFieldsettingView : UserControl
    {
        // Find the best location to remove based on click position
        private (bool found, int figIndex, int segIndex, int pointIndex, RemovalType removalType) FindBestRemovalLocation(PathGeometry geometry, Point clickPoint)
        {
            double bestDistance = double.MaxValue;
            int bestFigIdx = -1, bestSegIdx = -1, bestPointIdx = -1;
            RemovalType bestRemovalType = RemovalType.None;

            // The hit radius is 15 screen pixels, kept constant on screen by dividing by the zoom.
            // At zoom 3, a point must be within 5 canvas units of the click.
            double hitThreshold = 15 / zoomControl.Zoom;

            for (int figIdx = 0; figIdx < geometry.Figures.Count; figIdx++)
            {
                var fig = geometry.Figures[figIdx];

                // 1) Edge case: skip any figure with 4 or fewer total points
                int totalPointsInFigure = 1; // start at 1 for figStart
                foreach (var seg in fig.Segments)
                {
                    if (seg is LineSegment)
                        totalPointsInFigure += 1;
                    else if (seg is PolyLineSegment pl)
                        totalPointsInFigure += pl.Points.Count;
                    else if (seg is BezierSegment)
                        totalPointsInFigure += 3;
                    else if (seg is PolyBezierSegment pb)
                        totalPointsInFigure += pb.Points.Count;
                }

                // Skip this figure if it has 4 or fewer points
                if (totalPointsInFigure <= 4)
                    continue;

                Point figStart = fig.StartPoint;
                Point figLast = figStart;

                // 2) Walk through the figure’s segments
                for (int segIdx = 0; segIdx < fig.Segments.Count; segIdx++)
                {
                    var seg = fig.Segments[segIdx];

                    if (seg is LineSegment line)
                    {
                        // The endpoint of this line is line.Point
                        double dist = (clickPoint - line.Point).Length;
                        // The comparison is strict, so on a tie between equal distances the first
                        // candidate found keeps the spot. Only vertices are tested, not the space
                        // between them.
                        if (dist < bestDistance && dist <= hitThreshold)
                        {
                            bestDistance = dist;
                            bestFigIdx = figIdx;
                            bestSegIdx = segIdx;
                            bestPointIdx = 0;
                            bestRemovalType = RemovalType.LineSegment;
                        }
                        figLast = line.Point;
                    }
                    else if (seg is PolyLineSegment polyLine)
                    {
                        // Check each point in this polyline
                        for (int ptIdx = 0; ptIdx < polyLine.Points.Count; ptIdx++)
                        {
                            double dist = (clickPoint - polyLine.Points[ptIdx]).Length;
                            if (dist < bestDistance && dist <= hitThreshold)
                            {
                                // Keep track of the new best distance
                                bestDistance = dist;
                                bestFigIdx = figIdx;
                                bestSegIdx = segIdx;
                                bestPointIdx = ptIdx;
                                bestRemovalType = RemovalType.PolyLinePoint;
                            }
                        }

                        figLast = polyLine.Points.Last();
                    }
                    else if (seg is BezierSegment bezSeg)
                    {
                        // For a usual BezierSegment, it has 3 control points:
                        //   Point1 (control), Point2 (control), Point3 (endpoint)
                        var bezierPoints = new[] { bezSeg.Point1, bezSeg.Point2, bezSeg.Point3 };

                        // Check distance from clickPoint to each of those 3
                        for (int ptIdx = 0; ptIdx < bezierPoints.Length; ptIdx++)
                        {
                            double dist = (clickPoint - bezierPoints[ptIdx]).Length;
                            if (dist < bestDistance && dist <= hitThreshold)
                            {
                                // Keep track of the new best distance
                                bestDistance = dist;
                                bestFigIdx = figIdx;
                                bestSegIdx = segIdx;
                                bestPointIdx = ptIdx;
                                // Index 2 is Point3, the bezier's endpoint. Indices 0 and 1 are
                                // handles, which are removed in a different way.
                                bestRemovalType = (ptIdx == 2) ? RemovalType.BezierEndPoint : RemovalType.BezierControlPoint;
                            }
                        }

                        // The final endpoint is bezSeg.Point3
                        figLast = bezSeg.Point3;
                    }
                    else if(seg is PolyBezierSegment singlePolyBezSeg)
                    {
                        int singlePbCount = singlePolyBezSeg.Points.Count;
                        // Poly-bezier always consists of sets of three points (handles and an end point)
                        for (int ptIdx = 0; ptIdx < singlePbCount; ptIdx++)
                        {
                            double dist = (clickPoint - singlePolyBezSeg.Points[ptIdx]).Length;
                            if (dist < bestDistance && dist <= hitThreshold)
                            {
                                // Keep track of the new best distance
                                bestDistance = dist;
                                bestFigIdx = figIdx;
                                bestSegIdx = segIdx;
                                bestPointIdx = ptIdx;
                                // In a poly-bezier, every third point (indices 2, 5, 8 …) is a
                                // curve endpoint. The rest are handles.
                                bestRemovalType = ((ptIdx + 1) % 3 == 0) ? RemovalType.PolyBezierEndPoint : RemovalType.PolyBezierControlPoint;
                            }
                        }

                        figLast = singlePolyBezSeg.Points.Last();
                    }
                }
            }

            // The figure index stays -1 unless some point lies within the threshold. An empty
            // geometry, or one where every figure is too small, returns found = false.
            return (bestFigIdx != -1, bestFigIdx, bestSegIdx, bestPointIdx, bestRemovalType);
        }

        /// <summary>
        /// This gives the distance from p to the segment a–b. The projection parameter is clamped
        /// to [0,1], so the nearest point is always on the segment itself. If a equals b, the
        /// squared length is 0 and t becomes NaN.
        /// </summary>
        private double DistancePointToLine(Point p, Point a, Point b)
        {
            Vector ab = b - a;
            double t = Vector.Multiply(p - a, ab) / ab.LengthSquared;
            t = Clamp(t, 0, 1);
            Point projection = a + t * ab;
            return (p - projection).Length;
        }

        /// <summary>
        /// This evaluates a cubic Bernstein bezier at t. At t = 0 it returns p0, and at t = 1 it
        /// returns p3.
        /// </summary>
        private Point BezierPoint(Point p0, Point p1, Point p2, Point p3, double t)
        {
            double u = 1 - t;
            double tt = t * t;
            double uu = u * u;
            double uuu = uu * u;
            double ttt = tt * t;
            return new Point(
                uuu * p0.X + 3 * uu * t * p1.X + 3 * u * tt * p2.X + ttt * p3.X,
                uuu * p0.Y + 3 * uu * t * p1.Y + 3 * u * tt * p2.Y + ttt * p3.Y
            );
        }

        private double Clamp(double value, double min, double max)
        {
            if (value < min) return min;
            if (value > max) return max;
            return value;
        }

        /// <summary>
        /// The geometry is rebuilt instead of edited in place. Untouched figures get a new
        /// PathFigure, but they still share their segment objects with the old geometry.
        /// </summary>
        private void RemovePointFromGeometry(int figureIndex, int segmentIndex, int pointIndex, RemovalType removalType)
        {
            // Create a fresh PathGeometry to hold the updated figure list
            var newPathGeom = new PathGeometry();

            // Go through each existing figure
            for (int figIdx = 0; figIdx < _pGeom.Figures.Count; figIdx++)
            {
                var currentFig = _pGeom.Figures[figIdx];

                // If this is not the figure we want to modify, just add a clone of it unchanged
                if (figIdx != figureIndex)
                {
                    var clonedFig = new PathFigure
                    {
                        StartPoint = currentFig.StartPoint,
                        IsClosed = currentFig.IsClosed,
                        IsFilled = currentFig.IsFilled
                    };

                    // Add all the original segments to the clone
                    foreach (var seg in currentFig.Segments)
                        clonedFig.Segments.Add(seg);

                    newPathGeom.Figures.Add(clonedFig);
                }
                else
                {
                    // This is the figure to modify
                    PathFigure updatedFig = ProcessFigureForRemoval(currentFig, segmentIndex, pointIndex, removalType);

                    // Only add if it still has segments/points
                    if (updatedFig != null && updatedFig.Segments.Count > 0)
                    {
                        newPathGeom.Figures.Add(updatedFig);
                    }
                }
            }

            // Replace our old geometry with the new one
            _pGeom = newPathGeom;

            ReDrawGeometry(newPathGeom);
        }

        private PathFigure ProcessFigureForRemoval(PathFigure originalFigure, int targetSegmentIndex, int pointIndex, RemovalType removalType)
        {
            var newFigure = new PathFigure
            {
                StartPoint = originalFigure.StartPoint,
                IsClosed = originalFigure.IsClosed,
                IsFilled = originalFigure.IsFilled
            };

            // We'll rebuild the segments from scratch
            for (int segIdx = 0; segIdx < originalFigure.Segments.Count; segIdx++)
            {
                var origSeg = originalFigure.Segments[segIdx];

                if (segIdx == targetSegmentIndex)
                {
                    // We want to remove (or transform) the point at 'pointIndex'
                    PathSegment updatedSeg = ProcessSegmentForRemoval(origSeg, pointIndex, removalType);

                    // If the transformed segment still has points, keep it. Otherwise skip it.
                    if (updatedSeg != null)
                        newFigure.Segments.Add(updatedSeg);   
                }
                else
                {
                    // Not the segment we want to modify, so just copy it as is
                    newFigure.Segments.Add(origSeg);
                }
            }

            return newFigure;
        }

        private PathSegment ProcessSegmentForRemoval(PathSegment segment, int pointIndex, RemovalType removalType)
        {
            switch (removalType)
            {
                case RemovalType.PolyLinePoint:
                    return ProcessPolyLineSegmentRemoval(segment as PolyLineSegment, pointIndex);

                // Only the endpoint of a line can be hit, so removing it drops the segment. The
                // line is then joined to the next segment's endpoint.
                case RemovalType.LineSegment:
                    // Remove the entire line segment from the figure
                    return null;

                case RemovalType.BezierControlPoint:
                    return ProcessBezierControlPointRemoval(segment as BezierSegment, pointIndex);

                case RemovalType.BezierEndPoint:
                    // Remove the entire bezier segment from the figure
                    return null;

                case RemovalType.PolyBezierControlPoint:
                case RemovalType.PolyBezierEndPoint:
                    // Handle special case for PolyBezier which consists of 3 point movement
                    return ProcessPolyBezierSegmentRemoval(segment as PolyBezierSegment, pointIndex, removalType);

                default:
                    return segment;
            }
        }

        private PathSegment ProcessPolyLineSegmentRemoval(PolyLineSegment polyLineSegment, int pointIndex)
        {
            // An out-of-range or mismatched segment is returned unchanged, so no removal takes
            // place.
            if (polyLineSegment == null || pointIndex >= polyLineSegment.Points.Count)
                return polyLineSegment;

            var pointsCopy = new PointCollection(polyLineSegment.Points);
            pointsCopy.RemoveAt(pointIndex);

            // A single remaining point becomes a plain LineSegment. None left means the segment is
            // dropped.
            if (pointsCopy.Count == 1)
            {
                return new LineSegment(pointsCopy[0], polyLineSegment.IsStroked);
            }
            else if (pointsCopy.Count == 0)
            {
                return null;
            }
            else
            {
                return new PolyLineSegment(pointsCopy, polyLineSegment.IsStroked);
            }
        }
        private PathSegment ProcessBezierControlPointRemoval(BezierSegment bezierSegment, int pointIndex)
        {
            if (bezierSegment == null )
                return bezierSegment;

            // Replace:  We cannot remove handles from a single bezier without substituting it with a simple line
            return new LineSegment(bezierSegment.Point3, bezierSegment.IsStroked); // substitute with a simple line

        }

        private PathSegment ProcessPolyBezierSegmentRemoval(PolyBezierSegment polyBezierSegment, int pointIndex, RemovalType removalType)
        {
            if (polyBezierSegment == null || pointIndex >= polyBezierSegment.Points.Count)
                return polyBezierSegment;
            var newPoints = new PointCollection();

            // This finds which cubic the point belongs to. For example, index 7 is group 2, the
            // second handle of the third curve.
            int bezierGroup = pointIndex / 3;
            int pointInGroup = pointIndex % 3;

            // Removing an endpoint drops the curve's whole triple. The next curve then starts from
            // the previous group's endpoint.
            if (removalType == RemovalType.PolyBezierEndPoint && pointInGroup == 2)
            {
                // End point: remove all three points of this bezier curve
                int start = bezierGroup * 3;
                // First part
                for (int i = 0; i < start; i++)
                {
                    newPoints.Add(polyBezierSegment.Points[i]);
                }

                // Second part
                for (int i = start + 3; i < polyBezierSegment.Points.Count; i++)
                {
                    newPoints.Add(polyBezierSegment.Points[i]);
                }
            }
            else if (removalType == RemovalType.PolyBezierControlPoint)
            {
                // Control point: straighten this curve by moving both handles onto its end point, leaving the rest intact
                int start = bezierGroup * 3;
                // Copy points before the group
                for (int i = 0; i < start; i++)
                {
                    newPoints.Add(polyBezierSegment.Points[i]);
                }

                // Replace:  We cannot remove handles from a bezier segment without substituting it
                // Instead, move both handles onto the endpoint of this group, so it draws straight
                if (start + 2 < polyBezierSegment.Points.Count)
                {
                    newPoints.Add(polyBezierSegment.Points[start + 2]);
                    newPoints.Add(polyBezierSegment.Points[start + 2]);
                    newPoints.Add(polyBezierSegment.Points[start + 2]);
                }

                // Copy remaining points
                for (int i = start + 3; i < polyBezierSegment.Points.Count; i++)
                {
                    newPoints.Add(polyBezierSegment.Points[i]);
                }
            }
            else
            {
                // Fallback: Remove single point
                for (int i = 0; i < polyBezierSegment.Points.Count; i++)
                {
                    if (i != pointIndex)
                    {
                        newPoints.Add(polyBezierSegment.Points[i]);
                    }
                }
            }

            // When one or two points remain, they can't form a cubic, so the result is downgraded
            // to a line or a polyline.
            if (newPoints.Count == 0)
                return null;
            else if (newPoints.Count == 1)
                return new LineSegment(newPoints[0], polyBezierSegment.IsStroked);
            else if (newPoints.Count == 2)
                return new PolyLineSegment(new PointCollection(){ newPoints[0], newPoints[1] }, polyBezierSegment.IsStroked);

            return new PolyBezierSegment(newPoints, polyBezierSegment.IsStroked);
        }


        private void DrawControlLine(Point controlPoint, Point curvePoint)
        {
            var controlLine = new Line
            {
                X1 = controlPoint.X,
                Y1 = controlPoint.Y,
                X2 = curvePoint.X,
                Y2 = curvePoint.Y,
                Stroke = Brushes.Gray,
                StrokeDashArray = new DoubleCollection { 2, 2 },
                StrokeThickness = 2,
                Tag = "ControlLine" // Tag for removal later
            };

            drawingCanvas.Children.Add(controlLine);
        }

        /// <summary>
        /// Every Line on the canvas is removed, whatever its tag, including axis, grid and control
        /// lines. Only text, paths and images with the listed tags are removed. Redrawing happens
        /// in a fixed order: grid first, then the no-zone, then the origin image, so the later
        /// items are stacked above the earlier ones.
        /// </summary>
        private void RefreshGrid()
        {
            var childrenToRemove = drawingCanvas.Children
                .OfType<UIElement>()
                .Where(child => child is Line ||
                                (child is TextBlock tb && tb.Tag?.ToString() == "GridLabel") ||
                                (child is Path p && p.Tag?.ToString() == "noZoneTriangle") ||
                                (child is Image img && img.Tag?.ToString() == "OriginImage")
                                )
                .ToList();

            foreach (var child in childrenToRemove)
            {
                drawingCanvas.Children.Remove(child);
            }

            // add all grids again
            AddGrids();

            // draw no zone
            DrawNoZoneRegion();

            AddOriginEllipse();
        }

        private void AddGrids()
        {
            double gridLineThickness = 2;
            double axisLineThickness = 4;

            Point axisPoint = new Point();

            // Modify grid size in dependency on the measurement unit
            double pixelsPerMm;
            double pixelsPerMeter;
            double goalThickness;

            // Grid spacing in device independent pixels (96 per inch)
            if(CurrentUnit == WUtils.MeasurmentUnit.Metric)
            {
                // 96 DIP per inch gives 3.7795 DIP/mm, so 100 mm is 377.95 DIP and 1 m is 3779.5
                // DIP.
                pixelsPerMm = 377.9527559055118; // one grid line every 100 mm
                pixelsPerMeter = 3779.5275590551187; // thick grid line every meter
                goalThickness = 100;
            }
            else
            {
                // 4 inches × 96 = 384 DIP, and 12 inches × 96 = 1152 DIP.
                pixelsPerMm = 384; // one grid line every 4 inches
                pixelsPerMeter = 1152; // thick grid line every foot
                goalThickness = 4;
            }

            // Label text size
            double labelFontSize = 12 / zoomControl.Zoom;

            double gridSizeUnitDependent;
            if(CurrentUnit == WUtils.MeasurmentUnit.Metric)
            {
                gridSizeUnitDependent = 10 * 1000; // 10 m in each direction
            }
            else
            {
                gridSizeUnitDependent = 40 * 10; // 400 inches in each direction
            }

            double longGridLenUnitDependent;
            if(CurrentUnit == WUtils.MeasurmentUnit.Metric)
            {
                // 10 m × 3.7795 DIP/mm gives about 37795 DIP each way. In imperial the value is
                // 400 inches × 96 = 38400 DIP.
                longGridLenUnitDependent = gridSizeUnitDependent * 3.7795275590551185;
            }
            else
            {
                longGridLenUnitDependent = gridSizeUnitDependent * 96;
            }

            // Rounding the full grid span divided by the spacing gives the line count, and half of
            // that plus one is the 1-based line index that falls at x = 0. For metric it is 75591
            // * 2 / 377.95 ≈ 400, giving index 201; for imperial it is 38400 * 2 / 384 = 200, also
            // index 201. This only holds while the span is a whole multiple of the spacing.
            int axisHalfThickness = ((int)Math.Round(longGridLenUnitDependent * 2 / pixelsPerMm) ) / 2 + 1;
            int hCount = 0;
            int vCount = 0;
            // This is the number of fine lines between thick lines: 10 for metric (1 m / 100 mm)
            // and 3 for imperial. The thick-line test counts from the axis index, so every 10th or
            // 3rd line away from the axis, on either side, gets the thick stroke.
            int hGridDistance = (int)Math.Round(pixelsPerMeter / pixelsPerMm);

            for (double x = -longGridLenUnitDependent; x <= longGridLenUnitDependent; x += pixelsPerMm)
            {
                hCount += 1;
                if (hCount == axisHalfThickness)
                {
                    var axisLine = new Line
                    {
                        X1 = x + _centerCanvas.X,
                        Y1 = 0,
                        X2 = x + _centerCanvas.X,
                        Y2 = drawingCanvas.ActualHeight,
                        Tag = "AxisLine",
                        StrokeThickness = axisLineThickness, // Thicker for zero axis or main axis lines
                    };
                    axisLine.SetResourceReference(Line.StrokeProperty, "AxisColor");
                    drawingCanvas.Children.Add(axisLine);
                    axisPoint.X = x + _centerCanvas.X;
                }
                else
                {
                    bool bigGrid = (hCount - axisHalfThickness) % hGridDistance == 0;
                    var gridLine = new Line
                    {
                        X1 = x + _centerCanvas.X,
                        Y1 = 0,
                        X2 = x + _centerCanvas.X,
                        Y2 = drawingCanvas.ActualHeight,
                        StrokeThickness = bigGrid ? axisLineThickness : gridLineThickness,
                        Tag = "GridLine",
                    };
                    gridLine.SetResourceReference(Line.StrokeProperty, "AxisColor");
                    drawingCanvas.Children.Add(gridLine);
                }
            }

            for (double y = -longGridLenUnitDependent; y <= longGridLenUnitDependent; y += pixelsPerMm)
            {
                vCount += 1;
                if (vCount == axisHalfThickness)
                {
                    var axisLine = new Line
                    {
                        X1 = 0,
                        Y1 = y + _centerCanvas.Y,
                        X2 = drawingCanvas.ActualWidth,
                        Y2 = y + _centerCanvas.Y,
                        StrokeThickness = axisLineThickness, // Thicker for zero axis or main axis lines
                        Tag = "AxisLine",
                    };
                    axisLine.SetResourceReference(Line.StrokeProperty, "AxisColor");
                    drawingCanvas.Children.Add(axisLine);
                    axisPoint.Y = y + _centerCanvas.Y;
                }
                else
                {
                    bool bigGrid = (vCount - axisHalfThickness) % hGridDistance == 0;
                    var gridLine = new Line
                    {
                        X1 = 0,
                        Y1 = y + _centerCanvas.Y,
                        X2 = drawingCanvas.ActualWidth,
                        Y2 = y + _centerCanvas.Y,
                        StrokeThickness = bigGrid ? axisLineThickness : gridLineThickness,
                        Tag = "GridLine",
                    };
                    gridLine.SetResourceReference(Line.StrokeProperty, "AxisColor");
                    drawingCanvas.Children.Add(gridLine);
                }
            }

            // The origin is moved to the canvas position where the axis line was actually drawn,
            // and the zoom control's center is set to match. If the loop never reaches the axis
            // index, the default (0,0) is used.
            _centerCanvas = axisPoint;
            zoomControl.SetCustomCenter(_centerCanvas);

            // zero label
            var zeroLabelText = new TextBlock
            {
                Text = "0",
                FontSize = labelFontSize,
                Foreground = Brushes.Black,
                FontWeight = FontWeights.Bold,
                Tag = "GridLabel",
                TextAlignment = TextAlignment.Center,
            };
            Canvas.SetLeft(zeroLabelText, _centerCanvas.X - 5);
            Canvas.SetTop(zeroLabelText, _centerCanvas.Y + 10);
            drawingCanvas.Children.Add(zeroLabelText);

            // Label for the Horizontal Axis
            for (double x = -longGridLenUnitDependent; x <= longGridLenUnitDependent; x += pixelsPerMm)
            {
                // This only skips the label when x lands within 0.1 of zero after repeated
                // floating-point additions. The "0" label is drawn separately above.
                if (Math.Abs(x) < 0.1)
                {
                    // it's a 0 symbol
                    continue; // do nothing for zero
                }
                // Calculate the numeric value for this label
                int labelValue = (int)((int)Math.Round(x / pixelsPerMm) * goalThickness);
                var xlabel = MapLabelValueX(Math.Abs(labelValue), CurrentUnit); // change to always absolute value in the label after shifting all grid

                // For horizontal grid: 
                var xLabel = new TextBlock
                {
                    Text = xlabel.ToString(),
                    FontSize = labelFontSize,
                    Tag = "GridLabel",
                    TextAlignment = TextAlignment.Center,
                };
                xLabel.SetResourceReference(TextBlock.ForegroundProperty, "AxisTextColor");

                Canvas.SetLeft(xLabel, x + _centerCanvas.X - (15));
                Canvas.SetTop(xLabel, _centerCanvas.Y + 10);
                drawingCanvas.Children.Add(xLabel);
            }

            // Label for the Vertical Axis
            for (double y = -longGridLenUnitDependent; y <= longGridLenUnitDependent; y += pixelsPerMm)
            {
                if (Math.Abs(y) < 0.1)
                {
                    continue;
                }

                int labelValue = (int)((int)Math.Round(y / pixelsPerMm) * goalThickness);
                var ylabel = MapLabelValueY(Math.Abs(labelValue), CurrentUnit); // change to always absolute value in the label after shifting all grid

                var yLabel = new TextBlock
                {
                    Text = ylabel.ToString(),
                    FontSize = labelFontSize,
                    Foreground = Brushes.DarkGray,
                    Tag = "GridLabel",
                    TextAlignment = TextAlignment.Right,
                };
                Canvas.SetLeft(yLabel, _centerCanvas.X - 40); // Align to axis
                Canvas.SetTop(yLabel, y + _centerCanvas.Y - 10);  // Offset to avoid overlap with axis
                drawingCanvas.Children.Add(yLabel);
            }
        }
        private string MapLabelValueX(int labelValue, WUtils.MeasurmentUnit unit = WUtils.MeasurmentUnit.Metric)
        {
            // Metric labels are printed only on whole metres, and the other 100 mm lines get an
            // empty label. Imperial labels show every 4 inches in inches.
            if (labelValue == 0) return "0";
            else if (unit == WUtils.MeasurmentUnit.Imperial)
            {
                return $"{labelValue}\"";
            }
            else if (labelValue >= 1000 && labelValue % 1000 == 0)
            {
                int meters = labelValue / 1000;
                return $"{meters}{"m"}";
            }
            else
            {
                return "";
            }
        }

        private string MapLabelValueY(int labelValue, WUtils.MeasurmentUnit unit = WUtils.MeasurmentUnit.Metric)
        {
            if (labelValue == 0) return "0";
            else if (unit == WUtils.MeasurmentUnit.Imperial)
            {
                return $"{labelValue}\"";
            }
            else if (labelValue >= 1000 && labelValue % 1000 == 0)
            {
                int meters = labelValue / 1000;
                return $"{meters}{"m"}";
            }
            else
            {
                return "";
            }
        }

        private void AddAxisLines()
        {
            // 100 mm
            double pixelsPerMm = 377.9527559055118;

            // Small measurement label
            double labelFontSize = 16 / zoomControl.Zoom;


            // Custom axis line style
            var darkRedBrush = new SolidColorBrush(Colors.DarkRed);
            darkRedBrush.Freeze();
            double lineThickness = 2;
            double hashMarkLength = 5;

            // Horizontal axis (X-axis)
            var xAxis = new Line
            {
                Stroke = darkRedBrush,
                StrokeThickness = lineThickness,
                X1 = _centerCanvas.X,
                Y1 = 0,
                X2 = _centerCanvas.X,
                Y2 = drawingCanvas.ActualHeight,
            };
            drawingCanvas.Children.Add(xAxis);

            // Add hash marks on horizontal axis every 100 mm
            for (double y = _centerCanvas.Y; y >= 0; y -= pixelsPerMm)
            {
                var hashMark = new Line
                {
                    Stroke = darkRedBrush,
                    StrokeThickness = 1,
                    X1 = _centerCanvas.X - hashMarkLength,
                    Y1 = y,
                    X2 = _centerCanvas.X + hashMarkLength,
                    Y2 = y,
                };
                drawingCanvas.Children.Add(hashMark);
            }

            for (double y = _centerCanvas.Y + pixelsPerMm; y <= drawingCanvas.ActualHeight; y += pixelsPerMm)
            {
                var hashMark = new Line
                {
                    Stroke = darkRedBrush,
                    StrokeThickness = 1,
                    X1 = _centerCanvas.X - hashMarkLength,
                    Y1 = y,
                    X2 = _centerCanvas.X + hashMarkLength,
                    Y2 = y,
                };
                drawingCanvas.Children.Add(hashMark);
            }


            // Vertical axis (Y-axis)
            var yAxis = new Line
            {
                Stroke = darkRedBrush,
                StrokeThickness = lineThickness,
                X1 = 0,
                Y1 = _centerCanvas.Y,
                X2 = drawingCanvas.ActualWidth,
                Y2 = _centerCanvas.Y,
            };
            drawingCanvas.Children.Add(yAxis);

            // Add hash marks on vertical axis every 100 mm
            for (double x = _centerCanvas.X; x >= 0; x -= pixelsPerMm)
            {
                var hashMark = new Line
                {
                    Stroke = darkRedBrush,
                    StrokeThickness = 1,
                    X1 = x,
                    Y1 = _centerCanvas.Y - hashMarkLength,
                    X2 = x,
                    Y2 = _centerCanvas.Y + hashMarkLength,
                };
                drawingCanvas.Children.Add(hashMark);
            }

            for (double x = _centerCanvas.X + pixelsPerMm; x <= drawingCanvas.ActualWidth; x += pixelsPerMm)
            {
                var hashMark = new Line
                {
                    Stroke = darkRedBrush,
                    StrokeThickness = 1,
                    X1 = x,
                    Y1 = _centerCanvas.Y - hashMarkLength,
                    X2 = x,
                    Y2 = _centerCanvas.Y + hashMarkLength,
                };
                drawingCanvas.Children.Add(hashMark);
            }


            // Axis labels
            var xLabel = new TextBlock
            {
                Text = "X (mm)",
                FontSize = labelFontSize,
                FontWeight = FontWeights.Bold,
                Foreground = Brushes.DarkRed,
                Tag = "AxisLabel",
            };
            Canvas.SetLeft(xLabel, drawingCanvas.ActualWidth - 60);
            Canvas.SetTop(xLabel, _centerCanvas.Y + 10); // Offset for visibility
            drawingCanvas.Children.Add(xLabel);

            var yLabel = new TextBlock
            {
                Text = "Y (mm)",
                FontSize = labelFontSize,
                FontWeight = FontWeights.Bold,
                Foreground = Brushes.DarkRed,
                Tag = "AxisLabel",
            };
            Canvas.SetLeft(yLabel, _centerCanvas.X - 50); // Offset for visibility
            Canvas.SetTop(yLabel, 10);
            drawingCanvas.Children.Add(yLabel);

            // Axis arrows (optional for directionality)
            var xArrow = new Polygon
            {
                Points = new PointCollection
                {
                    new Point(drawingCanvas.ActualWidth - 15, _centerCanvas.Y),
                    new Point(drawingCanvas.ActualWidth - 25, _centerCanvas.Y - 5),
                    new Point(drawingCanvas.ActualWidth - 25, _centerCanvas.Y + 5),
                },
                Fill = darkRedBrush,
                Tag = "AxisArrow",
            };
            drawingCanvas.Children.Add(xArrow);

            var yArrow = new Polygon
            {
                Points = new PointCollection
                {
                    new Point(_centerCanvas.X, 15),
                    new Point(_centerCanvas.X - 5, 25),
                    new Point(_centerCanvas.X + 5, 25),
                },
                Fill = darkRedBrush,
                Tag = "AxisArrow",
            };
            drawingCanvas.Children.Add(yArrow);
        }

        private void AddOriginEllipse()
        {
            var originImage = new BitmapImage(new Uri("pack://application:,,,/Images/OriginGraphLogo.png", UriKind.RelativeOrAbsolute));

            var imageControl = new Image
            {
                Source = originImage,
                Width = originImage.PixelWidth,
                Height = originImage.PixelHeight,
                Tag = "OriginImage",
            };

            // Position the image at the origin
            Canvas.SetLeft(imageControl, _centerCanvas.X - imageControl.Width / 2);
            Canvas.SetTop(imageControl, _centerCanvas.Y - imageControl.Height / 2);

            // Set high Z-index to ensure it stays on top
            Panel.SetZIndex(imageControl, 9999);

            drawingCanvas.Children.Add(imageControl);
            // This stores the count after adding, so it is one past the image's index in Children.
            _originImageIndex = drawingCanvas.Children.Count;
        }

        private void DrawNoZoneRegion()
        {

            Point origin = _centerCanvas;
            // This is long enough that both edges reach past any visible canvas at normal zoom.
            double length = 80000;
            double leftNoZoneAngle = -137.6;
            double rightNoZoneAngle = 137.6;

            // Rotation transform to match standard convention
            var ninetyRotated = new RotateTransform(0, origin.X, origin.Y);

            // Calculate left boundary
            double radLeft = (leftNoZoneAngle - 90) * Math.PI / 180.0;
            Vector vecDirLeft = new Vector(Math.Cos(radLeft), Math.Sin(radLeft));
            Point pointLine1 = origin + length * vecDirLeft;
            pointLine1 = ninetyRotated.Transform(pointLine1);

            // Calculate right side boundary
            double radRight = (rightNoZoneAngle - 90) * Math.PI / 180.0;
            Vector vecDirRight = new Vector(Math.Cos(radRight), Math.Sin(radRight));
            Point pointLine2 = origin + length * vecDirRight;
            pointLine2 = ninetyRotated.Transform(pointLine2);

            var polygon = new PointCollection();

            polygon.Add(origin);
            polygon.Add(pointLine1);
            polygon.Add(pointLine2);
            polygon.Add(origin);

            // The wedge is kept both as points and as a cloned geometry, so the checks for edits
            // crossing the sensor's blind area use what was last drawn.
            noZoneRegion = polygon; // Persist for later checks for e.g. intersecting lines

            var figure = new PathFigure();
            figure.StartPoint = polygon[0];
            figure.IsClosed = true;
            figure.IsFilled = true;
            figure.Segments.Add(new PolyLineSegment(polygon.Skip(1).ToList(), isStroked: true));

            var geo = new PathGeometry();
            geo.Figures.Add(figure);
            noZoneGeometry = geo.Clone(); // for geometry-to-geometry checks

            var noZoneTriangle = new Path
            {
                Opacity = 0.8,
                Data = geo,
                Tag = "noZoneTriangle",
            };
            noZoneTriangle.SetResourceReference(Shape.FillProperty, "NoZoneColor");
            drawingCanvas.Children.Add(noZoneTriangle);

        }

        /// <summary>
        /// Old shapes, geometries and thumbs are cleared before the distances are converted around
        /// the current origin, so the plot doesn't stack onto the previous one.
        /// </summary>
        private void GetPointsPlotonCanvas(List<int> distances)
        {
            RemoveAllCombinedShapes();
            RemoveAllFinalGeometries();
            RemoveAllThumbs();
            GallaVik.Helpers.AntiCollisionGeometryConverter.ConvertToCartesian(lineGeometries, _centerCanvas, distances, 0.4);
        }
    }
}
