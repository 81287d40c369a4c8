/*
 * The field set tree sent with ShapeVisibilityEvent after a field or field set was shown or
 * hidden; each node's IsVisible tells whether its shapes are drawn.
 */
using AnticollisionDataModel.Models;
using System.Collections.ObjectModel;

namespace GallaVik.Event
{
    public class ShapeVisibilityInfo
    {
        public ShapeVisibilityInfo(ObservableCollection<ParentNode> nodes)
        {
            Nodes = nodes;
        }

        public ObservableCollection<ParentNode> Nodes { get; }
    }
}
