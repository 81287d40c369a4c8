/*
 * Part of the stand-in for the sensor vendor's SDK; it is not the vendor's code. The scene the
 * stand-in sensors measure: a rectangular room (8 m by 7 m, the sensor off its centre) with one
 * round pillar. DistanceAt gives the distance in mm from the sensor to the first surface along a
 * ray, the ray at angle a running along (cos a, sin a).
 */
using System;

namespace TaltaNia
{
    internal static class SimulatedRoom
    {
        private const double WallLeft = -2000.0;
        private const double WallRight = 6000.0;
        private const double WallBottom = -3000.0;
        private const double WallTop = 4000.0;
        private const double PillarX = 2500.0;
        private const double PillarY = 1500.0;
        private const double PillarRadius = 300.0;

        internal static double DistanceAt(double degrees)
        {
            double radians = degrees * Math.PI / 180.0;
            double dx = Math.Cos(radians);
            double dy = Math.Sin(radians);

            double distance = double.MaxValue;
            if (dx > 1e-9)
            {
                distance = Math.Min(distance, WallRight / dx);
            }
            else if (dx < -1e-9)
            {
                distance = Math.Min(distance, WallLeft / dx);
            }
            if (dy > 1e-9)
            {
                distance = Math.Min(distance, WallTop / dy);
            }
            else if (dy < -1e-9)
            {
                distance = Math.Min(distance, WallBottom / dy);
            }

            // Ray and pillar: solve |t*d - c| = r for the nearest positive t.
            double along = dx * PillarX + dy * PillarY;
            double across = (PillarX * PillarX + PillarY * PillarY) - along * along;
            double radiusSquared = PillarRadius * PillarRadius;
            if (along > 0 && across <= radiusSquared)
            {
                double hit = along - Math.Sqrt(radiusSquared - across);
                if (hit > 0)
                {
                    distance = Math.Min(distance, hit);
                }
            }

            return distance;
        }
    }
}
