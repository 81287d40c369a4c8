/*
 * Limits for the rectangle of the format form. From its top left corner a rectangle's width runs
 * along the direction of its angle and its height a quarter turn clockwise from it (downwards when
 * the angle is 0); each may grow until it meets the edge of the allowed area. Example: corner
 * (100, 200) at angle 0 in the area -1000..1000 gives a width of at most 900 and a height of at
 * most 1200.
 */
using System;

namespace FormatFormWindow.Helpers
{
    public static class GeometryHelpers
    {
        /// <summary>
        /// Returns how long the width and the height edges starting at (x, y) may be before they
        /// leave the area [xMin, xMax] x [yMin, yMax]; the angle is in degrees, counter-clockwise.
        /// A corner outside the area gives a negative limit.
        /// </summary>
        public static (double maxWidth, double maxHeight) CalculateMaxDimensions(double x, double y, double angle,
            double xMin, double xMax, double yMin, double yMax)
        {
            double radians = angle * Math.PI / 180.0;
            double cos = Math.Cos(radians);
            double sin = Math.Sin(radians);

            double maxWidth = DistanceToEdge(x, y, cos, sin, xMin, xMax, yMin, yMax);
            double maxHeight = DistanceToEdge(x, y, sin, -cos, xMin, xMax, yMin, yMax);
            return (maxWidth, maxHeight);
        }

        /// <summary>
        /// Distance from (x, y) along the unit direction (dx, dy) to the first edge of the area.
        /// </summary>
        private static double DistanceToEdge(double x, double y, double dx, double dy,
            double xMin, double xMax, double yMin, double yMax)
        {
            double alongX = dx > 0 ? (xMax - x) / dx : dx < 0 ? (xMin - x) / dx : double.PositiveInfinity;
            double alongY = dy > 0 ? (yMax - y) / dy : dy < 0 ? (yMin - y) / dy : double.PositiveInfinity;
            return Math.Min(alongX, alongY);
        }
    }
}
