/*
 * The polygon tab of the format form: a list of corner points, three to begin with (the fewest
 * the field canvas draws), to which Add appends one at a time.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using FormatFormWindow.Models;
using Prism.Commands;

namespace FormatFormWindow.ViewModels
{
    public class PolygonViewModel : ShapeViewModelBase
    {
        public PolygonViewModel()
        {
            Points = new ObservableCollection<PolygonPoint> { new PolygonPoint(), new PolygonPoint(), new PolygonPoint() };
            AddPointCommand = new DelegateCommand(() => Points.Add(new PolygonPoint()));
        }

        public ObservableCollection<PolygonPoint> Points { get; }

        public DelegateCommand AddPointCommand { get; }

        public override DrawingBase CreateDrawing()
        {
            return new PolygonDrawing
            {
                Points = Points.Select(p => new Point(p.X, p.Y)).ToList()
            };
        }
    }
}
