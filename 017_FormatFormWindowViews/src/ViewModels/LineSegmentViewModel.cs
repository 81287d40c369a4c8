/*
 * The line segment tab of the format form: the end points A and B.
 */
using System.Windows;
using FormatFormWindow.Models;

namespace FormatFormWindow.ViewModels
{
    public class LineSegmentViewModel : ShapeViewModelBase
    {
        private double _axPosition;
        private double _ayPosition;
        private double _bxPosition;
        private double _byPosition;

        public double AxPosition
        {
            get => _axPosition;
            set => SetProperty(ref _axPosition, value);
        }

        public double AyPosition
        {
            get => _ayPosition;
            set => SetProperty(ref _ayPosition, value);
        }

        public double BxPosition
        {
            get => _bxPosition;
            set => SetProperty(ref _bxPosition, value);
        }

        public double ByPosition
        {
            get => _byPosition;
            set => SetProperty(ref _byPosition, value);
        }

        public override DrawingBase CreateDrawing()
        {
            return new LineDrawing
            {
                StartPoint = new Point(AxPosition, AyPosition),
                EndPoint = new Point(BxPosition, ByPosition)
            };
        }
    }
}
