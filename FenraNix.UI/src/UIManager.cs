/*
 * Finds the UIAppContext behind a caller and uses it to queue work on the UI synchronization
 * context, create and show windows, and run background actions behind a wait screen or progress
 * window. It also shows messages, questions and file dialogs, and carries out the results that
 * commands return. ExecuteCommandResultAsync is the hub: it pops results from a stack, runs each
 * one, pushes the follow-up results some produce, and stops at the first failure. The window,
 * dialog and file members use only the app context of the current thread and throw when there is
 * none. The post, progress, message and exception members can also find the app context from the
 * object given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using FenraNix.UI.Components;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.Design.Views;
using FenraNix.UI.Runtime;
using FenraNix.UI.Screens;
using FenraNix.UI.Threading;
using FenraNix.UI.ViewModels;
using FenraNix.UI.Windows;
using FenraNix.Utils;

namespace FenraNix.UI
{
    public static class UIManager
    {
        #region Context
        /// <summary>
        /// Looks only at the app context of the current thread. It throws InvalidOperationException
        /// when there is none, for example on a thread-pool thread.
        /// </summary>
        private static UIAppContext GetAppContext(bool forPost = false) => UIAppContext.FindAppContext(forPost) ?? throw new InvalidOperationException("UIAppContext not found. Calling from background thread?");
        /// <summary>
        /// Lookup order: the object itself when it is a UIAppContext, then the current thread's app
        /// context, then the app context that owns the object. The method throws only after all
        /// three fail. A null context returns the thread lookup as is, which can be null.
        /// </summary>
        private static UIAppContext GetAppContext(object context, bool forPost = false)
        {
            if (context == null)
                return UIAppContext.FindAppContext(forPost);

            if (context is UIAppContext appContext)
                return appContext;

            appContext = UIAppContext.FindAppContext(forPost);
            if (appContext != null)
                return appContext;

            appContext = UIAppContext.FindContextByObject(context);
            if (appContext != null)
                return appContext;

            throw new InvalidOperationException("App context not found. Calling from background thread?");
        }
        /// <summary>
        /// Tries the given manager first (it may be null). Failing that, it tries the manager of
        /// the window that holds the context, and returns null when neither knows it.
        /// </summary>
        private static DynamicViewSection FindSection(UIAppContext appContext, DynamicViewManager manager, object context)
        {
            var section = manager?.GetSectionByContext(context);
            if (section != null)
                return section;

            return (appContext.FindWindowByContext(context) as WindowContainer)?.Manager.GetSectionByContext(context);
        }
        #endregion

        #region Post

        /// <summary>
        /// Returns at once. The action later runs on the UI synchronization context, and an
        /// exception it throws is shown in the UI rather than reaching this caller.
        /// </summary>
        public static void Post(object context, Action action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            var appContext = GetAppContext(context, true);
            PostCore(appContext, action);
        }
        /// <summary>
        /// Clamps the delay to the int range in milliseconds: a negative span becomes 0 and posts
        /// without waiting, and a span over int.MaxValue ms becomes int.MaxValue.
        /// </summary>
        internal static void Post(object context, TimeSpan delay, Action action)
        {
            Post(context, (int)Math.Min(int.MaxValue, Math.Max(0, delay.TotalMilliseconds)), action);
        }
        /// <summary>
        /// The app context is resolved before the delay, while still on the calling thread. After
        /// the delay the code continues on a pool thread, which is why PostCore queues the action
        /// instead of running it. A delay of 0 skips Task.Delay.
        /// </summary>
        public static async void Post(object context, int millisecondsDelay, Action action)
        {
            if (millisecondsDelay < 0)
                throw new ArgumentOutOfRangeException(nameof(millisecondsDelay));
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            var app = GetAppContext(context, true);
            if (millisecondsDelay > 0)
                await Task.Delay(millisecondsDelay).ConfigureAwait(false);

            PostCore(app, action);
        }
        /// <summary>
        /// The catch keeps an exception in the action from escaping on the UI loop. It shows the
        /// exception through ShowExceptionAsync and discards the resulting task.
        /// </summary>
        private static void PostCore(UIAppContext context, System.Action action)
        {
            context.SynchronizationContext.Post(_ =>
            {
                try
                {
                    action();
                }
                catch (Exception exc)
                {
                    _ = ShowExceptionAsync(context, exc);
                }
            }, null);
        }

        /// <summary>
        /// Unlike Post, this returns the task from the synchronization context's PostAsync and does
        /// not route exceptions to ShowExceptionAsync.
        /// </summary>
        public static Task PostAsync(object context, Action action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            var appContext = GetAppContext(context, true);
            return appContext.SynchronizationContext.PostAsync(action);
        }
        public static Task PostAsync(object context, Func<Task> action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            var appContext = GetAppContext(context, true);
            return appContext.SynchronizationContext.PostAsync(action);
        }
        /// <summary>
        /// Used by ShowMessageAsync and ShowExceptionAsync to move onto the UI context when they
        /// are called from elsewhere.
        /// </summary>
        private static Task PostAsyncCore(UIAppContext context, System.Func<Task> action)
        {
            return context.SynchronizationContext.PostAsync(action);
        }
        #endregion
        #region Window

        /// <summary>
        /// Needs the current thread's app context and throws without one. CloseWindow and Refresh
        /// depend on this too.
        /// </summary>
        public static IWindowHandle FindWindowByContext(object context)
        {
            var appContext = GetAppContext();
            return appContext.FindWindowByContext(context);
        }
        public static Task<IWindowHandle> PrepareWindowAsync(object model) => PrepareWindowAsync(model, null);
        /// <summary>
        /// A model that is already a UIModelContext is used as is; any other model is wrapped.
        /// </summary>
        public static Task<IWindowHandle> PrepareWindowAsync(object model, UIWindowOptions options)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            var modelContext = model as UIModelContext ?? new UIModelContext(model);
            return PrepareWindowAsync(modelContext, options);
        }
        public static Task<IWindowHandle> PrepareWindowAsync(UIModelContext model) => PrepareWindowAsync(model, null);
        /// <summary>
        /// Creates the window but does not show it; a null options value means Modal. Pass the
        /// handle to ShowWindowAsync(IWindowHandle) to show it once.
        /// </summary>
        public static Task<IWindowHandle> PrepareWindowAsync(UIModelContext model, UIWindowOptions options)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            options ??= UIWindowOptions.Modal;

            var appContext = GetAppContext();
            return appContext.CreateWindowAsync(model, options);
        }
        public static Task<UIWindowResult> ShowWindowAsync(object model) => ShowWindowAsync(model, null);
        /// <summary>
        /// A handle from PrepareWindowAsync is shown as that prepared window instead of being
        /// wrapped as a new model.
        /// </summary>
        public static Task<UIWindowResult> ShowWindowAsync(object model, UIWindowOptions options)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            if (model is IWindowHandle windowHandle)
                return ShowWindowAsync(windowHandle);

            var modelContext = model as UIModelContext ?? new UIModelContext(model);
            return ShowWindowAsync(modelContext, options);
        }
        public static Task<UIWindowResult> ShowWindowAsync(UIModelContext model) => ShowWindowAsync(model, null);
        public static async Task<UIWindowResult> ShowWindowAsync(UIModelContext model, UIWindowOptions options)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            options ??= UIWindowOptions.Modal;

            var appContext = GetAppContext();
            // When the app context creates no window, the result is UIWindowResult(false, null)
            // and nothing is shown.
            var window = await appContext.CreateWindowAsync(model, options);
            if (window == null)
                return new UIWindowResult(false, null);

            // Completes when the window closes. Because of ConfigureAwait(false), the caller's
            // continuation may run off the UI thread.
            return await appContext.ShowAsync(window).ConfigureAwait(false);
        }
        public static Task<UIWindowResult> ShowWindowAsync(IWindowHandle window)
        {
            if (window == null)
                throw new ArgumentNullException(nameof(window));

            var appContext = GetAppContext();
            return ShowWindowAsync(appContext, window);
        }
        /// <summary>
        /// The handle must be a WindowContainer made by the same app context and not yet shown;
        /// each of these cases throws InvalidOperationException otherwise.
        /// </summary>
        private static Task<UIWindowResult> ShowWindowAsync(UIAppContext appContext, IWindowHandle window)
        {
            var windowContainer = (WindowContainer)window;

            if (windowContainer.WasShown)
                throw new InvalidOperationException("Window was shown already.");

            if (appContext != windowContainer.AppContext)
                throw new InvalidOperationException("Window was created for different context.");

            return appContext.ShowAsync(window);
        }

        /// <summary>
        /// Returns false when no window holds the context. Otherwise it closes the Window of the
        /// section that matches the context when there is one, else the window handle itself.
        /// </summary>
        public static bool CloseWindow(object context)
        {
            var window = UIManager.FindWindowByContext(context);
            if (window == null)
                return false;

            var controlWithClose = ((WindowContainer)window).Manager.GetSectionByContext(context)?.Window;
            if (controlWithClose != null)
                controlWithClose.Close();
            else
                window.Close();

            return true;
        }

        #endregion

        // ShowProgress
        public static async Task<UIBackgroundActionResult> ShowProgressAsync(object context, UIBackgroundAction action)
        {
            // Shows the action's exception, if any, and still returns the result with that
            // exception in it.
            var appContext = GetAppContext(context);

            var result = await ShowProgressCoreAsync(appContext, context, action);

            var exception = result.Exception;
            if (exception != null)
                await appContext.ShowExceptionAsync(context, exception);

            return result;
        }
        /// <summary>
        /// Chooses a screen. An action with no progress tracking, no cancellation and no
        /// WaitOnCurrentThread gets the platform wait screen. Any other action gets the platform
        /// progress screen. When the platform creates neither, the default progress window of this
        /// class is used.
        /// </summary>
        private static async Task<UIBackgroundActionResult> ShowProgressCoreAsync(UIAppContext appContext, object context, UIBackgroundAction action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            IWaitScreen waitScreen = null;
            if (!action.IsProgressTrackingSupported && !action.IsCancellationSupported && !action.WaitOnCurrentThread)
            {
                waitScreen = appContext.Platform.ControlFactory.CreateWaitScreen();
                if (waitScreen != null)
                    waitScreen.Target = ((WindowContainer)FindWindowByContext(context))?.Window?.VisualController.Control;
            }
            else
            {
                var screen = appContext.Platform.ControlFactory.CreateExecutionPlanProgressScreen();
                if (screen != null)
                {
                    // Turns the screen's Completed event into an awaitable result. The result is
                    // read from screen.Result when the event fires.
                    var completionSource = new TaskCompletionSource<UIBackgroundActionResult>();
                    screen.Action = action;
                    screen.Completed += (_, __) => completionSource.SetResult(screen.Result);
                    screen.ShowDialog();

                    return await completionSource.Task;
                }
            }

            if (waitScreen != null)
            {
                // The plan runs on a background task. Status maps Complete to true, Cancelled and
                // Fail to false, and any other state, such as Error or Aborted, to null.
                var resultTask = UITaskFactory.Run(async () =>
                {
                    var plan = action.ToExecutionPlan();
                    await plan.ExecuteAsync();

                    bool? status = plan.Status switch
                    {
                        ExecutionStatus.Complete => true,
                        ExecutionStatus.Cancelled or ExecutionStatus.Fail => false, // a failed plan keeps its exception
                        _ => null
                    };

                    // Posted, because this code runs off the UI thread.
                    Post(appContext, waitScreen.Close);

                    return UIBackgroundActionResult.Create(status, plan.Exception);
                });

                // Waits 300 ms before showing the wait screen, so an action that ends sooner shows
                // no screen at all.
                await Task.WhenAny(resultTask, Task.Delay(300));
                if (!resultTask.IsCompleted)
                    waitScreen.Show();

                return await resultTask;
            }
            else
            {
                return await ShowDefaultProgressViewAsync(appContext, action);
            }
        }
        /// <summary>
        /// The plan is built inside the background task. The tracker receives it there, so the
        /// progress window can follow its steps.
        /// </summary>
        private static async Task<UIBackgroundActionResult> ShowDefaultProgressViewAsync(UIAppContext app, UIBackgroundAction action)
        {
            var cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = cancellationTokenSource.Token;

            ExecutionPlan plan = null;
            var tracker = new ExecutionPlanTracker();
            var progressTask = UITaskFactory.Run(async () =>
            {
                plan = action.ToExecutionPlan();
                tracker.Plan = plan;
                await plan.ExecuteAsync(cancellationToken);
            }, cancellationToken);

            // With windows open, waits up to 500 ms so short actions finish without a progress
            // window appearing. With no window open, it moves on at once.
            if (app.WindowManager.Windows.Count > 0)
                await Task.WhenAny(progressTask, Task.Delay(500, cancellationToken));

            // Polls every 10 ms until the background task has assigned the plan, or has ended
            // without doing so.
            while (plan == null && !progressTask.IsCompleted)
                await Task.Delay(10, cancellationToken);

            // No plan means the task ended first, for example because ToExecutionPlan threw. The
            // result is then status null with that task's base exception.
            if (plan == null)
                return UIBackgroundActionResult.Create((bool?)null, progressTask.Exception?.GetBaseException());

            // Show progress window
            if (!progressTask.IsCompleted)
            {
                // The cancellation source is passed only when the action supports cancellation;
                // otherwise the dialog's Cancel is unavailable. Title and first step both start as
                // the plan's title.
                var viewModel = new ProgressScreenModelView(app, app.SynchronizationContext, action.IsProgressTrackingSupported, tracker, action.IsCancellationSupported ? cancellationTokenSource : null)
                {
                    Title = plan.Title,
                    CurrentStep = plan.Title,
                };
                var progressWindow = await PrepareWindowAsync(viewModel);
                // Closing is requested both on plan completion and on task completion, so either
                // path ends the dialog.
                plan.Completed += (s, e) => app.SynchronizationContext.PostAsync(progressWindow.Close);
                _ = progressTask.ContinueWith(_ => app.SynchronizationContext.PostAsync(progressWindow.Close));
                // Covers a task that ends between the check below and the window appearing.
                viewModel.Shown += (s, e) =>
                {
                    if (progressTask.IsCompleted)
                        progressWindow.Close();
                };
                // Waits until the progress window closes.
                if (!progressTask.IsCompleted)
                    await ShowWindowAsync(progressWindow);
            }

            // Same status mapping as the wait-screen path: Complete is true, Cancelled and Fail
            // are false, anything else is null.
            bool? status = plan.Status switch
            {
                ExecutionStatus.Complete => true,
                ExecutionStatus.Cancelled or ExecutionStatus.Fail => false, // a failed plan keeps its exception
                _ => null
            };

            return UIBackgroundActionResult.Create(status, plan.Exception);
        }


        /// <summary>
        /// Shows progress window and executes background action.
        /// </summary>
        /// <param name="context">Caller control or section data context.</param>
        /// <param name="action">Background action that would be executed.</param>
        /// <param name="actionCallback">Callback that would be invoke on caller thread if background action is completed.</param>
        [Obsolete("Please use ShowProgressAsync instead.")]
        public static async void ShowProgress(object context, UIBackgroundAction action, UIActionCallback actionCallback = null)
        {
            // The exception is shown unless the callback asks for custom exception handling. The
            // callback always receives the result afterwards, on whatever thread the await resumed
            // on.
            var result = await ShowProgressCoreAsync(GetAppContext(context), context, action).ConfigureAwait(false);
            var exception = result.Exception;
            if (exception != null && actionCallback is not { IsCustomExceptionHandling: true })
                await ShowExceptionAsync(context, exception).ConfigureAwait(false);

            actionCallback?.Invoke(result);
        }

        [Obsolete]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static async Task ExecuteAsync(object context, IUICommandResult command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            var appContext = GetAppContext(context);
            // With no context, there is no window or section, and results run against the app
            // context alone.
            var window = context != null ? appContext.FindWindowByContext(context) : null;
            var section = context != null ? (window as WindowContainer)?.Manager.GetSectionByContext(context) : null;

            var cc = new CommandExecutionContext(appContext, section, context);
            try
            {
                await ExecuteCommandResultAsync(cc, command);
            }
            catch (Exception exc)
            {
                await ShowExceptionAsync(context, exc);
            }
        }
        /// <summary>
        /// Runs a command result and the follow-ups it produces, using a stack. Each popped item
        /// may push more items; the first item that fails returns false and drops the rest. A
        /// window close that goes through sets successful, which makes the final return false even
        /// without errors. Otherwise a fully run chain returns true.
        /// </summary>
        internal static async Task<bool> ExecuteCommandResultAsync(CommandExecutionContext cc, IUICommandResult commandResult)
        {
            var appContext = cc.AppContext;

            var section = cc.Section;
            // Messages, progress and exceptions go to the section when there is one, else to the
            // caller's fallback context.
            var invokeContext = section ?? cc.FallbackContext;

            // The callback for items of a UIMenu result. Picking an item later runs that item's
            // result as its own chain with the same execution context, shows any exception, and
            // then refreshes the section if it still exists.
            async void DoPost(IUICommandResult x)
            {
                try
                {
                    await ExecuteCommandResultAsync(cc, x);
                }
                catch (Exception exc)
                {
                    await ShowExceptionAsync(invokeContext, exc);
                }
                if (section != null && !section.IsDisposed)
                    section.Root.RequestRefresh();
            }

            // LIFO order means follow-ups run before older pending items. For example, with chain
            // [A,B,C], A runs first; if A returns D, D runs before B.
            var stack = new Stack<IUICommandResult>();
            stack.Push(commandResult);
            var successful = false;

            do
            {
                var item = stack.Pop();
                var isError = false;

                switch (item)
                {
                    // A live section resolves the link itself, and a false answer stops the chain.
                    // Without one, the app context resolves the link to a result that is pushed;
                    // an unknown link is skipped.
                    case UILinkAction linkAction:
                        if (section?.IsDisposed == false)
                        {
                            var preResult = await section.ExecuteLinkAsync(linkAction.Link).ConfigureAwait(false);
                            if (!preResult)
                                isError = true;
                        }
                        else
                        {
                            var result = appContext.ResolveLink(linkAction.Link);
                            if (result != null)
                                stack.Push(result);
                        }
                        break;

                    case UIAction action:
                        var actionResult = await action.ExecuteAsync().ConfigureAwait(false);
                        if (actionResult != null)
                            stack.Push(actionResult);
                        break;

                    // Runs against the section as command executor, or against the execution
                    // context itself when there is no section.
                    case IExecuteEventArgsRequest invokeRequest:
                        var preInvokeResult = await invokeRequest.InvokeAsync((ICommandExecutor)cc.Section ?? cc).ConfigureAwait(false);
                        if (!preInvokeResult)
                            isError = true;
                        break;

                    // With OnResult set, the callback's returned result decides what follows, so a
                    // No answer is not an error by itself. Without OnResult, any answer other than
                    // true stops the chain.
                    case UIQuestion question:
                        var questionResult = await appContext.ShowConfirmationAsync(question.Message, question.IsYesNoCancel).ConfigureAwait(false);
                        if (question.OnResult != null)
                        {
                            var questionOnResult = question.OnResult(questionResult);
                            if (questionOnResult != null)
                                stack.Push(questionOnResult);
                        }
                        else
                        {
                            if (questionResult != true)
                                isError = true;
                        }
                        break;

                    case UIMessage message:
                        await appContext.ShowMessageAsync(invokeContext, message).ConfigureAwait(false);
                        break;

                    // The result's exception is already shown by ShowProgressAsync. False or null
                    // stops the chain.
                    case UIBackgroundAction backgroundAction:
                        var backgroundResult = await UIManager.ShowProgressAsync(invokeContext, backgroundAction).ConfigureAwait(false);
                        if (backgroundResult.Result != true)
                            isError = true;
                        break;

                    // Takes the last window whose model matches, unwrapping UIModelContext first,
                    // and brings it to the front unless it is already active. With no match, the
                    // request's WhenNotExists result runs next.
                    case UIWindowRestore windowRestoreRequest:
                        var restoreResult = appContext.WindowManager.Windows.LastOrDefault(x => windowRestoreRequest.IsModelMatching(x.Model is UIModelContext m ? m.Model : x.Model));
                        if (restoreResult != null)
                        {
                            if (appContext.WindowManager.ActiveWindow != restoreResult)
                                ((WindowContainer)restoreResult).Window.TryBringToFront();
                        }
                        else
                        {
                            stack.Push(windowRestoreRequest.WhenNotExists());
                        }
                        break;

                    // Shows an existing handle, or creates a window for the model (Modal by
                    // default). A window that cannot be created stops the chain.
                    case UINavigation navigationRequest:
                        {
                            Task<UIWindowResult> awaitable;
                            if (navigationRequest.Model is IWindowHandle windowHandle)
                            {
                                awaitable = appContext.ShowAsync(windowHandle);
                            }
                            else
                            {
                                var model = navigationRequest.Model as UIModelContext ?? new UIModelContext(navigationRequest.Model);
                                var options = navigationRequest.Options ?? UIWindowOptions.Modal;

                                var newWindow = await appContext.CreateWindowAsync(model, options).ConfigureAwait(false);
                                if (newWindow == null)
                                {
                                    isError = true;
                                    // Leaves the switch; isError then returns false.
                                    break;
                                }

                                awaitable = appContext.ShowAsync(newWindow);
                            }

                            // The window's result is awaited only when ContinueWithoutClosing is
                            // set or OnClosed is given. Otherwise the show task is left running
                            // and the chain moves on while the window is open.
                            if (navigationRequest.ContinueWithoutClosing || navigationRequest.OnClosed != null)
                            {
                                var windowResult = await awaitable.ConfigureAwait(false);
                                if (navigationRequest.OnClosed != null)
                                {
                                    var windowOnResult = navigationRequest.OnClosed(windowResult);
                                    if (windowOnResult != null)
                                        stack.Push(windowOnResult);
                                }
                            }
                        }
                        break;

                    case UIApplyRequest:
                        {
                            // Apply, validate, close and layout-save requests all need a section
                            // and throw without one.
                            if (section == null)
                                throw new InvalidOperationException("Can not execute apply request, because the window was not found for this context.");

                            var result = await section.Manager.ExecuteApplyCoreAsync(section, true).ConfigureAwait(false);
                            if (!result)
                                isError = true;
                        }
                        break;

                    case UIValidateRequest:
                        {
                            if (section == null)
                                throw new InvalidOperationException("Can not execute validate request, because the window was not found for this context.");

                            var result = section.Root.Validate().Type;
                            // Only Error or Unknown stops the chain; other states, warnings
                            // included, let it continue.
                            if (result is DataStateType.Error or DataStateType.Unknown)
                                isError = true;
                        }
                        break;

                    case UIMenu menuRequest:
                        {
                            // Items are built with DoPost, so choosing an item later runs its own
                            // chain. This chain continues once ShowContextMenuAsync returns.
                            var menuItems = MenuSourceHelper.ToMenuSource(menuRequest, DoPost).Items;
                            await appContext.ShowContextMenuAsync(cc.CallerControl, menuItems, menuRequest.Caption).ConfigureAwait(false);
                        }
                        break;

                    case UIWindowCloseRequest windowCloseRequest:
                        {
                            // A section that is already disposed counts as closed: the close
                            // succeeds and the chain continues.
                            if (section?.IsDisposed == true)
                            {
                                successful = true;
                                break;
                            }

                            if (section == null)
                                throw new InvalidOperationException("Can not execute window close request, because the window was not found for this context.");

                            // Force closes with the given result. Otherwise true goes through the
                            // OK path, and false and null go through a normal close with that
                            // result.
                            if (windowCloseRequest.Force)
                            {
                                var result = await section.Manager.ExecuteCloseCoreAsync(section, windowCloseRequest.Result, true).ConfigureAwait(false);
                                if (!result)
                                    isError = true;
                            }
                            else if (windowCloseRequest.Result is true)
                            {
                                var result = await section.Manager.ExecuteOkCoreAsync(section, true).ConfigureAwait(false);
                                if (!result)
                                    isError = true;
                            }
                            else if (windowCloseRequest.Result is false)
                            {
                                var result = await section.Manager.ExecuteCloseCoreAsync(section, false, false).ConfigureAwait(false);
                                if (!result)
                                    isError = true;
                            }
                            else
                            {
                                var result = await section.Manager.ExecuteCloseCoreAsync(section, null, false).ConfigureAwait(false);
                                if (!result)
                                    isError = true;
                            }

                            // Only a close that went through sets successful, which later turns
                            // the overall return into false.
                            successful = !isError;
                        }
                        break;

                    case UIFileSaveRequest fileSaveRequest:
                        {
                            // These two requests look up the current thread's app context again
                            // instead of using cc.AppContext.
                            appContext = GetAppContext();
                            var result = await appContext.RequestFileSaveAsync(fileSaveRequest).ConfigureAwait(false);
                            if (!result)
                                isError = true;
                        }
                        break;

                    case UIFileSelectRequest fileSelectRequest:
                        {
                            appContext = GetAppContext();
                            var selectedFile = await appContext.RequestFileSelectAsync(fileSelectRequest).ConfigureAwait(false);
                            // A null selection ends this item without error; otherwise the
                            // action's result runs next.
                            if (selectedFile != null)
                            {
                                var selectResult = await fileSelectRequest.Action(selectedFile).ConfigureAwait(false);
                                if (selectResult != null)
                                    stack.Push(selectResult);
                            }
                        }
                        break;

                    case UIFocusRequest focusRequest:
                        {
                            // Skipped for a disposed section. With no matching control, or a
                            // control that has no focus controller, nothing happens.
                            if (section?.IsDisposed == true)
                                break;

                            var matchSection = focusRequest.Context != null ? FindSection(appContext, section?.Manager, focusRequest.Context) : section;
                            if (matchSection == null)
                                throw new InvalidOperationException("Can not find context for focus request.");

                            var propertyNode = matchSection.View?.Controls.FirstOrDefault(x => x.RootProperty?.Name == focusRequest.PropertyName);
                            object control = propertyNode?.Control;

                            if (control is IControl windowControl && windowControl.VisualController is IControlFocusController focusController)
                                focusController.Select();
                        }
                        break;

                    case UIControlAction controlActionRequest:
                        {
                            if (section?.IsDisposed == true)
                                break;

                            // The section is found from the request's Context when one is given,
                            // else the current section is used. It throws when the section, its
                            // view, the named control or any action cannot be found.
                            var targetSection = controlActionRequest.Context != null ? FindSection(appContext, section?.Manager, controlActionRequest.Context) : section;
                            if (targetSection == null)
                                throw new InvalidOperationException("Can not find context for control action.");

                            if (targetSection.View == null)
                                throw new InvalidOperationException("Related view has not been initialized.");

                            var node = targetSection.View.Controls.FirstOrDefault(x => x.RootProperty?.Name == controlActionRequest.PropertyName);
                            if (node == null)
                                throw new InvalidOperationException("Can not find control for control action.");

                            // Lookup order: a named action on the property's own node, then on the
                            // nearest ancestor control that is also a node of this view, then a
                            // public parameterless method on the control.
                            var action = node.Actions.FirstOrDefault(x => x.Name == controlActionRequest.ActionName);
                            if (action == null)
                            {
                                var parentControl = node.Control;

                                while (true)
                                {
                                    // Parent controls with no node in this view are skipped. The
                                    // walk ends at a control with no parent.
                                    parentControl = targetSection.Manager.ControlManager.GetControlInfo(parentControl).Parent;
                                    if (parentControl == null)
                                        break;

                                    var childNode = targetSection.View.Controls.FirstOrDefault(x => x.Control == parentControl);
                                    if (childNode == null)
                                        continue;

                                    action = childNode.Actions.FirstOrDefault(x => x.Name == controlActionRequest.ActionName);
                                    if (action != null)
                                    {
                                        node = childNode;
                                        break;
                                    }
                                }
                            }

                            if (action != null)
                            {
                                action.Action(node.Control);
                            }
                            else
                            {
                                var method = TypeUtils.GetMethod(node.Control, controlActionRequest.ActionName, false, Array.Empty<Type>(), Array.Empty<Type>());
                                // && binds first, so this throws when there is no method or when
                                // it returns anything other than void or Task.
                                if (method == null || method.ReturnType != typeof(void) && method.ReturnType != typeof(Task))
                                    throw new InvalidOperationException("Can not find action for control action.");

                                var result = method.Invoke(node.Control, Array.Empty<object>());
                                // A Task return is awaited, so an async control method finishes
                                // before the chain goes on.
                                if (result is Task task)
                                    await task.ConfigureAwait(false);
                            }
                        }
                        break;

                    case UIOpenWebsiteRequest openWebsiteRequest:
                        await appContext.OpenWebsiteAsync(openWebsiteRequest.Address, openWebsiteRequest.Target).ConfigureAwait(false);
                        break;

                    case UISaveLayoutStateRequest:
                        if (section == null)
                            throw new InvalidOperationException("Can not save layout state. Window not found.");

                        // Refreshes the layout state container before saving, so the save sees the
                        // current layout.
                        section.RefreshLayoutStateContainer();
                        section.SaveLayoutState(true);
                        break;

                    case UIRefreshRequest refreshRequest:
                        {
                            // Uses the section from the request's Context when given, else the
                            // current one.
                            var matchSection = refreshRequest.Context != null ? FindSection(appContext, section?.Manager, refreshRequest.Context) : section;
                            if (matchSection == null)
                                throw new InvalidOperationException("Can not find context for refresh request.");

                            var ctx = matchSection.Manager.CurrentCommandExecutingContext;
                            if (ctx == null)
                            {
                                matchSection.Root.RequestRefresh();
                            }
                            else
                            {
                                // During a command run, forces AllowRefresh to true for this
                                // request and restores the earlier value in finally, even if
                                // RequestRefresh throws.
                                var allowRefresh = ctx.AllowRefresh;
                                ctx.AllowRefresh = true;
                                try
                                {
                                    matchSection.Root.RequestRefresh();
                                }
                                finally
                                {
                                    ctx.AllowRefresh = allowRefresh;
                                }
                            }
                        }
                        break;

                    case UICommandChain commandChain:
                        // Pushed in reverse so the chain's commands pop in their listed order.
                        for (var i = commandChain.Commands.Count - 1; i >= 0; i--)
                            stack.Push(commandChain.Commands[i]);
                        break;

                    case UIOperationCancelled:
                        isError = true;
                        break;

                    // An unknown result type throws. ExecuteAsync and DoPost catch the exception
                    // and show it.
                    default:
                        throw new Exception("Command returns unsupported result.");
                }

                if (isError)
                    return false;

            } while (stack.Count > 0);

            // True when all items ran without error and no close went through.
            return !successful;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static async Task<bool> ShowConfirmationAsync(string message)
        {
            var app = GetAppContext();
            // A null answer counts as false, the same as No.
            return (await app.ShowConfirmationAsync(message).ConfigureAwait(false)) == true;
        }
        internal static Task ShowContextMenuInternalAsync(object control, IList<MenuSourceItem> menuItems)
        {
            var app = GetAppContext();
            return app.ShowContextMenuAsync(control, menuItems);
        }

        #region Messges

        public static Task ShowMessageAsync(object context, UIMessageType type, string message, string title = null)
        {
            return ShowMessageAsync(context, new UIMessage(type, message, title));
        }
        public static Task ShowMessageAsync(object context, UIMessage message)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            var app = GetAppContext(context);
            // Off the UI context, the call is queued there through PostAsyncCore; on it, the app
            // context is called directly.
            if (!app.IsCurrentContextInternal())
                return PostAsyncCore(app, () => app.ShowMessageAsync(context, message));

            return app.ShowMessageAsync(context, message);
        }
        public static Task ShowExceptionAsync(object context, Exception exception)
        {
            if (exception == null)
                throw new ArgumentNullException(nameof(exception));

            var app = GetAppContext(context);
            if (!app.IsCurrentContextInternal())
                return PostAsyncCore(app, () => app.ShowExceptionAsync(context, exception));

            return app.ShowExceptionAsync(context, exception);
        }

        // The older synchronous forms: they start the asynchronous ones and return at once.
        public static async void ShowMessage(object context, DataStateType type, string message, string title = null)
        {
            // Maps Error and Critical to Error and any unlisted state to None. The message itself
            // is not awaited by the caller.
            var messageType = type switch
            {
                DataStateType.Success => UIMessageType.Success,
                DataStateType.Information => UIMessageType.Information,
                DataStateType.Warning => UIMessageType.Warning,
                DataStateType.Error or DataStateType.Critical => UIMessageType.Error,
                _ => UIMessageType.None
            };
            await ShowMessageAsync(context, messageType, message, title);
        }
        public static bool ShowException(object context, Exception exception)
        {
            // The display is not awaited, and the method always returns true.
            _ = ShowExceptionAsync(context, exception);
            return true;
        }
        public static async void ShowView(object model, Action<bool?> callback = null)
        {
            // The callback receives the window's Result once the window closes.
            var result = await ShowWindowAsync(model);
            callback?.Invoke(result.Result);
        }

        #endregion
        #region Select

        public static Task<string> SelectNewFileAsync(string filter = null, string fileName = null, string title = null)
        {
            // File and folder dialogs need the current thread's app context and throw without one.
            var app = GetAppContext();
            return app.SelectNewFileAsync(filter, fileName, title);
        }
        public static Task<string> SelectFileAsync(string filter = null, string fileName = null, string title = null)
        {
            var app = GetAppContext();
            return app.SelectFileAsync(filter, fileName, title);
        }
        public static Task<string[]> SelectFilesAsync(string filter = null, string initialDirectory = null, string title = null)
        {
            var app = GetAppContext();
            return app.SelectFilesAsync(filter, initialDirectory, title);
        }
        public static Task<string> SelectDirectoryAsync(string directory = null, string description = null)
        {
            var app = GetAppContext();
            return app.SelectDirectoryAsync(directory, description);
        }
        
        #endregion

        /// <summary>
        /// Returns false when no window holds the context. Otherwise it refreshes the window's root
        /// section with the same AllowRefresh handling as a refresh request.
        /// </summary>
        public static bool Refresh(object context)
        {
            var window = UIManager.FindWindowByContext(context) as WindowContainer;
            if (window == null)
                return false;

            // An exception from the refresh is swallowed, and the method still returns true.
            try
            {
                var ctx = window.Manager.CurrentCommandExecutingContext;
                if (ctx == null)
                {
                    window.Manager.Root.RequestRefresh();
                }
                else
                {
                    var allowRefresh = ctx.AllowRefresh;
                    ctx.AllowRefresh = true;
                    try
                    {
                        window.Manager.Root.RequestRefresh();
                    }
                    finally
                    {
                        ctx.AllowRefresh = allowRefresh;
                    }
                }
            }
            catch { }

            return true;
        }
    }
}
