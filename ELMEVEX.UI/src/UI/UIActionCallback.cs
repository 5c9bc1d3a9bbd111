/*
 * Wraps a completion callback of one of three shapes and invokes it with an action's result. The
 * call is handed to SynchronizationContextUtils.Run together with the SynchronizationContext that
 * was current when the callback was created. A full-result callback gets the whole UIActionResult,
 * and a status callback gets only the status.
 */
using System;
using System.Threading;
using JetBrains.Annotations;
using ELMEVEX.Utils;
using Status = System.Nullable<bool>;

namespace ELMEVEX.UI
{
    public class UIActionCallback
    {
        private readonly Delegate _action;
        private readonly SynchronizationContext _synchronizationContext;

        public bool IsCustomExceptionHandling { get; }

        private UIActionCallback([NotNull] Delegate action, bool customExceptionHandling)
        {
            _action = action;
            // Captured once at creation and passed to SynchronizationContextUtils.Run on every
            // Invoke; null when no context was current.
            _synchronizationContext = SynchronizationContext.Current;
            IsCustomExceptionHandling = customExceptionHandling;
        }

        public void Invoke(UIActionResult result)
        {
            Action action = null;

            switch (_action)
            {
                case Action<UIActionResult> callback:
                    action = () => callback(result);
                    break;

                case Action<Status> simpleCallback:
                    action = () => simpleCallback(result.Status);
                    break;

                // A plain Action runs only on success. On failure or abort (status false or null)
                // no case matches and nothing is invoked.
                case Action actOnSuccess when result.Status == true:
                    action = actOnSuccess;
                    break;
            }

            if (action != null)
                SynchronizationContextUtils.Run(_synchronizationContext, action);
        }

        public static UIActionCallback Create([NotNull] Action onSuccessCallback)
        {
            return new UIActionCallback(onSuccessCallback, false);
        }

        public static UIActionCallback Create([NotNull] Action<Status> callback)
        {
            return new UIActionCallback(callback, false);
        }

        /// <summary>
        /// Only this shape can turn on custom exception handling; the other two factories always
        /// set it to false.
        /// </summary>
        public static UIActionCallback Create([NotNull] Action<UIActionResult> callback, bool customExceptionHandling = true)
        {
            return new UIActionCallback(callback, customExceptionHandling);
        }
    }
}
