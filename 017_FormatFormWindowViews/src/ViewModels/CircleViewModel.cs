/*
 * The circle tab of the format form: center and radius.
 */
using System.Windows;
using FormatFormWindow.Models;

namespace FormatFormWindow.ViewModels
{
    public class CircleViewModel : ShapeViewModelBase
    {
        private double _centerXPoint;
        private double _centerYPoint;
        private double _radius;

        public double CenterXPoint
        {
            get => _centerXPoint;
            set => SetProperty(ref _centerXPoint, value);
        }

        public double CenterYPoint
        {
            get => _centerYPoint;
            set => SetProperty(ref _centerYPoint, value);
        }

        public double Radius
        {
            get => _radius;
            set => SetProperty(ref _radius, value);
        }

        public override DrawingBase CreateDrawing()
        {
            return new CircleDrawing
            {
                Center = new Point(CenterXPoint, CenterYPoint),
                Radius = Radius
            };
        }
    }
}
