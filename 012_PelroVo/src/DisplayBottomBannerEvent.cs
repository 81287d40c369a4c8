/*
 * Declares a Prism event-aggregator event that delivers a single bool payload to its subscribers.
 */
namespace PelroVo 
{
    public class DisplayBottomBannerEvent : Prism.Events.PubSubEvent<bool>
    {

    }
}
