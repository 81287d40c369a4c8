/*
 * Carries the field set chosen on the monitoring screen, so its view draws that set's fields.
 */
using AnticollisionDataModel.Models;
using Prism.Events;

namespace PelroVo
{
    public class SelectedNodeChangedEvent : PubSubEvent<ParentNode>
    {
    }
}
