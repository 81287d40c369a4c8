/*
 * A polygon given by its corner points in order; the field canvas closes it through the sensor
 * origin.
 */
using System.Collections.Generic;
using System.Windows;

namespace FormatFormWindow.Models
{
    public class PolygonDrawing : DrawingBase
    {
        public PolygonDrawing() : base(DrawingType.PolygonDrawing)
        {
        }

        public List<Point> Points { get; set; } = new List<Point>();
    }
}
