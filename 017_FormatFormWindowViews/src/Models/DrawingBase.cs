/*
 * A shape typed in the format form, in real coordinates of the current unit (millimetres or
 * inches, the sensor at the origin, Y up). DrawingSelectedEvent carries it to the field canvas,
 * which casts it by Type.
 */
namespace FormatFormWindow.Models
{
    public abstract class DrawingBase
    {
        protected DrawingBase(DrawingType type)
        {
            Type = type;
        }

        public DrawingType Type { get; }
    }
}
