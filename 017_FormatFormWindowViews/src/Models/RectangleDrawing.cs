/*
 * A rectangle given by its top left corner, its width (along X) and height (downwards along Y),
 * turned by Angle degrees around its own center.
 */
using System.Windows;

namespace FormatFormWindow.Models
{
    public class RectangleDrawing : DrawingBase
    {
        public RectangleDrawing() : base(DrawingType.RectangleDrawing)
        {
        }

        public Point TopLeft { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Angle { get; set; }
    }
}
