/*
 * A node for a WPF tree view that holds a name, a visibility flag and an expanded state, with
 * child nodes forming the hierarchy. Each setter raises PropertyChanged so the view follows
 * changes.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace AnticollisionDataModel.Models
{
    public class Node : INotifyPropertyChanged
    {
        public Node()
        {
            // Created here so Children is never null on a new node. Adds and removes raise
            // collection-change events, but assigning a new collection through the setter raises
            // no PropertyChanged.
            Children = new ObservableCollection<Node>();
        }

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        /// <summary>
        /// A derived node can override Name; an override that bypasses this setter also bypasses
        /// its change notification.
        /// </summary>
        public virtual string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        public ObservableCollection<Node> Children { get; set; }

        /// <summary>
        /// Nodes start visible and collapsed.
        /// </summary>
        private bool _isVisible = true;
        private string _name;
        private bool _isExpanded;
        private int _index;

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
