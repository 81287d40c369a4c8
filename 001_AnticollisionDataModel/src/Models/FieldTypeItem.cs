/*
 * A selectable entry for a WPF list that pairs an integer field type with a display name and a
 * brush. Each setter stores the value and raises PropertyChanged with the property's name, even
 * when the value is unchanged, so a binding on IsSelected follows every toggle made from code.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace AnticollisionDataModel.Models
{
    public class FieldTypeItem : INotifyPropertyChanged
    {
        public int FieldType
        {
            get => _fieldType;
            set
            {
                _fieldType = value;
                OnPropertyChanged(nameof(FieldType));
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public Brush Color
        {
            get => _color;
            set
            {
                _color = value;
                OnPropertyChanged(nameof(Color));
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        private int _fieldType;
        private string _name;
        private Brush _color;
        private bool _isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers run synchronously on the thread that sets the property.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
