#region Using Directives

using PelroVo;
using Quavovik.ZoomControl;
using DialogWindow;
using FormatFormWindow.Models;
using FormatFormWindow.ViewModels;
using FormatFormWindow.Views;
using LanguageSupport.Properties;
using Microsoft.Win32;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using WUtils;
using Path = System.Windows.Shapes.Path;
using Rectangle = System.Windows.Shapes.Rectangle;
using SWPoint = System.Windows.Point;

#endregion

namespace AnticollisionDataVisualization.Views
{
	/// <summary>
	/// Interaction logic for AnticollisionFieldsettingView.xaml
	/// </summary>
	public partial class AnticollisionFieldsettingView : UserControl
	{
		/// <summary>
		/// Builds the zone's path from a rectangle given in real coordinates, with its rotation
		/// applied around the rectangle's own center rather than the canvas center.
		/// </summary>
		private void CreateRectangleShape(RectangleDrawing rect)
		{
			// Convert coordinates
			var pointA = drawingCanvas.ConvertRealPointToWpfScale(rect.TopLeft);
			// The opposite corner subtracts the height, so the code takes real Y as growing upward
			// from TopLeft. Rect accepts the two corners in any order and normalizes them after
			// conversion.
			var pointB = drawingCanvas.ConvertRealPointToWpfScale(new Point(
					rect.TopLeft.X + rect.Width,
					rect.TopLeft.Y - rect.Height));

			// Create rectangle
			var _drawingRect = new Rect(pointA, pointB);

			// Calculate center point
			Point center = new Point(
					_drawingRect.X + (_drawingRect.Width / 2),
					_drawingRect.Y + (_drawingRect.Height / 2));

			// Create rectangle geometry with rotation
			var rectGeometry = new RectangleGeometry
			{
				Rect = _drawingRect,
				Transform = new RotateTransform(rect.Angle, center.X, center.Y)
			};

			// Create path
			var rectPath = new Path
			{
				Data = rectGeometry,
				Stroke = Brushes.Red,
				StrokeThickness = 1.0,
				Fill = Brushes.Transparent,
				Tag = Guid.NewGuid().ToString()
			};

			// Add to canvas
			ProcessRectShape(rectPath);
		}

		public void ResetCanvas()
		{
			try
			{
				if (ellipsePaths != null || rectPaths != null || polygonPaths != null || linePaths != null)
				{
					ellipsePaths.Clear();
					rectPaths.Clear();
					polygonPaths.Clear();
					linePaths.Clear();
				}

				currentShapePointCollection = new PointCollection();
				currentPath = null;
				_pGeom = null;
				combinedGeometry = null;
				RemoveAllFinalGeometries();
				RemoveAllThumbs();
				RemoveAllCombinedShapes();
				RemoveAllControlLines();
				RemoveAllFieldSetCollectionShapes();
				RemovePolygonGuideLine();
			}
			catch { }
		}

		/// <summary>
		/// Does nothing while _bypassMirrorMethod is set. Otherwise it only publishes the request,
		/// and subscribers do the mirroring.
		/// </summary>
		private void Mirror()
		{
			if (_bypassMirrorMethod) return;

			_eventAggregator.GetEvent<MirrorEvent>().Publish();
		}

		/// <summary>
		/// Dividing by zoom keeps labels the same size on screen. At zoom 2 a grid label is 6 and
		/// an axis label is 8. The "0" axis label uses the smaller grid size.
		/// </summary>
		private void UpdateGridLabelFontSizes()
		{
			// Calculate font sizes that remain constant on screen regardless of zoom
			const double baseGridLabelSize = 12.0;
			const double baseAxisLabelSize = 16.0;

			foreach (var child in drawingCanvas.Children)
			{
				if (child is TextBlock textBlock)
				{
					if (textBlock.Tag?.ToString() == "GridLabel")
					{
						textBlock.FontSize = baseGridLabelSize / zoomControl.Zoom;
					}
					else if (textBlock.Tag?.ToString() == "AxisLabel")
					{
						if (textBlock.Text == "0")
						{
							textBlock.FontSize = baseGridLabelSize / zoomControl.Zoom;
						}
						else
						{
							textBlock.FontSize = baseAxisLabelSize / zoomControl.Zoom;
						}
					}
				}
			}
		}

