/*
 * Stands in for the sensor vendor's link status callback; it is not the vendor's code. A
 * communication calls it with each status it reports.
 */
using WUtils;

namespace TaltaNia
{
    public delegate void CommunicationEventHandler(object sender, WCommunicationStatus status);
}
