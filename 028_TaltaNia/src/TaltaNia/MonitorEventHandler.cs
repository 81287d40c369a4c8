/*
 * Declares the callback that a connection watcher calls with each new status.
 */
using TaltaNia;

namespace TaltaNia
{
    public delegate void MonitorEventHandler(CommunicationConnectionStatus status);
}