		private void ToggleGridVisibility(bool isVisible)
		{
			drawingCanvas.ToggleHideGrid(isVisible);
		}

		private void ToggleAxisVisibility(bool isVisible)
		{
			drawingCanvas.ToggleHideAxis(isVisible);
		}

		/// <summary>
		/// Check if element is a grid element (both lines and labels)
		/// </summary>
		private bool IsGridElementByTag(UIElement element)
		{
			// Grid elements are recognized only by their Tag strings. Renaming a tag where
			// elements are created breaks these checks.
			if (element == null) return false;

			if (element is FrameworkElement fe)
			{
				var tag = fe.Tag?.ToString();
				return tag == "AxisLine" || tag == "GridLine" || tag == "GridLabel";
			}
			return false;
		}

		private bool IsAxisElement(UIElement element)
		{
			if (element == null) return false;
			if (element is FrameworkElement fe)
			{
				var tag = fe.Tag?.ToString();
				return tag == "AxisLine";
			}
			return false;
		}

		private bool IsGridElement(UIElement element)
		{
			if (element == null) return false;

			if (element is FrameworkElement fe)
			{
				var tag = fe.Tag?.ToString();
				return tag == "GridLine";
			}
			return false;
		}

		/// <summary>
		/// Removes a wedge from the current shape. The wedge is a triangle from the canvas center
		/// through the start and end points, pushed out past the shape so that the whole sector is
		/// cut.
		/// </summary>
		private void CreateCutShape(Point startPoint, Point endPoint)
		{
			if (currentPath == null || currentPath.Data == null)
				return;

			// Vector from center to startPoint and endPoint
			Vector v1 = startPoint - _centerCanvas;
			Vector v2 = endPoint - _centerCanvas;

			// Find a large enough distance to cover the object
			Rect bounds = currentPath.Data.Bounds;
			// The reach is the larger of the bounds size and the distance from the center to the
			// top-left or bottom-right corner, doubled. For bounds 100x50 with a far corner 120
			// away, the reach is 240, which keeps both rays beyond the shape.
			double maxDistance = Math.Max(Math.Max(bounds.Width, bounds.Height),
					Math.Max(
							Math.Sqrt(Math.Pow(bounds.Left - _centerCanvas.X, 2) + Math.Pow(bounds.Top - _centerCanvas.Y, 2)),
							Math.Sqrt(Math.Pow(bounds.Right - _centerCanvas.X, 2) + Math.Pow(bounds.Bottom - _centerCanvas.Y, 2))
					)) * 2;

			// Normalize the vectors and scale to maxDistance
			Vector ex1 = v1;
			Vector ex2 = v2;

			// A point on the center has no direction, so its vector stays zero and that wedge
			// corner collapses onto the center.
			if (v1.Length > 0)
				ex1 = (v1 / v1.Length) * maxDistance;

			if (v2.Length > 0)
				ex2 = (v2 / v2.Length) * maxDistance;

			// Create points for the cutting triangle
			Point cutPoint1 = _centerCanvas + ex1;
			Point cutPoint2 = _centerCanvas + ex2;

			// Create a triangle for cutting
			PointCollection cutTriangle = [_centerCanvas, cutPoint1, cutPoint2];

			// Create the cutting geometry
			PathFigure cutFigure = new()
			{
				StartPoint = _centerCanvas,
				Segments = [new PolyLineSegment(cutTriangle.Skip(1), true)],
				IsClosed = true
			};

			// Exclude keeps only the shape outside the wedge. The outlined geometry turns the
			// result into plain figures before it is redrawn.
			PathGeometry cutGeometry = new();
			cutGeometry.Figures.Add(cutFigure);

			// Combine geometries using Exclude to remove part of the shape
			CombinedGeometry combinedGeometry = new(
					GeometryCombineMode.Exclude,
					currentPath.Data,
					cutGeometry
			);

			// Convert to PathGeometry
			PathGeometry pathGeometry = combinedGeometry.GetOutlinedPathGeometry();

			ReDrawGeometry(pathGeometry);
		}

