/*
 * Stands in for part of Prism 6.3 (WPF, Unity); this is not Prism's code. An InteractionRequest
 * lets a view model ask the view for an interaction (such as a popup): Raise passes a context
 * object and a callback to whoever handles the Raised event.
 */
using System;

namespace Prism.Interactivity.InteractionRequest
{
    /// <summary>
    /// Data of the InteractionRequest.Raised event.
    /// </summary>
    public class InteractionRequestedEventArgs : EventArgs
    {
        public InteractionRequestedEventArgs(object context, Action callback)
        {
            Context = context;
            Callback = callback;
        }

        /// <summary>The object passed to Raise.</summary>
        public object Context { get; }

        /// <summary>To be called by the handler when the interaction is over.</summary>
        public Action Callback { get; }
    }

    /// <summary>
    /// A request for an interaction whose context is of type T.
    /// </summary>
    public class InteractionRequest<T>
    {
        public event EventHandler<InteractionRequestedEventArgs> Raised;

        public void Raise(T context)
        {
            Raise(context, _ => { });
        }

        public void Raise(T context, Action<T> callback)
        {
            Raised?.Invoke(this, new InteractionRequestedEventArgs(context, () => callback?.Invoke(context)));
        }
    }
}
