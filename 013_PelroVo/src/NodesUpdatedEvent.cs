/*
 * Carries a fresh copy of the field set list, so the monitoring screen lists the current sets.
 */
using Prism.Events;
using System.Collections.Generic;

namespace PelroVo
{
    public class NodesUpdatedEvent<T> : PubSubEvent<List<T>>
    {
    }
}
