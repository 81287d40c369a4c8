/*
 * Carries a changed end of the scanning angle range: which boundary (1 or 2) and its angle in
 * degrees.
 */
using Prism.Events;

namespace PelroVo
{
    public class AngleRangeChangedEvent : PubSubEvent<(int BoundaryAngle1, double Angle)>
    {
    }
}
