/*
 * Asks the navigation panel to send the image at the given path to the sensor as its logo.
 */
using Prism.Events;

namespace PelroVo
{
    public class SendLogoToDevice : PubSubEvent<string>
    {
    }
}