		/// <summary>
		/// This function reset all buttons state
		/// </summary>
		private void ResetAllButtonStates()
		{
			btnArrow.IsChecked = false;
			drawingToolLine.IsChecked = false;
			drawingToolPolygon.IsChecked = false;
			drawingToolEllipse.IsChecked = false;
			drawingToolRectangle.IsChecked = false;
			RulerBtn.IsChecked = false;

			isArrowSelected = false;
			isPointAddingRemoving = false;
			isLineShapeDrawing = false;
			isPolygonShapeDrawing = false;
			isEllipseShapeDrawing = false;
			isRectangleShapeDrawing = false;
			isRulerDrawing = false;
			isRulerLineDrawing = false;
			isCuttingMode = false;

			ResetPolygonShapeDrawing();

			// After every tool is cleared, panning becomes the default mode, with a hand cursor.
			btnPanCanvas.IsChecked = true;
			drawingCanvas.Cursor = Cursors.Hand;
			zoomControl.IsPanning = true;
		}

		/// <summary>
		/// Live preview of a cut. The wedge is built as in CreateCutShape, but Intersect shows the
		/// part that would be removed. The old preview is dropped first so only one is ever on the
		/// canvas.
		/// </summary>
		private void ShowTemporaryCutShape(Point startPoint, Point currentPoint)
		{
			// Remove existing temporary shape if any
			if (temporaryCutPath != null)
				drawingCanvas.Children.Remove(temporaryCutPath);

			// The previous preview has already been removed here, so returning early leaves no
			// stale preview behind.
			if (currentPath == null || currentPath.Data == null)
				return;

			// Create temporary cut shape (same logic as CreateCutShape)
			Vector v1 = startPoint - _centerCanvas;
			Vector v2 = currentPoint - _centerCanvas;

			// Find a large enough distance to cover the object
			Rect bounds = currentPath.Data.Bounds;
			double maxDistance = Math.Max(Math.Max(bounds.Width, bounds.Height),
					Math.Max(
							Math.Sqrt(Math.Pow(bounds.Left - _centerCanvas.X, 2) + Math.Pow(bounds.Top - _centerCanvas.Y, 2)),
							Math.Sqrt(Math.Pow(bounds.Right - _centerCanvas.X, 2) + Math.Pow(bounds.Bottom - _centerCanvas.Y, 2))
					)) * 2;

			// Normalize the vectors and scale to maxDistance
			Vector ex1 = v1;
			Vector ex2 = v2;

			if (v1.Length > 0)
				ex1 = (v1 / v1.Length) * maxDistance;

			if (v2.Length > 0)
				ex2 = (v2 / v2.Length) * maxDistance;

			Point cutPoint1 = _centerCanvas + ex1;
			Point cutPoint2 = _centerCanvas + ex2;

			// Create a triangle for cutting
			PointCollection cutTriangle = [_centerCanvas, cutPoint1, cutPoint2];

			// Create the cutting geometry
			PathFigure cutFigure = new()
			{
				StartPoint = _centerCanvas,
				Segments = [new PolyLineSegment(cutTriangle.Skip(1), true)],
				IsClosed = true
			};

			PathGeometry cutGeometry = new();
			cutGeometry.Figures.Add(cutFigure);

			// Calculate what would be cut using Intersect
			CombinedGeometry intersectGeometry = new(
					GeometryCombineMode.Intersect,
					currentPath.Data,
					cutGeometry
			);

			// Create temporary visual
			temporaryCutPath = new Path
			{
				Data = intersectGeometry,
				Fill = Brushes.DarkGray,
				Stroke = Brushes.Red,
				StrokeThickness = 1.0,
				Tag = "TempCutPath"
			};

			drawingCanvas.Children.Add(temporaryCutPath);
		}

