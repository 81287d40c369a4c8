/*
 * A circle given by its center and radius.
 */
using System.Windows;

namespace FormatFormWindow.Models
{
    public class CircleDrawing : DrawingBase
    {
        public CircleDrawing() : base(DrawingType.CircleDrawing)
        {
        }

        public Point Center { get; set; }
        public double Radius { get; set; }
    }
}
