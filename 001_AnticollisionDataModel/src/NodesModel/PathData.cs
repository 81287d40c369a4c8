/*
 * Describes one drawable path for a WPF view: its geometry, fill brush, opacity, stretch, size and
 * stacking order. Every setter stores the value and raises PropertyChanged with the property's
 * name, so bindings refresh on each assignment, even one that repeats the current value. Clone
 * gives a separate item with the same look.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace AnticollisionDataModel.NodesModel
{
    public class PathData : INotifyPropertyChanged, System.ICloneable
    {
        private Geometry _data;
        private Brush _fill;
        /// <summary>
        /// Starts fully opaque and uniformly stretched within a 100 by 100 box, at z-index 0.
        /// </summary>
        private double _opacity = 1;
        private Stretch _stretch = Stretch.Uniform;
        private double _width = 100;
        private double _height = 100;
        private int _zIndex;

        public Geometry Data
        {
            get => _data;
            set
            {
                _data = value;
                OnPropertyChanged();
            }
        }

        public Brush Fill
        {
            get => _fill;
            set
            {
                _fill = value;
                OnPropertyChanged();
            }
        }

        public double Opacity
        {
            get => _opacity;
            set
            {
                _opacity = value;
                OnPropertyChanged();
            }
        }

        public Stretch Stretch
        {
            get => _stretch;
            set
            {
                _stretch = value;
                OnPropertyChanged();
            }
        }

        public double Width
        {
            get => _width;
            set
            {
                _width = value;
                OnPropertyChanged();
            }
        }

        public double Height
        {
            get => _height;
            set
            {
                _height = value;
                OnPropertyChanged();
            }
        }

        public int ZIndex
        {
            get => _zIndex;
            set
            {
                _zIndex = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters pass no argument.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Geometry is a Freezable whose Clone gives a modifiable deep copy, so editing the clone's
        /// geometry leaves this one unchanged, while the Fill brush is shared by reference. A null
        /// Data stays null. The setters raise PropertyChanged here, but no handler is attached to
        /// the new object yet.
        /// </summary>
        public object Clone()
        {
            return new PathData
            {
                Data = this.Data?.Clone(),
                Fill = this.Fill,
                Opacity = this.Opacity,
                Stretch = this.Stretch,
                Width = this.Width,
                Height = this.Height,
                ZIndex = this.ZIndex
            };
        }
    }
}