		/// <summary>
		/// Walks only PolyLineSegment points. The matched start point is skipped and the matched
		/// end point is included. If the end is never met, everything after the start is returned,
		/// and if the start is never met, the list is empty.
		/// </summary>
		private List<PathSegment> ExtractContourSegments(PathGeometry originalGeometry, Point startPoint, Point endPoint)
		{
			var contourSegments = new List<PathSegment>();
			bool isCollecting = false;
			Point currentPoint = startPoint;

			foreach (var figure in originalGeometry.Figures)
			{
				foreach (var segment in figure.Segments)
				{
					if (segment is PolyLineSegment polyLine)
					{
						for (int i = 0; i < polyLine.Points.Count; i++)
						{
							var point = polyLine.Points[i];

							// Check if we've reached the start point
							if (!isCollecting && IsPointNear(point, startPoint))
							{
								isCollecting = true;
								continue;
							}

							if (isCollecting)
							{
								// Check if we've reached the end point
								if (IsPointNear(point, endPoint))
								{
									contourSegments.Add(new LineSegment(point, true));
									return contourSegments;
								}

								contourSegments.Add(new LineSegment(point, true));
							}
						}
					}
				}
			}

			return contourSegments;
		}

		/// <summary>
		/// Matches within 0.1 canvas units, so points must come from the same geometry and not be
		/// re-derived through rounding.
		/// </summary>
		private bool IsPointNear(Point p1, Point p2, double tolerance = 0.1)
		{
			return (p1 - p2).Length < tolerance;
		}

		private double DistanceFromOriginforCutShape(Point p, Point origin)
		{
			return (p - origin).Length;
		}

		private void UpdateRulerLengthLabel(Point endPoint, double length)
		{
			if (rulerLengthLabel == null)
			{
				rulerLengthLabel = new TextBlock
				{
					Background = Brushes.Green,
					Foreground = Brushes.Black,
					Padding = new Thickness(5),
					FontWeight = FontWeights.Bold,
					FontSize = currentRulerLabelFontSize,
					TextAlignment = TextAlignment.Center
				};

				var border = new Border
				{
					Child = rulerLengthLabel,
					BorderBrush = Brushes.Black,
					BorderThickness = new Thickness(1),
					CornerRadius = new CornerRadius(3)
				};

				drawingCanvas.AddUserDrawing(border, 6);
			}
			else
			{
				rulerLengthLabel.FontSize = currentRulerLabelFontSize;
			}

			// Format the length and display with selected unit
			if (CurrentUnit == MeasurmentUnit.Millimeter)
			{
				rulerLengthLabel.Text = $"{LanguageSupport.Properties.Resources.DATA_POINTS_DISTANCE}: {length:F2} mm";
			}
			else
			{
				rulerLengthLabel.Text = $"{LanguageSupport.Properties.Resources.DATA_POINTS_DISTANCE}: {length:F2}\"";
			}

			var labelContainer = rulerLengthLabel.Parent as Border;
			if (labelContainer != null)
			{
				// Position the label near the end point
				Canvas.SetLeft(labelContainer, endPoint.X + 10);
				Canvas.SetTop(labelContainer, endPoint.Y + 10);
				// int.MaxValue keeps the ruler label above every other element on the canvas.
				Panel.SetZIndex(labelContainer, int.MaxValue);
				// Padding shrinks with zoom but never drops below 2. At zoom 1 it is 5, and at
				// zoom 4 it is 2.
				double scaledPadding = Math.Max(5 / zoomControl.Zoom, 2);
				rulerLengthLabel.Padding = new Thickness(scaledPadding);
			}
		}

		/// <summary>
		/// The path's Tag holds the preview Line. The Line is removed from the canvas, and its end
		/// points are used to build the final triangle.
		/// </summary>
		private void ProcessLineShape(Path _drawingPath)
		{
			if (_drawingPath != null)
			{
				Line _drawingLine = _drawingPath.Tag as Line;
				if (_drawingLine != null)
				{
					drawingCanvas.Children.Remove(_drawingLine);
					var pointA = new Point(_drawingLine.X1, _drawingLine.Y1);
					var pointB = new Point(_drawingLine.X2, _drawingLine.Y2);

					CreateLineShape(pointA, pointB);
				}
			}
		}

