using AnticollisionDataModel.Models;
using Prism.Events;
using System.Collections.ObjectModel;

namespace AnticollisionsystemEvents
{
    /// <summary>
    /// The collection instance itself is passed, so changes by a subscriber are visible to others
    /// holding it.
    /// </summary>
    public class TreeViewDataLoadedEvent : PubSubEvent<ObservableCollection<ParentNode>>
    {

    }
}
