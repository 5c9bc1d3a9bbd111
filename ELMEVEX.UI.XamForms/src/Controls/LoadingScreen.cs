/*
 * Shows a modal popup with a spinner, a percentage, the current step and a cancel button while a
 * UIAction's execution plan runs on a thread-pool thread. ShowDialog pushes the popup, reveals its
 * initially hidden frame through a later UI post, then builds and runs the plan inside Task.Run.
 * The tracker's Progress events update the labels through UIManager.Post, and the cancel button
 * cancels the token passed to the plan. When the run ends, Dispose queues removal of the popup and
 * ActionCallback receives null for cancelled, true for successful or false otherwise, plus the
 * plan's exception. Action must be set before ShowDialog.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using ELMEVEX.Threading;
using ELMEVEX.UI.Desktop.Screens;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Controls
{
    public class LoadingScreen : Rg.Plugins.Popup.Pages.PopupPage, IExecutionPlanProgressScreen, IDisposable
    {
        /// <summary>
        /// Created inside the background task in ShowDialog, so it stays null until the plan has
        /// been built; a cancel click before that does nothing.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private readonly ExecutionPlanTracker _tracker = new ExecutionPlanTracker();
        private readonly Label _indicatorValueLabel;
        private readonly Label _stepLabel;
        private readonly Label _stepStateLabel;
        private readonly Button _cancel;

        public UIAction Action { get; set; }

        public UIActionCallback ActionCallback { get; set; }

        /// <summary>
        /// Set by Dispose; the delayed reveal in ShowDialog checks it so a run that has already
        /// finished never shows the frame.
        /// </summary>
        private bool _disposed = false;

        public LoadingScreen()
        {
            var indicator = new ActivityIndicator
            {
                IsRunning = true,
            };
            _indicatorValueLabel = new Label
            {
                Text = "0 %"
            };
            // The indicator fills the 110x110 box, and the percentage label sits at its
            // proportional centre (0.5, 0.5) with autosized width and height, so the text is
            // overlaid on the spinner.
            var stack = new AbsoluteLayout
            {
                WidthRequest = 110,
                HeightRequest = 110,
                Children =
                {
                    { indicator, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All },
                    { _indicatorValueLabel, new Rectangle(0.5, 0.5, -1, -1), AbsoluteLayoutFlags.PositionProportional }
                }
            };

            if (XamFormsPlatform.Instance.Type == XamFormsPlatformType.Ios)
            {
                indicator.Scale = 4;
                _indicatorValueLabel.FontSize = 11;
            }

            _stepLabel = new Label
            {
                Text = string.Empty,
                LineBreakMode = LineBreakMode.CharacterWrap,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10, 10),
            };
            _stepStateLabel = new Label()
            {
                Text = string.Empty,
                LineBreakMode = LineBreakMode.CharacterWrap,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 180,
                Margin = new Thickness(10, 10),
            };

            _cancel = new Button()
            {
                Text = "Anuluj",
                Margin = new Thickness(10, 10)
            };
            _cancel.Clicked += Cancel_Clicked;

            // Starts hidden so the popup is not seen until ShowDialog's posted reveal runs.
            var frame = new Frame()
            {
                CornerRadius = 10,
                HasShadow = true,
                WidthRequest = 250,
                HeightRequest = 230,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = false,
                Content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Children =
                    {
                        stack,
                        _stepLabel,
                        _stepStateLabel,
                        _cancel
                    }
                }
            };

            Content = frame;
            // The page can only be closed through Dispose: background clicks neither close it nor
            // pass input through, and the background is fully transparent.
            CloseWhenBackgroundIsClicked = false;
            InputTransparent = false;
            BackgroundInputTransparent = false;
            BackgroundColor = new Color(0, 0, 0, 0);
        }

        /// <summary>
        /// Runs on the tracker's thread. The step text is built there, and the label updates are
        /// posted to the UI thread.
        /// </summary>
        private void Tracker_Progress(object sender, ExecutionPlanTrackerEventArgs e)
        {
            var stepState = e.CurrentStepState;
            // Example: position 2 of 5 gives "2/5". A state of "Copying" becomes "Copying (2/5)",
            // and an empty state becomes just "2/5". If either number is null, the state is used
            // unchanged.
            var stepIndex = (e.CurrentStepPosition != null && e.CurrentStepLength != null) ? $"{e.CurrentStepPosition}/{e.CurrentStepLength}" : null;
            if (string.IsNullOrEmpty(stepState))
                stepState = stepIndex;
            else if (stepIndex != null)
                stepState += $" ({stepIndex})";

            UIManager.Post(this, () => 
            {
                if (e.Progress != null)
                {
                    const int maxProgress = 100;
                    // The cast truncates: a Progress of 0.999 gives 99, so "99 %" is still shown.
                    // Only 1.0 or more reaches 100 and clears all three labels.
                    var percent = (int?)(e.Progress * maxProgress);
                    if (percent < maxProgress)
                    {
                        // A negative Progress leaves the percentage blank but still shows the step
                        // texts, the same as a null Progress.
                        _indicatorValueLabel.Text = e.Progress < 0 ? string.Empty : $"{percent} %";
                        _stepLabel.Text = e.CurrentStep ?? string.Empty;
                        _stepStateLabel.Text = stepState ?? string.Empty;
                    }
                    else
                    {
                        _indicatorValueLabel.Text = string.Empty;
                        _stepLabel.Text = string.Empty;
                        _stepStateLabel.Text = string.Empty;
                    }
                }
                else
                {
                    _indicatorValueLabel.Text = string.Empty;
                    _stepLabel.Text = e.CurrentStep ?? string.Empty;
                    _stepStateLabel.Text = stepState ?? string.Empty;
                }
            });
        }

        private void Cancel_Clicked(object sender, EventArgs e)
        {
            _cancellationTokenSource?.Cancel();
        }

        public async void ShowDialog()
        {
            // Throws if Action is null; the button is shown only when the action supports
            // cancellation.
            _cancel.IsVisible = Action.IsCancellationSupported;

            await PopupNavigation.Instance.PushAsync(this, false);

            // If Dispose has already run by the time this post executes, the frame stays hidden,
            // so a quick run does not flash the popup.
            UIManager.Post(this, 500, () =>
            {
                if (_disposed)
                    return;

                Content.IsVisible = true;
            });

            ExecutionPlan plan = null;
            try
            {
                // Building the plan, creating the token source, wiring the tracker and executing
                // all happen on the pool thread, so the blocking Execute call does not hold the UI
                // thread.
                await Task.Run(() =>
                {
                    plan = Action.ToExecutionPlan();
                    _cancellationTokenSource = new CancellationTokenSource();
                    _tracker.Plan = plan;
                    _tracker.Progress += Tracker_Progress;
                    plan.Execute(_cancellationTokenSource.Token);
                });
            }
            finally
            {
                // Also runs when the task throws. Cancelled maps to null and Successful to true;
                // any other status maps to false. If ToExecutionPlan threw, plan is null, so
                // success is false and the reported exception is null.
                var success = plan?.Status == ExecutionStatus.Cancelled ? (bool?)null :
                              (bool?)(plan?.Status == ExecutionStatus.Successful);

                // Removal is queued before the callback, so the caller reacts after the popup is
                // already on its way out.
                Dispose();

                ActionCallback?.Invoke(UIActionResult.Create(success, plan?.Exception));
            }
        }

        /// <summary>
        /// Repeat calls return at once. The removal itself is posted to the UI thread, and any
        /// exception it throws is discarded.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;

            _disposed = true;
            UIManager.Post(this, 1, async () =>
            {
                try
                {
                    await PopupNavigation.Instance.RemovePageAsync(this, false);
                }
                catch
                {

                }
            });
        }
    }
}