		/// <summary>
		/// A line zone is a closed triangle of the canvas center and the two points. It is
		/// registered in linePaths before ProcessNewGeometry handles it.
		/// </summary>
		private void CreateLineShape(Point pointA, Point pointB)
		{
			var centerxy = _centerCanvas;
			PointCollection pointCollection = [];
			pointCollection.Add(pointA);
			pointCollection.Add(pointB);
			pointCollection.Add(centerxy);

			// Get geometry of a triangle spanned from the center
			var curvedAB = new PathFigure
			{
				StartPoint = centerxy,
				IsClosed = true,
				IsFilled = true
			};

			// Edge from the center to the first point
			curvedAB.Segments.Add(new PolyLineSegment(new PointCollection() { centerxy, pointA }, true));

			// Edge between the two points
			curvedAB.Segments.Add(new PolyLineSegment(new PointCollection() { pointA, pointB }, true));

			// Connect to the center
			curvedAB.Segments.Add(new PolyLineSegment(new PointCollection() { pointB, centerxy }, true));

			// Create a geometry from the figures
			var lineGeometry = new PathGeometry();
			lineGeometry.Figures.Add(curvedAB);

			// Create the final triangle Path element
			Path linePath = new()
			{
				Data = lineGeometry,
				Fill = Brushes.Orange,
				Opacity = 0.8,
				Tag = Guid.NewGuid().ToString()
			};
			linePaths.Add(linePath);
			ProcessNewGeometry(linePath);
		}

		private Point InterpolatePoints(Point p1, Point p2, double t)
		{
			return new Point(
					p1.X + t * (p2.X - p1.X),
					p1.Y + t * (p2.Y - p1.Y)
			);
		}

		/// <summary>
		/// Empty poly segments and unknown segment types return fallbackPoint, so the caller's
		/// current point carries on.
		/// </summary>
		private Point GetSegmentEndPoint(PathSegment segment, Point fallbackPoint)
		{
			switch (segment)
			{
				case PolyLineSegment polyLine when polyLine.Points.Count > 0:
					return polyLine.Points.Last();

				case LineSegment line:
					return line.Point;

				case PolyBezierSegment polyBezier when polyBezier.Points.Count > 0:
					return polyBezier.Points.Last();

				case BezierSegment bezier:
					return bezier.Point3;

				default:
					return fallbackPoint;
			}
		}

		/// <summary>
		/// Finds the edge nearest to newPoint for point insertion. segmentIndex counts segments
		/// across all figures in order. Only edges within BaseRulerLabelFontSize are taken, and
		/// (-1, -1) means none was close enough.
		/// </summary>
		private (int segmentIndex, int insertIndex) FindTargetSegmentAndIndex(PathGeometry geometry, Point newPoint)
		{
			int bestSegmentIndex = -1;
			int bestInsertIndex = -1;
			double minDistance = double.MaxValue;

			int currentSegmentIndex = 0;

			foreach (var figure in geometry.Figures)
			{
				Point currentPoint = figure.StartPoint;

				foreach (var segment in figure.Segments)
				{
					switch (segment)
					{
						case PolyLineSegment polyLine:
							Point prevPoint = currentPoint;

							for (int i = 0; i < polyLine.Points.Count; i++)
							{
								Point segmentEndPoint = polyLine.Points[i];

								// Check distance to the line segment
								double distance = DistanceFromPointToLineSegment(newPoint, prevPoint, segmentEndPoint);

								// Strict less-than keeps the first of two equally near edges.
								if (distance < minDistance && distance <= BaseRulerLabelFontSize)
								{
									minDistance = distance;
									bestSegmentIndex = currentSegmentIndex;
									// Index i is the end of the edge from prevPoint, so inserting
									// at i puts the new point between them.
									bestInsertIndex = i; // Insert BEFORE this point index
								}

								prevPoint = segmentEndPoint;
							}

							// Update current point to the last point in this segment
							currentPoint = polyLine.Points.Last();
							break;

						case LineSegment lineSegment:
							double lineDistance = DistanceFromPointToLineSegment(newPoint, currentPoint, lineSegment.Point);

							if (lineDistance < minDistance && lineDistance <= BaseRulerLabelFontSize)
							{
								minDistance = lineDistance;
								bestSegmentIndex = currentSegmentIndex;
								bestInsertIndex = 1; // For a line segment, insert at index 1 (after start, before end)
							}

							currentPoint = lineSegment.Point;
							break;

						case PolyBezierSegment polyBezier:
							// Check against each cubic piece of the curve
							Point prevBezierPoint = currentPoint;

							// Each cubic piece uses three points. A trailing group of fewer than
							// three is ignored.
							for (int i = 0; i < polyBezier.Points.Count; i += 3)
							{
								if (i + 2 < polyBezier.Points.Count)
								{
									Point cp1 = polyBezier.Points[i];
									Point cp2 = polyBezier.Points[i + 1];
									Point endPoint = polyBezier.Points[i + 2];

									// Check distance to the bezier curve
									double bezierDistance = DistanceFromPointToBezierCurve(newPoint, prevBezierPoint, cp1, cp2, endPoint);

									if (bezierDistance < minDistance && bezierDistance <= BaseRulerLabelFontSize)
									{
										minDistance = bezierDistance;
										bestSegmentIndex = currentSegmentIndex;
										bestInsertIndex = i + 3; // Insert after the complete bezier segment
									}

									prevBezierPoint = endPoint;
								}
							}

							if (polyBezier.Points.Count > 0)
								currentPoint = polyBezier.Points.Last();
							break;

						case BezierSegment bezierSegment:
							double singleBezierDistance = DistanceFromPointToBezierCurve(
									newPoint, currentPoint, bezierSegment.Point1, bezierSegment.Point2, bezierSegment.Point3);

							if (singleBezierDistance < minDistance && singleBezierDistance <= BaseRulerLabelFontSize)
							{
								minDistance = singleBezierDistance;
								bestSegmentIndex = currentSegmentIndex;
								bestInsertIndex = 0; // For bezier segments, we'll replace the entire segment
							}

							currentPoint = bezierSegment.Point3;
							break;
					}

					currentSegmentIndex++;
				}
			}

			return (bestSegmentIndex, bestInsertIndex);
		}

