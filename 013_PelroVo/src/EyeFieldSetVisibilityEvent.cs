/*
 * Asks to show or hide a field (ChildNode) or a whole field set (ParentNode).
 */
using AnticollisionDataModel.Models;
using Prism.Events;

namespace PelroVo
{
    public class EyeFieldSetVisibilityEvent : PubSubEvent<(ChildNode ChildNode, ParentNode ParentNode, bool IsVisible)>
    {
    }
}
