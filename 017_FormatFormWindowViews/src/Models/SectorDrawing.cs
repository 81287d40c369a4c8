/*
 * A pie slice of the given radius between two angles in degrees, counter-clockwise from the X
 * axis.
 */
using System.Windows;

namespace FormatFormWindow.Models
{
    public class SectorDrawing : DrawingBase
    {
        public SectorDrawing() : base(DrawingType.SectorDrawing)
        {
        }

        public Point Center { get; set; }
        public double Radius { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
    }
}