		/// <summary>
		/// Clamped projection of p onto segment ab. Here lengthSquared holds the plain length, and
		/// squaring it gives the |ab|² divisor. For a=(0,0), b=(10,0), p=(5,3): t=50/100=0.5,
		/// projection (5,0), distance 3.
		/// </summary>
		private double DistanceFromPointToLineSegment(Point p, Point a, Point b)
		{
			Vector atob = Point.Subtract(b, a);
			Vector atop = Point.Subtract(p, a);

			double lengthSquared = atob.Length;
			// Segments shorter than 0.001 would make the division unstable, so the distance to the
			// start point is used.
			if (lengthSquared < 0.001) // Use small epsilon for zero-length segments
				return Point.Subtract(p, a).Length;

			// Calculate the projection parameter t
			double t = Math.Max(0, Math.Min(1, Vector.Multiply(atop, atob) / (lengthSquared * lengthSquared)));

			// Calculate the projection point
			Point projection = new(a.X + t * atob.X, a.Y + t * atob.Y);

			return Point.Subtract(p, projection).Length;
		}

		/// <summary>
		/// Approximates the distance by checking sampleCount+1 evenly spaced curve points, so the
		/// result can exceed the true distance by up to the gap between samples.
		/// </summary>
		private double DistanceFromPointToBezierCurve(Point p, Point p0, Point p1, Point p2, Point p3, int sampleCount = 50)
		{
			double minDistance = double.MaxValue;

			// Sample points along the bezier curve
			for (int i = 0; i <= sampleCount; i++)
			{
				double t = (double)i / sampleCount;
				Point curvePoint = GetPointOnBezierCurve(p0, p1, p2, p3, t);
				double distance = Point.Subtract(p, curvePoint).Length;

				if (distance < minDistance)
					minDistance = distance;
			}

			return minDistance;
		}

		private Point GetPointOnBezierCurve(Point p0, Point p1, Point p2, Point p3, double t)
		{
			// Cubic Bézier curve formula: B(t) = (1-t)³P₀ + 3(1-t)²tP₁ + 3(1-t)t²P₂ + t³P₃
			double oneMinusT = 1 - t;
			double oneMinusTSquared = oneMinusT * oneMinusT;
			double oneMinusTCubed = oneMinusTSquared * oneMinusT;
			double tSquared = t * t;
			double tCubed = tSquared * t;

			double x = oneMinusTCubed * p0.X + 3 * oneMinusTSquared * t * p1.X +
								 3 * oneMinusT * tSquared * p2.X + tCubed * p3.X;

			double y = oneMinusTCubed * p0.Y + 3 * oneMinusTSquared * t * p1.Y +
								 3 * oneMinusT * tSquared * p2.Y + tCubed * p3.Y;

			return new Point(x, y);
		}

