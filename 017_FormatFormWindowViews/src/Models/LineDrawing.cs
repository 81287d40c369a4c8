/*
 * A line segment from StartPoint to EndPoint.
 */
using System.Windows;

namespace FormatFormWindow.Models
{
    public class LineDrawing : DrawingBase
    {
        public LineDrawing() : base(DrawingType.LineDrawing)
        {
        }

        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
    }
}
