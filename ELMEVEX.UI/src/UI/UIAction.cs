/*
 * Base for user-facing actions that are run as an ExecutionPlan. Factory methods wrap either an
 * existing plan or a single delegate. The delegate's type decides whether the resulting action
 * reports progress tracking and cancellation support. Subclasses expose those two flags and
 * convert themselves into a plan through ToExecutionPlan.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using ELMEVEX.Threading;

namespace ELMEVEX.UI
{
    /// <summary>
    /// Represents UI action defined by one or more ExecutionSteps.
    /// UIAction is intended to be used in UI ViewModels and represents an action that can track progress and be cancelled.
    /// </summary>
    public abstract class UIAction
    {
        /// <summary>
        /// Description that is intended to be presented to user.
        /// </summary>
        [NotNull]
        public string Caption { get; }

        /// <summary>
        /// Gets a value indicating whether progress tracking is supported by this action.
        /// </summary>
        public abstract bool IsProgressTrackingSupported { get; }

        /// <summary>
        /// Gets a value indicating whether cancellation is supported by this action.
        /// </summary>
        public abstract bool IsCancellationSupported { get; }

        protected UIAction(string caption)
        {
            Caption = caption;
        }

        /// <summary>
        /// Delegate actions build a fresh one-step plan on each call, while plan actions return the
        /// plan they wrap.
        /// </summary>
        [NotNull]
        public abstract ExecutionPlan ToExecutionPlan();

        /// <summary>
        /// Wraps an existing plan: the caption comes from the plan's title, and allowCancel alone
        /// decides IsCancellationSupported.
        /// </summary>
        [NotNull]
        public static UIAction Create(ExecutionPlan plan, bool allowCancel = true)
        {
            return new UIExecutionPlanAction(plan, allowCancel);
        }

        /// <summary>
        /// Each typed overload casts its delegate to Delegate so that the call reaches the private
        /// Create at the end instead of recursing into itself. The typed signatures restrict
        /// callers to the delegate shapes whose capabilities UIDelegateAction works out.
        /// </summary>
        [NotNull]
        public static UIAction Create(string caption, Action action)
        {
            return Create(caption, (Delegate)action);
        }

        /// <summary>
        /// Overloads that take a CancellationToken yield actions reporting cancellation support.
        /// </summary>
        [NotNull]
        public static UIAction Create(string caption, Action<CancellationToken> action)
        {
            return Create(caption, (Delegate)action);
        }

        /// <summary>
        /// Task-returning overloads are registered the same way as synchronous ones; only the
        /// delegate type differs.
        /// </summary>
        [NotNull]
        public static UIAction Create(string caption, Func<Task> action)
        {
            return Create(caption, (Delegate)action);
        }

        [NotNull]
        public static UIAction Create(string caption, Func<CancellationToken, Task> action)
        {
            return Create(caption, (Delegate)action);
        }

        /// <summary>
        /// Overloads that take a progress delegate yield actions reporting progress tracking
        /// support.
        /// </summary>
        [NotNull]
        public static UIAction Create(string caption, Action<ProgressDelegate> action)
        {
            return Create(caption, (Delegate)action);
        }

        [NotNull]
        public static UIAction Create(string caption, Action<ProgressDelegate, CancellationToken> action)
        {
            return Create(caption, (Delegate)action);
        }

        [NotNull]
        public static UIAction Create(string caption, Func<ProgressDelegate, Task> action)
        {
            return Create(caption, (Delegate)action);
        }

        [NotNull]
        public static UIAction Create(string caption, Func<ProgressDelegate, CancellationToken, Task> action)
        {
            return Create(caption, (Delegate)action);
        }

        /// <summary>
        /// The DataProgressDelegate, IterateProgressDelegate and IterateDataProgressDelegate
        /// variants repeat the same four-overload pattern as ProgressDelegate.
        /// </summary>
        [NotNull]
        public static UIAction Create(string caption, Action<DataProgressDelegate> action)
        {
            return Create(caption, (Delegate)action);
        }

        [NotNull]
        public static UIAction Create(string caption, Action<DataProgressDelegate, CancellationToken> action)
        {
            return Create(caption, (Delegate)action);
        }

        [NotNull]
        public static UIAction Create(string caption, Func<DataProgressDelegate, Task> action)
        {
            return Create(caption, (Delegate)action);
        }

        [NotNull]
        public static UIAction Create(string caption, Func<DataProgressDelegate, CancellationToken, Task> action)
        {
            return Create(caption, (Delegate)action);
        }

        [NotNull]
        public static UIAction Create(string caption, Action<IterateProgressDelegate> action)
        {
            return Create(caption, (Delegate)action);
        }

        [NotNull]
        public static UIAction Create(string caption, Action<IterateProgressDelegate, CancellationToken> action)
        {
            return Create(caption, (Delegate)action);
        }

        [NotNull]
        public static UIAction Create(string caption, Func<IterateProgressDelegate, Task> action)
        {
            return Create(caption, (Delegate)action);
        }

        [NotNull]
        public static UIAction Create(string caption, Func<IterateProgressDelegate, CancellationToken, Task> action)
        {
            return Create(caption, (Delegate)action);
        }

        [NotNull]
        public static UIAction Create(string caption, Action<IterateDataProgressDelegate> action)
        {
            return Create(caption, (Delegate)action);
        }

        [NotNull]
        public static UIAction Create(string caption, Action<IterateDataProgressDelegate, CancellationToken> action)
        {
            return Create(caption, (Delegate)action);
        }

        [NotNull]
        public static UIAction Create(string caption, Func<IterateDataProgressDelegate, Task> action)
        {
            return Create(caption, (Delegate)action);
        }

        [NotNull]
        public static UIAction Create(string caption, Func<IterateDataProgressDelegate, CancellationToken, Task> action)
        {
            return Create(caption, (Delegate)action);
        }

        /// <summary>
        /// Every public delegate overload ends here, and UIDelegateAction rejects a null delegate
        /// with ArgumentNullException.
        /// </summary>
        [NotNull]
        private static UIAction Create(string caption, Delegate action)
        {
            return new UIDelegateAction(caption, action);
        }
    }
}
