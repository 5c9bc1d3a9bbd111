/*
 * The model of the progress dialog for a background action. The constructor subscribes to an
 * execution plan tracker. Each tracker event updates the current step and the progress fraction on
 * the UI synchronization context, then raises PropertyChanged so the bound text and progress bar
 * follow. Cancel triggers the cancellation source the caller handed in, and Shown tells the caller
 * when the window has appeared.
 */
using System;
using System.ComponentModel;
using System.Threading;
using FenraNix.UI.Annotations;
using FenraNix.UI.Platform.Resources;
using FenraNix.UI.Threading;

namespace FenraNix.UI.Screens
{
    /// <summary>
    /// The default progress window of a background action: its title, the current step, the progress (when tracked) and Cancel (when supported).
    /// </summary>
    [UIWindow(UIWindowType.Dialog)]
    internal class ProgressScreenModelView : INotifyPropertyChanged
    {
        private readonly UIAppContext _appContext;
        private readonly SynchronizationContext _synchronizationContext;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private string _currentStep;
        /// <summary>
        /// Null until the tracker reports a value, so Progress and ProgressCanRead can tell "no
        /// value yet" apart from zero.
        /// </summary>
        private double? _progress;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler Shown;

        public string Title { get; set; }
        public bool IsProgressTrackingSupported { get; }

        [UIText, UILayout(10)]
        public string CurrentStep
        {
            get => _currentStep;
            set
            {
                // Skips raising PropertyChanged when the text has not changed. Tracker events
                // often repeat the same step.
                if (_currentStep == value)
                    return;
                _currentStep = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentStep)));
            }
        }

        /// <summary>
        /// Reads 0 until a value arrives.
        /// </summary>
        [UIProgress, UILayout(20)]
        public double Progress => _progress ?? 0d;
        /// <summary>
        /// True only when the action tracks progress and the tracker has reported a value.
        /// </summary>
        public bool ProgressCanRead => IsProgressTrackingSupported && _progress.HasValue;

        public ProgressScreenModelView(UIAppContext appContext, SynchronizationContext synchronizationContext, bool isProgressTrackingSupported, ExecutionPlanTracker tracker, CancellationTokenSource cancellationTokenSource)
        {
            _appContext = appContext ?? throw new ArgumentNullException(nameof(appContext));
            _synchronizationContext = synchronizationContext;
            _cancellationTokenSource = cancellationTokenSource;
            IsProgressTrackingSupported = isProgressTrackingSupported;

            // A null tracker leaves the step and progress at their initial values.
            if (tracker != null)
                tracker.Progress += OnTrackerProgress;
        }

        private void OnTrackerProgress(object sender, ExecutionPlanTrackerEventArgs e)
        {
            void Update()
            {
                CurrentStep = e.CurrentStep;
                _progress = e.Progress;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Progress)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ProgressCanRead)));
            }

            // When a context was given and the event arrives on another thread, the update is
            // posted to that context. With no context, or on the context's own thread, it runs
            // inline.
            if (_synchronizationContext != null && SynchronizationContext.Current != _synchronizationContext)
                _synchronizationContext.Post(_ => Update(), null);
            else
                Update();
        }

        /// <summary>
        /// Window event (UIWindowEventsAttribute convention): the window is shown.
        /// </summary>
        public void OnShown() => Shown?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Escape also triggers this command. Without a cancellation source, Cancel does nothing
        /// and CanCancel is false.
        /// </summary>
        [UIDisplay(typeof(Strings), nameof(Strings.Cancel))]
        [UICommand(UICommandSection.BottomRightControls, UIKey.Escape, 10)]
        public void Cancel() => _cancellationTokenSource?.Cancel();
        /// <summary>
        /// Also false once cancellation has been requested, so a second press is not offered.
        /// </summary>
        public bool CanCancel() => _cancellationTokenSource != null && !_cancellationTokenSource.IsCancellationRequested;

        public override string ToString() => Title;
    }
}