		/// <summary>
		/// Get point on quadratic bezier curve (for 2-point curves)
		/// </summary>
		private Point GetPointOnQuadraticBezierCurve(Point p0, Point p1, Point p2, double t)
		{
			// Quadratic Bézier curve formula: B(t) = (1-t)²P₀ + 2(1-t)tP₁ + t²P₂
			double oneMinusT = 1 - t;
			double oneMinusTSquared = oneMinusT * oneMinusT;
			double tSquared = t * t;

			double x = oneMinusTSquared * p0.X + 2 * oneMinusT * t * p1.X + tSquared * p2.X;
			double y = oneMinusTSquared * p0.Y + 2 * oneMinusT * t * p1.Y + tSquared * p2.Y;

			return new Point(x, y);
		}

		/// <summary>
		/// Distance calculation using coarse sampling and local refinement for more precise results on complex curves
		/// </summary>
		private double DistanceFromPointToBezierCurveHighPrecision(Point p, Point p0, Point p1, Point p2, Point p3)
		{
			double minDistance = double.MaxValue;
			double bestT = 0;

			// First, get a rough estimate with uniform sampling
			for (int i = 0; i <= 20; i++)
			{
				double t = i / 20.0;
				Point curvePoint = GetPointOnBezierCurve(p0, p1, p2, p3, t);
				double distance = Point.Subtract(p, curvePoint).Length;

				if (distance < minDistance)
				{
					minDistance = distance;
					bestT = t;
				}
			}

			// Refine around the best T value
			double start = Math.Max(0, bestT - 0.1);
			double end = Math.Min(1, bestT + 0.1);

			for (int i = 0; i <= 10; i++)
			{
				double t = start + (end - start) * i / 10.0;
				Point curvePoint = GetPointOnBezierCurve(p0, p1, p2, p3, t);
				double distance = Point.Subtract(p, curvePoint).Length;

				if (distance < minDistance)
					minDistance = distance;
			}

			return minDistance;
		}

		/// <summary>
		/// Clears the polygon in progress only when one exists. The guide line and collected points
		/// are dropped together with the visual.
		/// </summary>
		private void ResetPolygonShapeDrawing()
		{
			isPolygonShapeDrawing = false;
			if (currentPolygon != null)
			{
				RemovePolygonGuideLine();
				polygonPoints.Clear();
				if (currentPolygon != null)
				{
					drawingCanvas.Children.Remove(currentPolygon);
					currentPolygon = null;
				}
			}
		}

		private void ShowCenterCross(Point center)
		{
			var pathGroup = new GeometryGroup();

			// The cross arms reach 500 units each way from the center. Hit testing is off so
			// clicks pass through to the shapes below.
			double lineLength = 500.0;
			var horizontal = new LineGeometry(new Point(center.X - lineLength, center.Y), new Point(center.X + lineLength, center.Y));
			var vertical = new LineGeometry(new Point(center.X, center.Y - lineLength), new Point(center.X, center.Y + lineLength));

			pathGroup.Children.Add(horizontal);
			pathGroup.Children.Add(vertical);

			_centerCrossPath = new Path
			{
				Stroke = new SolidColorBrush(Colors.Red),
				StrokeThickness = currentRulerLineThickness,
				Data = pathGroup,
				IsHitTestVisible = false,
				Tag = "CenterCross"
			};
			// Z-index 10001 keeps the cross above normal drawings, while the ruler label stays on
			// top.
			Panel.SetZIndex(_centerCrossPath, 10001);

			drawingCanvas.Children.Add(_centerCrossPath);
		}

		/// <summary>
		/// Setting the field to null lets ShowCenterCross add a fresh cross later. Calling this
		/// twice does nothing the second time.
		/// </summary>
		private void RemoveCenterCross()
		{
			if (_centerCrossPath != null)
			{
				drawingCanvas.Children.Remove(_centerCrossPath);
				_centerCrossPath = null;
			}
		}
	}
}
