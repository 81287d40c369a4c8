using AnticollisionDataModel.Enums;
using AnticollisionDataModel.Extension;
using AnticollisionDataModel.NodesModel;
using Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace AnticollisionDataModel.Models
{
    /// <summary>
    /// A named, numbered group of protection fields whose child shapes are merged into one drawing,
    /// with per-field colour, opacity and layer order.
    /// </summary>
    public class ParentNode : Node, ICloneable
    {
        private DelegateCommand _startEditCommand;
        private bool _isHighlighted;
        private bool _isSelected;
        private bool _isEditing = false;
        private int _index;
        private GeometryGroup _combinedShape;
        private ObservableCollection<PathData> _pathCollection;

        public bool IsHighlighted
        {
            get { return _isHighlighted; }
            set
            {
                _isHighlighted = value;
                OnPropertyChanged();
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            // Setting this pushes the same value to every child, overwriting any selection made on
            // a child alone.
            set
            {
                _isSelected = value;

                // Cập nhật trạng thái chọn cho tất cả các nút con
                foreach (var child in Children)
                {
                    child.IsSelected = value;
                }

                OnPropertyChanged();
            }
        }

        public bool IsEditing
        {
            get => _isEditing;
            set { _isEditing = value; OnPropertyChanged(); }
        }


        public override string Name
        {
            get => base.Name;
            set
            {
                base.Name = value;
                OnPropertyChanged(nameof(DisplayName));
            }
        }


        public DelegateCommand StartEditCommand => _startEditCommand ?? (_startEditCommand = new DelegateCommand(ExecuteStartEdit));


        private void ExecuteStartEdit()
        {
            IsEditing = true;
        }

        public int Index
        {
            get
            {
                return _index;
            }

            set
            {
                // Notifications are raised only on an actual change, and DisplayName is refreshed
                // because it is built from Index.
                if (_index != value)
                {
                    _index = value;
                    OnPropertyChanged(nameof(Index));
                    OnPropertyChanged(nameof(DisplayName));
                }
            }
        }

        public GeometryGroup CombinedShape
        {
            get => _combinedShape;
            set
            {
                _combinedShape = value;
                OnPropertyChanged(nameof(CombinedShape));

            }
        }

        public ObservableCollection<PathData> PathCollection
        {
            get => _pathCollection;
            set { _pathCollection = value; OnPropertyChanged(nameof(PathCollection)); }
        }

        //Update CombinedShape when children is changed
        public void UpdateCombinedShape()
        {
            GeometryGroup combined = new GeometryGroup();
            ObservableCollection<PathData> pathDataCollection = new ObservableCollection<PathData>();
            // The value carries over between children, so a child whose field type matches no case
            // reuses the layer order of the previous child, or 0 if it is the first.
            var index = 0;

            foreach (var child in Children)
            {
                // Null children and children without a shape are skipped, so they add nothing to
                // either the merged drawing or the path list.
                if (child?.Shape != null)
                {
                    // The child's own geometry instance is added to the group, not a copy, so
                    // later changes to it show in the merged drawing.
                    combined.Children.Add(child.Shape);

                    //Mapping ZIndex
                    switch (child.FieldType)
                    {
                        case (int)FieldType.WarningField:
                            index = (int)ZIndex.Warning;
                            break;
                        case (int)FieldType.MediumProtectiveField:
                            index = (int)ZIndex.Medium;
                            break;
                        case (int)FieldType.CriticalProtectiveField:
                            index = (int)ZIndex.Critical;
                            break;
                        default: break;
                    }

                    PathData path = new PathData
                    {
                        Data = child.Shape,
                        Fill = GetColorForFieldType(child.FieldType),
                        Opacity = GetOpacityForFieldType(child.FieldType),
                        Stretch = Stretch.Uniform,
                        Width = 100,
                        Height = 100,
                        ZIndex = index
                    };
                    pathDataCollection.Add(path);
                }
            }

            // Both properties get fresh objects on every rebuild, so bindings see a new instance
            // each time rather than edits to the old one.
            CombinedShape = combined;
            PathCollection = pathDataCollection;
            OnPropertyChanged(nameof(PathCollection));
            OnPropertyChanged(nameof(CombinedShape));
        }

        //Handle for Color
        private Brush GetColorForFieldType(int fieldType)
        {
            switch (fieldType)
            {
                case (int)FieldType.WarningField:
                    // The cast throws if the resource is missing or is not a solid brush, and
                    // Application.Current must exist when this runs.
                    return (SolidColorBrush)Application.Current.Resources["NearFieldColorBrush"];
                case (int)FieldType.MediumProtectiveField:
                    return (SolidColorBrush)Application.Current.Resources["MiddleFieldColorBrush"];
                case (int)FieldType.CriticalProtectiveField:
                    return (SolidColorBrush)Application.Current.Resources["FarFieldColorBrush"];
                default:
                    return (SolidColorBrush)Application.Current.Resources["DefaultFieldColorBrush"];
            }
        }

        //Handle for Opacity
        private double GetOpacityForFieldType(int fieldType)
        {
            switch (fieldType)
            {
                case (int)FieldType.WarningField:
                    // All three known field types use the same opacity; only unknown types draw
                    // fully opaque.
                    return 0.8;
                case (int)FieldType.MediumProtectiveField:
                    return 0.8;
                case (int)FieldType.CriticalProtectiveField:
                    return 0.8;
                default:
                    return 1; // Giá trị mặc định
            }
        }

        // Create a deep copy of the object
        public object Clone()
        {
            // Children are deep-copied through each child's Clone, while IsSelected and
            // IsHighlighted are not copied and start false.
            var clone = new ParentNode();
            foreach (var c in this.Children)
            {
                clone.Children.Add((ChildNode)c.Clone());
            }
            clone.Name = this.Name;
            clone.Index = this.Index;
            clone.IsEditing = this.IsEditing;
            clone.CombinedShape = this.CombinedShape?.Clone();
            clone.PathCollection = new ObservableCollection<PathData>(
                this.PathCollection.Select(p => (PathData)p.Clone()));
            return clone;
        }

        /// <summary>
        /// For Index 2 and Name "Front" this gives "2. Front".
        /// </summary>
        public string DisplayName => $"{Index}. {Name}";

        public ObservableCollection<ChildNode> Children { get; set; }
        public ParentNode()
        {
            Children = new ObservableCollection<ChildNode>();
            PathCollection = new ObservableCollection<PathData>(); // Khởi tạo danh sách PathData
            // The merged drawing and path list are rebuilt only once the group holds at least
            // three children; with fewer, they keep their previous contents, empty for a new
            // group.
            Children.CollectionChanged += (s, e) =>
            {
                //Update the combined shape only once there are at least 3 children
                if (Children.Count >= 3)
                {
                    UpdateCombinedShape();
                }
            };

        }
    }
}
