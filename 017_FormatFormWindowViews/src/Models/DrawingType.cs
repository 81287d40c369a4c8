/*
 * The kinds of shape the format form hands to the field canvas; the canvas picks its drawing
 * routine by this value.
 */
namespace FormatFormWindow.Models
{
    public enum DrawingType
    {
        RectangleDrawing,
        CircleDrawing,
        PolygonDrawing,
        LineDrawing,
        SectorDrawing
    }
}
