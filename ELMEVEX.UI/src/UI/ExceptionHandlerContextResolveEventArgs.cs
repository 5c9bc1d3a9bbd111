using System;
using System.Diagnostics.CodeAnalysis;
using ELMEVEX.Utils;

namespace ELMEVEX.UI
{
    /// <summary>
    /// Event data for the <see cref="ExceptionHandlerFinder.ResolveExceptionHandlerContext"/> event.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "The ExceptionHandler is not owned by this object.")]
    public class ExceptionHandlerContextResolveEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the context to resolve an exception handler for.
        /// </summary>
        public object Context { get; }

        /// <summary>
        /// Gets or sets the resolved exception handler. If this value is <c>null</c> the event was not handled.
        /// </summary>
        public IExceptionHandler ExceptionHandler { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionHandlerContextResolveEventArgs"/> class.
        /// </summary>
        /// <param name="context">The context to resolve the exception handler for.</param>
        /// <exception cref="ArgumentNullException"><paramref name="context"/> is <c>null</c>.</exception>
        public ExceptionHandlerContextResolveEventArgs(object context)
        {
            Guard.ArgumentNotNull(context, "context");

            Context = context;
        }
    }
}
