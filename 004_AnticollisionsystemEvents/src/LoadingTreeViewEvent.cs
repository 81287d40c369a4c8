using Prism.Events;


namespace AnticollisionsystemEvents
{

    /// <summary>
    /// The bool payload gives the loading state of the tree view.
    /// </summary>
    public class LoadingTreeViewEvent : PubSubEvent<bool>
    {
    }
}
