/*
 * Carries the field set and field now selected for drawing.
 */
using GallaVik.GlobalVariables;
using Prism.Events;

namespace PelroVo
{
    public class SelectedFieldSetInfo : PubSubEvent<NodeIndex>
    {
    }
}
