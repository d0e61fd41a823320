// Stand-in for Prism's InteractionRequest<T> (Prism.Interactivity.InteractionRequest); not the real library.
using System;
using System.Windows;

namespace Prism.Interactivity.InteractionRequest
{
    /// <summary>
    /// Asks the view for an interaction (a message, a dialog) with the given context.
    /// </summary>
    public class InteractionRequest<T>
    {
        /// <summary>
        /// Raised by Raise; a handler shows the interaction and may set the result.
        /// </summary>
        public event EventHandler<InteractionRequestedEventArgs> Raised;

        /// <summary>
        /// Raises the interaction and returns its result. With no handler, a Window context is
        /// shown as a dialog and answers MessageBoxResult.OK or Cancel.
        /// </summary>
        public object Raise(T context)
        {
            var args = new InteractionRequestedEventArgs(context);
            var handler = Raised;
            if (handler != null)
            {
                handler(this, args);
            }
            else if (context is Window window)
            {
                args.Result = window.ShowDialog() == true ? MessageBoxResult.OK : MessageBoxResult.Cancel;
            }
            return args.Result;
        }
    }
}
