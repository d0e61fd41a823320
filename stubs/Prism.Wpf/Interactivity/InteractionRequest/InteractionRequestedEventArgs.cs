// Stand-in for Prism's InteractionRequestedEventArgs (Prism.Interactivity.InteractionRequest); not the real library.
using System;

namespace Prism.Interactivity.InteractionRequest
{
    /// <summary>
    /// The context of a raised interaction and the result its handler gives back.
    /// </summary>
    public class InteractionRequestedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for the given context.
        /// </summary>
        public InteractionRequestedEventArgs(object context)
        {
            Context = context;
        }

        /// <summary>
        /// What the interaction is about.
        /// </summary>
        public object Context { get; }

        /// <summary>
        /// The answer, set by the handler.
        /// </summary>
        public object Result { get; set; }
    }
}
