/*
 * Asks the shell to show the graph over the whole window (true) or beside the side panel (false).
 */
using Prism.Events;

namespace PelroVo
{
    public class FullScreenEvent : PubSubEvent<bool>
    {
    }
}
