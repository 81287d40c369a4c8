using AnticollisionDataModel.Models;
using Prism.Events;
using System.Collections.ObjectModel;

namespace AnticollisionDeviceConfiguration.Events
{
    /// <summary>
    /// Subscribers receive the publisher's collection of parent device nodes as published.
    /// </summary>
    public class SendReceiveNodes : PubSubEvent<ObservableCollection<ParentNode>> { }
}
