using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using FenraNix.Utils;

namespace FenraNix.UI.Threading
{
    /// <summary>
    /// Represents a single step of execution.
    /// </summary>
    public abstract class ExecutionStep
    {
        #region Events

        /// <summary>
        /// Event raised when the step has completed.
        /// </summary>
        public abstract event EventHandler Completed;
        /// <summary>
        /// Event raised when the step track the progress.
        /// </summary>
        public abstract event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets value indicating that this step is a <see cref="IDynamicChildExecutionStep"/>. Otherwise<see cref="ChildPlan"/> is predefined.
        /// </summary>
        public abstract bool IsDynamicChildPlan { get; }
        /// <summary>
        /// Gets the child plan.
        /// </summary>
        public abstract ExecutionPlan ChildPlan { get; }

        internal ExecutionPlan Plan { get; set; }

        /// <summary>
        /// Gets the status.
        /// </summary>
        public abstract ExecutionStatus Status { get; }
        /// <summary>
        /// Gets the exception thrown during action execution.
        /// </summary>
        public abstract Exception Exception { get; }

        /// <summary>
        /// Gets value indicating whether <see cref="ProgressChanged"/> event is invoked from within a step.
        /// </summary>
        public abstract bool CanTrackProgress { get; }
        /// <summary>
        /// Gets value indicating whether step can be aborted.
        /// </summary>
        public abstract bool CanCancel { get; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        public string Title { get; }
        /// <summary>
        /// Gets the options.
        /// </summary>
        public ExecutionStepOptions Options { get; }

        #endregion

        protected ExecutionStep(string title, ExecutionStepOptions options)
        {
            Guard.ArgumentNotNull(options, nameof(options));
            Title = title;
            Options = options;
        }

        internal abstract void Prepare();
        internal abstract Task Execute(SynchronizationContext dispatcher, CancellationToken token);
        internal abstract void Finish();

        public override string ToString()
        {
            return Title;
        }
    }
}
