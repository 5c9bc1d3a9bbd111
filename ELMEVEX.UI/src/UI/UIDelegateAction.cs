/*
 * A UI action backed by a single delegate. Its progress and cancellation support are inferred from
 * the delegate's runtime type, and it converts into a one-step execution plan.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using ELMEVEX.Threading;

namespace ELMEVEX.UI
{
    internal class UIDelegateAction : UIAction
    {
        [NotNull]
        public Delegate Delegate { get; }

        public override bool IsProgressTrackingSupported { get; }
        public override bool IsCancellationSupported { get; }

        public UIDelegateAction(string caption, Delegate action)
            : base(caption)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            Delegate = action;
            // Any delegate outside the four progress-free shapes counts as tracking progress. For
            // example, Action<ProgressDelegate> gives true, while Func<CancellationToken, Task>
            // gives false.
            IsProgressTrackingSupported = !(Delegate is Action) &&
                                          !(Delegate is Action<CancellationToken>) &&
                                          !(Delegate is Func<Task>) &&
                                          !(Delegate is Func<CancellationToken, Task>);
            // Only the ten listed shapes that take a CancellationToken count as cancellable; for
            // example, Action<ProgressDelegate> gives false.
            IsCancellationSupported = Delegate is Action<CancellationToken> ||
                                      Delegate is Action<ProgressDelegate, CancellationToken> ||
                                      Delegate is Action<DataProgressDelegate, CancellationToken> ||
                                      Delegate is Action<IterateProgressDelegate, CancellationToken> ||
                                      Delegate is Action<IterateDataProgressDelegate, CancellationToken> ||
                                      Delegate is Func<CancellationToken, Task> ||
                                      Delegate is Func<ProgressDelegate, CancellationToken, Task> ||
                                      Delegate is Func<DataProgressDelegate, CancellationToken, Task> ||
                                      Delegate is Func<IterateProgressDelegate, CancellationToken, Task> ||
                                      Delegate is Func<IterateDataProgressDelegate, CancellationToken, Task>;
        }

        public override ExecutionPlan ToExecutionPlan()
        {
            // A new plan is built on each call, titled with the caption, with the delegate as its
            // only step and default step options.
            var plan = new ExecutionPlan(Caption);
            plan.Steps.AddAction(Caption, Delegate, new ExecutionStepOptions());
            return plan;
        }
    }
}
