using System;
using System.Diagnostics.CodeAnalysis;
using ELMEVEX.Utils;

namespace ELMEVEX.UI
{
    /// <summary>
    /// Event data for the <see cref="MessageHandlerFinder.ResolveMessageHandlerContext"/> event.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "The MessageHandler is not owned by this object.")]
    public class MessageHandlerContextResolveEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the context to resolve a message handler for.
        /// </summary>
        public object Context { get; }

        /// <summary>
        /// Gets or sets the resolved message handler. If this value is <c>null</c> the event was not handled.
        /// </summary>
        public IMessageHandler MessageHandler { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageHandlerContextResolveEventArgs"/> class.
        /// </summary>
        /// <param name="context">The context to resolve the message handler for.</param>
        /// <exception cref="ArgumentNullException"><paramref name="context"/> is <c>null</c>.</exception>
        public MessageHandlerContextResolveEventArgs(object context)
        {
            Guard.ArgumentNotNull(context, nameof(context));

            Context = context;
        }
    }
}
