using System.Collections.Generic;
using System.Windows.Media;

namespace AnticollisionDataModel.Models
{
    /// <summary>
    /// Tree node for one field; Shape and FieldType raise change notifications only when the value
    /// actually changes.
    /// </summary>
    public class ChildNode : Node, System.ICloneable
    {
        private bool _isHighlighted;
        private bool _isSelected;
        private string _name;
        private PathGeometry _shape;
        private int _fieldType;
        private FieldTypeItem _selectedFieldTypeItem;
        #region Properties

        /// <summary>
        /// Sets and gets IsEditing which indicates whether the TreeViewItem
        /// is currently being edited.
        /// </summary>
        public bool IsEditing { get; set; }

        /// <summary>
        /// Sets and gets IsHighlighted which indicates whether the TreeViewItem
        /// is highlighted for drop.
        /// </summary>
        public bool IsHighlighted
        {
            get { return this._isHighlighted; }
            set
            {
                this._isHighlighted = value;
                this.OnPropertyChanged("IsHighlighted");
            }
        }

        /// <summary>
        /// Sets and gets IsSelected which indicates whether the TreeViewItem
        /// is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                this._isSelected = value;
                this.OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Sets and gets Name of the TreeViewItem.
        /// </summary>
        public string Name
        {
            get { return this._name; }
            set
            {
                this._name = value;
                this.OnPropertyChanged("Name");
            }
        }
        /// <summary>
        /// May be null; Clone replaces null with an empty list.
        /// </summary>
        public List<int> SensorPoints { get; set; } 
        public PathGeometry Shape
        {
            get { return this._shape; }
            set
            {
                if(this._shape !=value)
                {
                    this._shape = value;
                    this.OnPropertyChanged(nameof(Shape));
                }
            }
        }
        public bool FromSensor { get; set; }
        public int FieldType 
        {
            get { return this._fieldType; } 
            set 
            { 
                if(this._fieldType !=value)
                {
                    this._fieldType = value;
                    this.OnPropertyChanged(nameof(FieldType));
                } 
            }
        }
        #endregion
        /// <summary>
        /// Deep copy of name, type, points and shape; IsSelected, IsHighlighted and IsEditing are
        /// not copied and start as false.
        /// </summary>
        public object Clone()
        {
            return new ChildNode
            {
                Name = this != null ? this.Name : null,
                FieldType = this.FieldType,
                SensorPoints = this.SensorPoints == null
                    ? new List<int>()
                    : new List<int>(this.SensorPoints),
                FromSensor = this.FromSensor,
                Shape = this.Shape != null
                    ? this.Shape.Clone()
                    : null
            };
        }
        /// <summary>
        /// Compares only sensor points, in order; name, type and shape are ignored. Example: [1,2]
        /// and [2,1] differ.
        /// </summary>
        public bool IsSameAs(ChildNode other)
        {
            // A null point list on the other node counts as different; a null list on this node
            // throws at the count check below.
            if (other == null || other.SensorPoints == null)
                return false;

            if (this.SensorPoints.Count != other.SensorPoints.Count)
                return false;

            for (int i = 0; i < this.SensorPoints.Count; i++)
            {
                if (this.SensorPoints[i] != other.SensorPoints[i])
                    return false;
            }

            return true;
        }

    }
}
