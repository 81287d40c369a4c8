using Prism.Events;

namespace PelroVo
{
    public class LoadingSpinnerVisibilityEvent : PubSubEvent<bool>
    {
        /// <summary>
        /// Prism event carrying a bool rather than a Visibility; subscribers map it to visibility
        /// themselves.
        /// </summary>
        public LoadingSpinnerVisibilityEvent()
        { }
    }
}
