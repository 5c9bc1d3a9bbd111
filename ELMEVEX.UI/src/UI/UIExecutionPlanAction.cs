/*
 * A UI action that wraps an existing execution plan, taking its caption from the plan's title and
 * its progress support from the plan.
 */
using System;
using ELMEVEX.Threading;

namespace ELMEVEX.UI
{
    internal class UIExecutionPlanAction : UIAction
    {
        public ExecutionPlan Plan { get; }

        /// <summary>
        /// Read from the plan on each access rather than captured at construction.
        /// </summary>
        public override bool IsProgressTrackingSupported => Plan.CanTrackProgress;

        public override bool IsCancellationSupported { get; }

        public UIExecutionPlanAction(ExecutionPlan plan, bool canCancel)
            : base(plan.Title)
        {
            if (plan == null)
                throw new ArgumentNullException(nameof(plan));

            Plan = plan;
            IsCancellationSupported = canCancel;
        }

        public override ExecutionPlan ToExecutionPlan()
        {
            return Plan;
        }
    }
}
