/*
 * The rectangle tab of the format form: top left corner, width, height and rotation in degrees.
 */
using System.Windows;
using FormatFormWindow.Models;

namespace FormatFormWindow.ViewModels
{
    public class RectangleViewModel : ShapeViewModelBase
    {
        private double _cornerXPoint;
        private double _cornerYPoint;
        private double _width;
        private double _height;
        private double _rotation;

        public double CornerXPoint
        {
            get => _cornerXPoint;
            set => SetProperty(ref _cornerXPoint, value);
        }

        public double CornerYPoint
        {
            get => _cornerYPoint;
            set => SetProperty(ref _cornerYPoint, value);
        }

        public double Width
        {
            get => _width;
            set => SetProperty(ref _width, value);
        }

        public double Height
        {
            get => _height;
            set => SetProperty(ref _height, value);
        }

        public double Rotation
        {
            get => _rotation;
            set => SetProperty(ref _rotation, value);
        }

        public override DrawingBase CreateDrawing()
        {
            return new RectangleDrawing
            {
                TopLeft = new Point(CornerXPoint, CornerYPoint),
                Width = Width,
                Height = Height,
                Angle = Rotation
            };
        }
    }
}
