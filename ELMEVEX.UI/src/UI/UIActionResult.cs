/*
 * The outcome of a UI action as a three-state status: true for success, false for failure with an
 * optional exception, and null for abort.
 */
using System;
using Status = System.Nullable<bool>;

namespace ELMEVEX.UI
{
    public class UIActionResult
    {
        public static readonly UIActionResult Aborted = new UIActionResult(null, null);
        public static readonly UIActionResult Success = new UIActionResult(true, null);

        public Status Status { get; }

        public Exception Exception { get; }

        private UIActionResult(Status status, Exception exception)
        {
            Status = status;
            Exception = exception;
        }

        public static UIActionResult Create(Status status, Exception exception = null)
        {
            // Abort and success reuse shared instances, so any exception passed along with them is
            // dropped; only failures allocate a new result and keep the exception.
            if (!status.HasValue)
                return UIActionResult.Aborted;
            if (status.Value)
                return UIActionResult.Success;
            return new UIActionResult(false, exception);
        }
    }
}
