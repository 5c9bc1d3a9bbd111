/*
 * Shows a popup with a progress indicator, step labels and an optional Cancel button while a
 * background action's execution plan runs. ShowDialog pushes the popup and queues a delayed reveal
 * of the frame. It then builds and runs the plan inside UITaskFactory.Run, wiring the tracker's
 * Progress event into label updates posted through UIManager, while Cancel signals the token
 * source created for that run. When the run ends, normally or by exception, the finally block
 * derives the result, calls Dispose to remove the popup, sets Result and raises Completed. The
 * _disposed flag is shared by Dispose and the delayed reveal, so the frame is not shown once
 * teardown has begun.
 */
using System;
using System.Threading;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using FenraNix.UI.Screens;
using FenraNix.UI.Threading;
using Xamarin.Forms;
using Frame = Xamarin.Forms.Frame;

namespace FenraNix.UI.XamForms.Controls.Popups
{
	using Thickness = Xamarin.Forms.Thickness;
	using TextAlignment = Xamarin.Forms.TextAlignment;

	public class LoadingScreen : PopupPage, IExecutionPlanProgressScreen
	{
		public event EventHandler Completed;
		/// <summary>
		/// Created inside the background task on each ShowDialog run and null before that, so a
		/// Cancel click that comes earlier does nothing.
		/// </summary>
		private CancellationTokenSource _cancellationTokenSource;


		public UIBackgroundAction Action { get; set; }
		public UIBackgroundActionResult Result { get; private set; }


		private readonly Label _indicatorValueLabel;
		private readonly Label _stepLabel;
		private readonly Label _stepStateLabel;
		private readonly Button _cancel;
		private readonly ExecutionPlanTracker _tracker = new ExecutionPlanTracker();
		/// <summary>
		/// Set once by Dispose; it stops a second removal and cancels the pending reveal of the
		/// frame.
		/// </summary>
		private bool _disposed;

		public LoadingScreen()
		{
			var indicator = new ActivityIndicator() { IsRunning = true };
			_indicatorValueLabel = new Label() { Text = "0 %" };
			var indicatorLayout = new AbsoluteLayout { WidthRequest = 110, HeightRequest = 110 };
			// Flags All with the rectangle (0,0,1,1) stretch the spinner over the whole 110x110
			// layout, while the percentage label below is centered at (0.5,0.5) with a size of -1,
			// which means auto size.
			indicatorLayout.Children.Add(indicator, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			indicatorLayout.Children.Add(_indicatorValueLabel, new Rectangle(0.5, 0.5, -1, -1), AbsoluteLayoutFlags.PositionProportional);

			if (XamFormsPlatform.Instance.Type == XamFormsPlatformType.Ios)
			{
				indicator.Scale = 4;
				_indicatorValueLabel.FontSize = 11;
			}

			_stepLabel = new Label()
			{
				Text = string.Empty,
				LineBreakMode = LineBreakMode.CharacterWrap,
				HorizontalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(10)
			};

			_stepStateLabel = new Label()
			{
				Text = string.Empty,
				LineBreakMode = LineBreakMode.CharacterWrap,
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Center,
				WidthRequest = 180,
				Margin = new Thickness(10)
			};

			_cancel = new Button() { Text = "Cancel", Margin = new Thickness(10) };
			_cancel.Clicked += Cancel_Clicked;

			// The frame starts hidden and ShowDialog reveals it only from a delayed post, so a
			// popup removed before that post never shows its content.
			Content = new Frame() { CornerRadius = 10, HasShadow = true, WidthRequest = 250, HeightRequest = 230, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, IsVisible = false, Content = new StackLayout() { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center,
				Children =
				{
					indicatorLayout,
					_stepLabel,
					_stepStateLabel,
					_cancel
				}
			}};

			// Background taps neither close the popup nor pass through to the page underneath, and
			// the background colour is fully transparent.
			CloseWhenBackgroundIsClicked = false;
			InputTransparent = false;
			BackgroundInputTransparent = false;
			BackgroundColor = new Color(0, 0, 0, 0);
		}


		private void Tracker_Progress(object sender, ExecutionPlanTrackerEventArgs e)
		{
			var state = e.CurrentStepState;
			// Example: position 3 and length 10 give "3/10"; with state "Copying" this becomes
			// "Copying (3/10)", with an empty state just "3/10", and with either count missing the
			// state is left unchanged.
			var pos = e.CurrentStepPosition != null && e.CurrentStepLength != null ? (e.CurrentStepPosition + "/" + e.CurrentStepLength) : null;
			if (string.IsNullOrEmpty(state))
				state = pos;
			else if (pos != null)
				state += " (" + pos + ")";

			// The tracker raises this from the plan running inside UITaskFactory.Run, so label
			// changes are posted through UIManager instead of being set directly.
			UIManager.Post(this, () =>
			{
				if (e.Progress != null)
				{
					// The cast truncates, so 0.456 gives 45 and then "45 %", and 0.999 gives 99. A
					// negative progress clears only the percentage, and any value of 1.0 or more
					// clears all three labels.
					var p = (int)(e.Progress * 100.0);
					if (p < 100)
					{
						_indicatorValueLabel.Text = e.Progress < 0 ? string.Empty : string.Format("{0} %", p);
						_stepLabel.Text = e.CurrentStep ?? string.Empty;
						_stepStateLabel.Text = state ?? string.Empty;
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
					_stepStateLabel.Text = state ?? string.Empty;
				}
			});
		}
		private void Cancel_Clicked(object sender, EventArgs e)
		{
			_cancellationTokenSource?.Cancel();
		}


		public async void ShowDialog()
		{
			// Cancel is offered only when the action reports that it supports cancellation.
			_cancel.IsVisible = Action.IsCancellationSupported;

			await PopupNavigation.Instance.PushAsync(this, false);
			UIManager.Post(this, 500, () =>
			{
				if (_disposed) return;
				Content.IsVisible = true;
			});

			// Declared outside the try so the finally block can read it. If ToExecutionPlan
			// throws, plan stays null, which gives a success of false and no exception.
			ExecutionPlan plan = null;
			try
			{
				await UITaskFactory.Run(() =>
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
				// Canceled maps to null, Success to true and any other status to false.
				var success = plan?.Status == ExecutionStatus.Canceled ? (bool?)null : plan?.Status == ExecutionStatus.Success;
				// Removal of the popup is queued before Result is set and Completed is raised.
				Dispose();
				Result = UIBackgroundActionResult.Create(success, plan?.Exception);
				Completed?.Invoke(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// Safe to call repeatedly because only the first call posts the removal; any error from
		/// RemovePageAsync is swallowed.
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
					// ignored
				}
			});
		}
	}
}
