/*
 * Turns a list of scan distances into a closed WPF polygon fanned out around a canvas centre, and
 * converts between millimetres, inches and pixels at 96 pixels per inch. ConvertToCartesian places
 * one point per distance along a ray and draws the outline from the centre through those points
 * and back, using ConvertToPixels for every length.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GallaVik.Helpers
{
    public static class AntiCollisionGeometryConverter
    {
        public static PathGeometry ConvertToCartesian(List<LineGeometry> lineGeometries, Point _centerCanvas, List<int> distancesInMm, double resolution)
        {
            List<Point> combinedcombinedPoints = new List<Point>();

            lineGeometries = new List<LineGeometry>();

            List<Point> intersectionPoints = new List<Point>();

            Point centerCanvas = _centerCanvas;

            double startAngle = 0.0;

            double iniRotationAngle = 132.4;

            // Used to rotate raw data so point 0 is perpendicular with the bottom of the canvas

            RotateTransform rotateTransform = new RotateTransform(iniRotationAngle, centerCanvas.X, centerCanvas.Y);
            
            PointCollection _pointCollection = new PointCollection();

            for (int i = 0; i < distancesInMm.Count; i++)
            {
                // Ray angle in radians is the index times resolution, offset by 132.4 degrees; for
                // example i = 2 with resolution 0.5 gives 133.4 degrees. WPF's y axis points down,
                // so growing angles sweep clockwise on screen.
                double angle = (startAngle + i * resolution + iniRotationAngle) * Math.PI / 180;

                Vector light_vector = new Vector(Math.Cos(angle), Math.Sin(angle));

                // 254 mm becomes 254 / 25.4 * 96 = 960 pixels.
                double lengthInPixels = ConvertToPixels(distancesInMm[i]);

                Point pointXY = centerCanvas + lengthInPixels * light_vector;

                _pointCollection.Add(pointXY);
            }

            // Starting and closing at the centre makes the outline a fan; with no distances the
            // figure holds only its start point.
            PathFigure combinedFigure = new PathFigure()
            {
                StartPoint = _centerCanvas,
                IsClosed = true
            };

            for (int i = 0; i < _pointCollection.Count; i++)
            {
                combinedFigure.Segments.Add(new LineSegment(_pointCollection[i], true));
            }

            PathGeometry combinedPathGeometry = new PathGeometry();

            combinedPathGeometry.Figures.Add(combinedFigure);

            // Create a Path object and add the combined figure to it

            Path combinedPath = new Path()
            {
                Stroke = Brushes.Black,
                StrokeThickness = 1,
                Fill = Brushes.DarkGoldenrod,
                Opacity = 0.8,
                Data = combinedPathGeometry,
                Tag = "CombinedShape"
            };

            return combinedPathGeometry;
        }

        public static double ConvertToPixels(double mm)
        {
            return mm / 25.4 * 96;
        }
        public static int ConvertToMilimeter(double v)
        {
            // The cast truncates toward zero: 100 px is 26.46 mm, returned as 26; use the
            // Precision variant to keep the fraction.
            return (int)(v / 96 * 25.4);
        }
        public static double ConvertToMilimeterPrecision(double v)
        {
            return (double)(v / 96 * 25.4);
        }
        public static int ConvertToInch(double v)
        {
            return (int)(v / 96);
        }
        public static double ConvertToInchPrecision(double v)
        {
            return (double)(v / 96);
        }
        public static double ConvertInchesToPixels(double inches)
        {
            return inches * 96;
        }

    }
}
