/*
 * One editable corner of the polygon in the format form; a class rather than a Point so that the
 * X and Y boxes of each row can write back to it.
 */
using Prism.Mvvm;

namespace FormatFormWindow.Models
{
    public class PolygonPoint : BindableBase
    {
        private double _x;
        private double _y;

        public double X
        {
            get => _x;
            set => SetProperty(ref _x, value);
        }

        public double Y
        {
            get => _y;
            set => SetProperty(ref _y, value);
        }
    }
}
