/*
 * Drives ExecutionPlan through its step kinds (plain, progress-reporting, per-item and async) and
 * through its outcomes. Each test adds steps, runs the plan and then reads Status, Exception and
 * what the steps logged. Steps run one after another in the order added. A throwing step ends the
 * plan as Fail unless its options let it continue, and a token cancelled during a step ends the
 * plan as Aborted before the next one. While a run is under way the step list is read-only and a
 * second start throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using FenraNix.UI.Threading;
using Xunit;

namespace TalteZa.Tests.UI
{
    // ExecutionPlan: runs its steps in order, reports progress, stops on a failing step and on cancellation.
    public class ExecutionPlanTests
    {
        [Fact]
        public async Task Steps_RunInOrder_AndReportProgress()
        {
            var log = new List<string>();
            var planProgress = new List<int>();
            var stepProgress = new List<int>();
            var plan = new ExecutionPlan("Synchronize");
            plan.Steps.Add("Clients", () => log.Add("clients"));
            var articles = plan.Steps.Add("Articles", (ProgressDelegate progress) =>
            {
                // Progress is a fraction: 0.5 reaches the step's ProgressChanged as
                // ProgressPercentage 50.
                progress(0.5);
                log.Add("articles");
            });
            // A per-item step runs its action once for each element (here twice), yet it counts as
            // a single step in the plan's progress.
            plan.Steps.Add("Orders", new[] { "A", "B" }, x => log.Add("order " + x));
            // CurrentStep is the zero-based index of the step being run. Three steps give 0, 1, 2,
            // whatever their inner items or progress.
            plan.ProgressChanged += (s, e) => planProgress.Add(((IterateProgressChangedEventArgs)e).CurrentStep);
            articles.ProgressChanged += (s, e) => stepProgress.Add(e.ProgressPercentage);

            await plan.ExecuteAsync();

            Assert.Equal(ExecutionStatus.Success, plan.Status);
            Assert.Equal(new[] { "clients", "articles", "order A", "order B" }, log);
            Assert.Equal(new[] { 0, 1, 2 }, planProgress);
            Assert.Equal(new[] { 50 }, stepProgress);
            Assert.True(plan.CanTrackProgress);
        }

        [Fact]
        public async Task FailingStep_StopsThePlan_UnlessItMayFail()
        {
            var ran = false;
            var plan = new ExecutionPlan();
            plan.Steps.Add("Send", () => throw new InvalidOperationException("offline"));
            plan.Steps.Add("After", () => ran = true);

            await plan.ExecuteAsync();

            Assert.Equal(ExecutionStatus.Fail, plan.Status);
            Assert.Equal("offline", plan.Exception.Message);
            // The plan keeps the failing step's exception, and the step after it never ran.
            Assert.False(ran);

            var tolerant = new ExecutionPlan();
            // ContinueOnFail lets the plan go past this throw, run After and still end as Success.
            tolerant.Steps.Add("Send", () => throw new InvalidOperationException("offline"), new ExecutionStepOptions { ContinueOnFail = true });
            tolerant.Steps.Add("After", () => ran = true);

            await tolerant.ExecuteAsync();

            Assert.Equal(ExecutionStatus.Success, tolerant.Status);
            Assert.True(ran);
        }

        [Fact]
        public async Task Cancellation_AbortsTheRest()
        {
            using var cts = new CancellationTokenSource();
            var ran = false;
            var plan = new ExecutionPlan();
            // The first step cancels the token itself, so the check happens between steps. Second
            // never runs, and the status is Aborted, not Fail.
            plan.Steps.Add("First", () => cts.Cancel());
            plan.Steps.Add("Second", () => ran = true);

            await plan.ExecuteAsync(null, cts.Token);

            Assert.Equal(ExecutionStatus.Aborted, plan.Status);
            Assert.False(ran);
        }

        // The loading screen runs its plan with Execute and a token the user cancels: Execute returns once the running step ends.
        [Fact]
        public void Execute_CancelledWhileAStepRuns_ReturnsAfterTheStep_AndCompletesOnce()
        {
            using var cts = new CancellationTokenSource();
            var ended = false;
            var completed = 0;
            var plan = new ExecutionPlan();
            plan.Steps.Add("First", () =>
            {
                cts.Cancel();
                // Keeps the step running after the cancel. ended being true once Execute returns
                // shows that Execute waited for the step instead of returning at the cancel.
                Thread.Sleep(300);
                ended = true;
            });
            plan.Steps.Add("Second", () => { });
            plan.Completed += (s, e) => completed++;

            plan.Execute(null, cts.Token);

            Assert.True(ended);
            Assert.Equal(ExecutionStatus.Aborted, plan.Status);
            // Gives a late second Completed time to arrive, so a count of 1 shows the event came
            // only once.
            Thread.Sleep(500);
            Assert.Equal(1, completed);
        }

        [Fact]
        public async Task RunningPlan_CanNotBeChangedOrStartedAgain()
        {
            var release = new TaskCompletionSource<bool>();
            var plan = new ExecutionPlan();
            plan.Steps.AddAsync("Wait", () => release.Task);

            // Not awaited: the step waits on release, so the plan is still running while the
            // assertions below probe it.
            var running = plan.ExecuteAsync(null, CancellationToken.None);

            Assert.True(plan.Steps.IsReadOnly);
            await Assert.ThrowsAsync<InvalidOperationException>(() => plan.ExecuteAsync(null, CancellationToken.None));
            release.SetResult(true);
            await running;
            Assert.Equal(ExecutionStatus.Success, plan.Status);
            // Once the run ends, the step list can be changed again.
            Assert.False(plan.Steps.IsReadOnly);
        }
    }
}
