/*
 * Turns an ExecutionPlan's events into one stream of Progress events holding a title, a state
 * text, an overall fraction and, for iterating steps, a position and length. On each plan progress
 * report it subscribes to that step's own progress and completion, and scales the step's
 * percentage into the slice that step takes in the whole plan. Shared fields are changed under one
 * lock, and events are raised after the lock is released.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace FenraNix.UI.Threading
{
    /// <summary>
    /// Carries one update; position and length are set only by the second constructor and stay null
    /// otherwise.
    /// </summary>
    public class ExecutionPlanTrackerEventArgs : EventArgs
    {
        public string CurrentStep { get; }
        public string CurrentStepState { get; }
        public string CurrentStepPosition { get; }
        public string CurrentStepLength { get; }
        public double? Progress { get; }

        public ExecutionPlanTrackerEventArgs(string currentStep, string currentStepState, double? progress)
        {
            CurrentStep = currentStep;
            CurrentStepState = currentStepState;
            Progress = progress;
        }
        public ExecutionPlanTrackerEventArgs(string currentStep, string currentStepState, double? progress, string currentStepPosition, string currentStepLength)
        {
            CurrentStep = currentStep;
            CurrentStepState = currentStepState;
            Progress = progress;
            CurrentStepPosition = currentStepPosition;
            CurrentStepLength = currentStepLength;
        }
    }
    public class ExecutionPlanTracker
    {
        private readonly object _locker = new object();

        /// <summary>
        /// Current executing step.
        /// </summary>
        private ExecutionStep _currentStep;
        /// <summary>
        /// Whole percent of the plan taken by one step: 100 divided by the step count in integer
        /// math.
        /// </summary>
        private int _currentStepJump;
        /// <summary>
        /// Last plan percentage, the base that step progress is added onto.
        /// </summary>
        private int _lastMainProgress;

        private string _title;
        private string _state;
        private double? _progress;

        private ExecutionPlan _plan;

        public event EventHandler<ExecutionPlanTrackerEventArgs> Progress;

        public ExecutionPlan Plan
        {
            get => _plan;
            set
            {
                // The same plan is ignored so its subscriptions and state are not reset.
                if (_plan == value)
                    return;

                lock (_locker)
                {
                    if (_plan != null)
                    {
                        _plan.Completed -= Plan_Completed;
                        _plan.ProgressChanged -= Plan_ProgressChanged;
                    }

                    // Per-run tracking is cleared before the new plan is attached.
                    _currentStep = null;
                    _currentStepJump = 0;
                    _lastMainProgress = 0;
                    _state = null;
                    _progress = null;

                    _plan = value;

                    if (_plan != null)
                    {
                        _plan.Completed += Plan_Completed;
                        _plan.ProgressChanged += Plan_ProgressChanged;
                    }
                }
            }
        }

        private void Plan_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ExecutionPlanTrackerEventArgs args;

            lock (_locker)
            {
                var es = e.UserState as ExecutionStep;
                if (es != null)
                {
                    // The step is subscribed when the plan reaches it and unsubscribed in
                    // Step_Completed.
                    es.ProgressChanged += Step_ProgressChanged;
                    es.Completed += Step_Completed;
                }

                _lastMainProgress = e.ProgressPercentage;
                _currentStep = es;
                // E.g. with 4 steps the jump is 25; with 34 or more steps it is 2 or less, and
                // step progress then no longer moves the fraction.
                _currentStepJump = 100 / Plan.Steps.Count;

                _title = es?.Title ?? e.UserState?.ToString();
                _state = string.Empty;

                // Progress is a fraction, the percentage divided by 100, e.g. 50 gives 0.5; it is
                // left unchanged when the plan cannot track progress.
                if (Plan.CanTrackProgress)
                    _progress = e.ProgressPercentage * 100.0 / 10000.0;

                args = new ExecutionPlanTrackerEventArgs(_title, _state, _progress);
            }

            // Raised outside the lock so handlers do not run while it is held.
            Progress?.Invoke(this, args);
        }
        private void Step_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ExecutionPlanTrackerEventArgs args;

            lock (_locker)
            {
                // Updates from steps that are no longer current, such as async steps still
                // running, are ignored.
                if (sender != _currentStep)
                    return;

                _state = e.UserState?.ToString() ?? string.Empty;

                // Adds the step's share to the plan base: with 4 steps (jump 25), base 50 and the
                // step at 40, (5000 + 1000) / 10000 gives 0.6.
                if (_currentStepJump > 2 && Plan.CanTrackProgress)
                    _progress = (_lastMainProgress * 100.0 + e.ProgressPercentage * _currentStepJump) / 10000.0;

                string position = null;
                string length = null;
                {
                    if (e is IterateProgressChangedEventArgs iterateArgs)
                    {
                        // The zero-based index is shown one-based, formatted with the invariant
                        // culture.
                        position = (iterateArgs.CurrentStep + 1).ToString(CultureInfo.InvariantCulture);
                        length = iterateArgs.TotalSteps.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (e is IterateDataProgressChangedEventArgs iterateDataArgs)
                    {
                        position = (iterateDataArgs.CurrentStep + 1).ToString(CultureInfo.InvariantCulture);
                        length = iterateDataArgs.TotalSteps.ToString(CultureInfo.InvariantCulture);
                    }
                }

                args = new ExecutionPlanTrackerEventArgs(_title, _state, _progress, position, length);
            }

            Progress?.Invoke(this, args);
        }
        private void Step_Completed(object sender, EventArgs e)
        {
            lock (_locker)
            {
                var es = (ExecutionStep)sender;
                es.ProgressChanged -= Step_ProgressChanged;
                es.Completed -= Step_Completed;
            }
        }
        private void Plan_Completed(object sender, EventArgs e)
        {
            // Reports a full fraction of 1.0 with the last title and state, whatever final status
            // the plan reached.
            Progress?.Invoke(this, new ExecutionPlanTrackerEventArgs(_title, _state, 1.0));
        }
    }
}
