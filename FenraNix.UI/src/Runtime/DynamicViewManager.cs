/*
 * Runs user commands, lifecycle events, refreshes and timed auto-refresh for a tree of dynamic
 * view sections under a single root that is created lazily. Every command runs through
 * ExecuteCommandAsync, which pushes a context onto a stack. When the outermost command finishes,
 * it turns any queued refresh into a refresh of the root. Background threads add refresh and
 * rebuild requests under a lock and post a single flush to the synchronization context. A
 * background loop wakes at the greatest common divisor of all auto-refresh intervals and posts a
 * refresh pass to the UI context. Apply, OK, Cancel and Close walk up to the nearest section that
 * owns a window, run cancellable model events, and record the outcome that WindowResult reports.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using FenraNix.UI.Controls;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.Views;
using FenraNix.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace FenraNix.UI.Runtime
{
    /// <summary>
    /// Kept out of editor completion lists, although the type is public.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class DynamicViewManager : IDynamicViewManager, IDisposable
    {
        /// <summary>
        /// One registered auto-refresh for a section and controller pair. FeatureControllerInfo is
        /// set when only a feature controller's menu should be refreshed, not the whole section.
        /// </summary>
        private class AutoRefreshInfo
        {
            public readonly DynamicViewSection Section;
            public readonly UIViewLogicController Controller;
            public TimeSpan AutoRefreshInterval;
            /// <summary>
            /// Set to the registration time and moved forward on each refresh, so the first refresh
            /// comes one full interval after registration.
            /// </summary>
            public DateTime LastRefreshDate;
            public DynamicViewSection.FeatureControllerInfo FeatureControllerInfo;

            public AutoRefreshInfo(DynamicViewSection section, UIViewLogicController controller)
            {
                Section = section;
                Controller = controller;
            }
        }

        /// <summary>
        /// Rebuild requests queued from background threads. This set is also the lock object for
        /// all pending refresh state, including _pendingRebuildFeatureControllers and
        /// _pendingRefreshSection.
        /// </summary>
        private readonly HashSet<DynamicViewSection> _pendingRebuildSections = new HashSet<DynamicViewSection>();
        private ControlManager _controlManager;
        private readonly HashSet<(DynamicViewSection Section, object FeatureController)> _pendingRebuildFeatureControllers = new HashSet<(DynamicViewSection Section, object FeatureController)>();
        private DynamicViewSection _root;
        private readonly List<AutoRefreshInfo> _autoRefresh = new List<AutoRefreshInfo>();
        /// <summary>
        /// Nested command contexts. The most recently started command sits at the front, so
        /// CurrentCommandExecutingContext is the innermost one.
        /// </summary>
        private readonly LinkedList<CommandExecutionContext> _currentCommandExecutingContextStack = new LinkedList<CommandExecutionContext>();
        /// <summary>
        /// The single section waiting to be refreshed. Requests for different sections are merged
        /// into Root.
        /// </summary>
        private DynamicViewSection _pendingRefreshSection;
        /// <summary>
        /// Milliseconds the auto-refresh loop sleeps between ticks. Zero means no registrations,
        /// and the loop stops once it reads zero.
        /// </summary>
        private int _autoRefreshSleepTime;
        private Task _autoRefreshTask;

        internal UIPlatform Platform => AppContext.Platform;
        /// <summary>
        /// Fetched from the platform on first use and then cached.
        /// </summary>
        public ControlManager ControlManager => _controlManager ?? (_controlManager = Platform.ControlManager);
        public UIAppContext AppContext { get; }
        public SynchronizationContext SynchronizationContext => AppContext.SynchronizationContext;
        public object Container { get; }

        /// <summary>
        /// Created by the platform on first access and initialized with this manager and Container.
        /// Source, ReadOnly, Dispose and the command paths all go through it, so any of them can
        /// trigger creation.
        /// </summary>
        public DynamicViewSection Root
        {
            get
            {
                if (_root == null)
                {
                    _root = AppContext.Platform.CreateDynamicViewSection();
                    _root.Initialize(this, Container);
                }

                return _root;
            }
        }
        public object Source { get => Root.Source; set => Root.Source = value; }
        public bool ReadOnly { get => Root.ReadOnly; set => Root.ReadOnly = value; }

        internal Dictionary<string, object> ViewDataCache { get; } = new Dictionary<string, object>();
        internal HashSet<DynamicViewSection> RefreshedSectionsInternal { get; } = new HashSet<DynamicViewSection>();

        private bool Applied { get; set; }
        private bool? CloseReason { get; set; }
        /// <summary>
        /// Built anew on each read from the Applied flag (set by a successful apply) and the
        /// nullable close reason (set just before the window closes).
        /// </summary>
        public UIWindowResult WindowResult => new UIWindowResult(Applied, CloseReason);

        internal bool IsCommandExecuting => CurrentCommandExecutingContext != null;
        /// <summary>
        /// True only while a command is running and its innermost context has AllowRefresh set to
        /// false.
        /// </summary>
        internal bool IsCommandExecutingWithoutSynch => CurrentCommandExecutingContext?.AllowRefresh == false;
        internal CommandExecutionContext CurrentCommandExecutingContext => _currentCommandExecutingContextStack.First?.Value;

        /// <summary>
        /// Takes the app context from the ambient UIAppContext.Current. The other constructor
        /// receives it explicitly.
        /// </summary>
        internal DynamicViewManager(object container)
        {
            AppContext = UIAppContext.Current;
            Container = container ?? throw new ArgumentNullException(nameof(container));
        }
        internal DynamicViewManager(object container, UIAppContext appContext)
        {
            AppContext = appContext ?? throw new ArgumentNullException(nameof(appContext));
            Container = container ?? throw new ArgumentNullException(nameof(container));
        }

        /// <summary>
        /// Menu items skip link resolution and run directly. Every other link is resolved and
        /// executed inside one command, so failures are shown and a refresh follows.
        /// </summary>
        internal Task<bool> ExecuteLinkAsync(DynamicViewSection section, object link, object callerControl = null)
        {
            var commandExecutionContext = new CommandExecutionContext(section) { CallerControl = callerControl };

            if (link is IUIMenuItem menuItem)
                return ExecuteMenuItemAsync(commandExecutionContext, menuItem);

            return ExecuteCommandAsync(commandExecutionContext, async () =>
            {
                // Exception
                if (link is Exception exception)
                {
                    // An exception passed as a link is only displayed, and the link counts as
                    // handled.
                    await AppContext.ShowExceptionAsync(section, exception);
                    return true;
                }

                // UIAction
                var action = link as Delegate == null ? null : UIAction.TryCast(link as Delegate);
                // Only links that are neither a delegate convertible to UIAction nor a command
                // result are looked up, walking from this section up through its Parent chain.
                if (action == null && !(link is IUICommandResult))
                {
                    // Find in hierarchy
                    foreach (var currentSection in section.Recursive(x => x.Parent))
                    {
                        // By command name
                        if (link is string commandName)
                        {
                            foreach (var controller in currentSection.View.Logic.Controllers)
                            {
                                var commandMenuItem = controller.Items.FirstOrDefault(x => x.Name == commandName)?.Item;
                                if (commandMenuItem != null)
                                {
                                    // A named menu item found on a controller is wrapped in an
                                    // action that runs it as a nested command with the same
                                    // context.
                                    action = (UIAction)(Func<Task>)(() => ExecuteMenuItemAsync(commandExecutionContext, commandMenuItem));
                                    break;
                                }
                            }

                            if (action != null)
                                break;
                        }

                        // By model
                        foreach (var controller in currentSection.View.Logic.Controllers)
                        {
                            // At each level, command-name lookup comes first, then controllers
                            // acting as ILinkResolver, then the app context's resolver once the
                            // root is reached. The first non-null action wins.
                            if (controller.Instance is ILinkResolver linkResolver)
                            {
                                action = linkResolver.Resolve(link);
                                if (action != null)
                                    break;
                            }
                        }

                        if (action != null)
                            break;

                        // System
                        if (currentSection.IsRoot && action == null)
                            action = AppContext.ResolveLink(link);

                        if (action != null)
                            break;
                    }
                }
                // A resolved action replaces the link. The link is executed only if it is an
                // IUICommandResult; any other link yields false.
                if (action != null)
                    link = action;

                if (link is IUICommandResult commandResult)
                    return await ExecuteCommandResultCoreAsync(commandExecutionContext, commandResult);

                return false;
            });
        }
        /// <summary>
        /// On Blazor, only the manager whose root container is the active window may run commands.
        /// All others return false without executing.
        /// </summary>
        internal async Task<bool> ExecuteCommandAsync(CommandExecutionContext context, Func<Task<bool>> action)
        {
            if (AppContext.Platform.Kind == UIPlatformKind.Blazor && Root.Container != AppContext.WindowManager.ActiveWindow)
                return false;

            // Pushed before the action runs, so nested commands and IsCommandExecuting see it.
            // Popped in finally.
            _currentCommandExecutingContextStack.AddFirst(context);
            context.Section?.OnBeforeCommandExecute();

            try
            {
                AppContext.OnPrepareContext();
                return await action();
            }
            catch (Exception e)
            {
                // Reflection-invoked handlers wrap their exceptions, so the inner exception is the
                // one shown. Cancellation returns false without any message.
                if (e is TargetInvocationException te)
                    e = te.InnerException;
                if (e is OperationCanceledException)
                    return false;

                await AppContext.ShowExceptionAsync(context.Section, e);
                return false;
            }
            finally
            {
                // Removed by value rather than popped, so the context is removed even if it is no
                // longer at the front.
                _currentCommandExecutingContextStack.Remove(context);
                // Only the outermost command flushes refreshes. Requesting Root first merges any
                // queued section into a refresh of the root; for example, a queued section A
                // becomes Root.
                if (CurrentCommandExecutingContext == null)
                {
                    // Can be any command to refresh whole hierarchy
                    RefreshRequested(Root);
                    ExecutePendingRefresh();
                }
            }
        }
        internal Task<bool> ExecuteCommandResultAsync(CommandExecutionContext context, IUICommandResult result)
        {
            return ExecuteCommandAsync(context, () => ExecuteCommandResultCoreAsync(context, result));
        }
        private Task<bool> ExecuteCommandResultCoreAsync(CommandExecutionContext context, IUICommandResult result)
        {
            return UIManager.ExecuteCommandResultAsync(context, result);
        }
        internal Task<bool> ExecuteMenuItemAsync(CommandExecutionContext context, IUIMenuItem menuItem)
        {
            // Runs the behavior sequence inside one command context, so validation, apply, close
            // and execution share the same exception handling and the same refresh at the end.
            return ExecuteCommandAsync(context, () => ExecuteMenuItemWithBehaviorAsync());

            async Task<bool> ExecuteMenuItemWithBehaviorAsync()
            {
                var section = context.Section;
                // A menu item that does not expose IUICommandInternal has no behavior flags, so it
                // simply executes.
                var behavior = (menuItem as IUICommandInternal)?.Behavior ?? default;
                var apply = (behavior & UICommandBehavior.Apply) == UICommandBehavior.Apply;
                var validate = (behavior & UICommandBehavior.Validate) == UICommandBehavior.Validate;
                var close = (behavior & UICommandBehavior.Close) == UICommandBehavior.Close;
                var executeAfterApply = (behavior & UICommandBehavior.ExecuteAfterApply) == UICommandBehavior.ExecuteAfterApply;
                var executeAfterClose = (behavior & UICommandBehavior.ExecuteAfterClose) == UICommandBehavior.ExecuteAfterClose;

                // Execute before apply
                if (!executeAfterApply && !executeAfterClose && !await ValidateAndExecuteAsync())
                    return false;

                // Apply
                if (apply && !await ExecuteApplyCoreAsync(section, true))
                    return false;

                // Execute after apply
                if (executeAfterApply && !executeAfterClose && !await ValidateAndExecuteAsync())
                    return false;

                // Close (a validated close - the older ValidateAndClose - closes as Ok too)
                if (close && !await ExecuteCloseCoreAsync(section, apply || validate))
                    return false;

                // Execute after close
                if (executeAfterClose && !await ValidateAndExecuteAsync())
                    return false;

                return true;

                async Task<bool> ValidateAndExecuteAsync()
                {
                    // Validation runs against the command context's section. Any error result
                    // blocks execution.
                    if (validate && section.Validate().Type == DataStateType.Error)
                        return false;

                    return await ExecuteMenuItemCoreAsync();
                }
            }

            async Task<bool> ExecuteMenuItemCoreAsync()
            {
                // Only IUICommand items do anything here. Other menu items report success without
                // executing.
                if (menuItem is IUICommand command)
                {
                    // Enabled/Visible/PromptMessage
                    if (menuItem is IUIMenuItemWithRefresh menuItemWithRefresh)
                        menuItemWithRefresh.Refresh();

                    var status = command.Status;
                    if (!status.Available)
                    {
                        // An unavailable command that is also hidden fails silently. A visible one
                        // shows its reason as an error message, if it has a non-blank reason.
                        if (!status.Visible)
                            return false;

                        var unavailableReason = status.UnavailableReason ?? null;
                        if (!string.IsNullOrWhiteSpace(unavailableReason))
                            await AppContext.ShowMessageAsync(context.Section, new UIMessage(UIMessageType.Error, unavailableReason));

                        return false;
                    }

                    if (!String.IsNullOrEmpty(status.ExecutePromptMessage))
                    {
                        var confirm = await UIManager.ShowConfirmationAsync(status.ExecutePromptMessage);
                        if (!confirm)
                            return false;
                    }

                    // Execute
                    if (command is IUIAsyncCommandWithResult commandWithResultAsync)
                    {
                        // A null result counts as success. A non-null result is executed, and its
                        // failure fails the command.
                        var result = await commandWithResultAsync.ExecuteAsync(context.Arguments);
                        if (result != null)
                        {
                            var resultResult = await ExecuteCommandResultCoreAsync(context, result);
                            if (!resultResult)
                                return false;
                        }
                    }
                    else if (command is IUIAsyncCommand commandAsync)
                        await commandAsync.ExecuteAsync();
                    else
                        command.Execute();
                }

                return true;
            }
        }

        internal async Task<bool> ExecuteApplyCoreAsync(DynamicViewSection section, bool validate = true)
        {
            // Commits the active control's pending edit before validating. If the edit cannot be
            // ended, the apply is aborted.
            if (!EndEditOnActiveControl())
                return false;

            // Find available parent section
            if (!section.HasView)
                throw new InvalidOperationException("Section does not have a view.");
            // Climbs to the nearest ancestor that owns a window, or stops at the root.
            while (section.Window == null && !section.IsRoot)
                section = section.Parent;

            // Validation
            if (validate && section.Validate().Type == DataStateType.Error)
                return false;

            // Before apply
            if (!await ExecuteEvent(section, x => x.OnApply, nameof(UIModelEvents.OnApply), true))
                return false;
            foreach (var controller in section.View.Logic.Controllers)
                (controller.Instance as ELMEVEX.UI.IDynamicController)?.OnAccept(section.ViewContext?.Model);

            // Read by WindowResult as the applied flag.
            Applied = true;
            return true;
        }
        /// <summary>
        /// Closes with a true (OK) result only after a successful apply. A failed apply leaves the
        /// window open.
        /// </summary>
        internal async Task<bool> ExecuteOkCoreAsync(DynamicViewSection section, bool validate = true)
        {
            // Apply section
            if (!await ExecuteApplyCoreAsync(section, validate))
                return false;

            // Close window and parent Logic controllers
            return await ExecuteCloseCoreAsync(section, true);
        }
        internal Task<bool> ExecuteCancelCoreAsync(DynamicViewSection section)
        {
            // Cancel is a close with a false result.
            return ExecuteCloseCoreAsync(section, false);
        }
        internal async Task<bool> ExecuteCloseCoreAsync(DynamicViewSection section, bool? result, bool ignoreEvent = false)
        {
            // Find available parent section
            if (!section.HasView)
                throw new InvalidOperationException("Section does not have a view.");
            while (section.Window == null && !section.IsRoot)
                section = section.Parent;

            var window = section.Window;
            // Returns false when neither the section nor any ancestor, including the root, has a
            // window.
            if (window == null)
                return false;

            // Stays set while the closing events run and the window closes, and is reset in
            // finally even when an event cancels or throws.
            section.IsClosing = true;

            try
            {
                // Abort close
                if (!ignoreEvent && !await ExecuteEvent(section, x => x.OnClosing, nameof(UIModelEvents.OnClosing), true))
                    return false;
                // With ignoreEvent set, both the OnClosing model events and the controllers'
                // OnClosing calls are skipped.
                if (!ignoreEvent)
                    foreach (var controller in section.View.Logic.Controllers)
                        (controller.Instance as ELMEVEX.UI.IDynamicController)?.OnClosing(section.ViewContext?.Model);

                // Close
                CloseReason = result;
                window.Close();
            }
            finally
            {
                section.IsClosing = false;
            }

            return true;
        }
        internal Task<bool> ExecuteBackButtonCoreAsync(DynamicViewSection section)
        {
            // Controllers are asked in list order. The first one that handles the back button ends
            // the search with true.
            foreach (var controller in section.View.Logic.Controllers)
            {
                if (controller.Instance is IControllerWithSystemBackCommandSupport controllerWithSystemBack)
                    if (controllerWithSystemBack.OnBackButton())
                        return Task.FromResult(true);
            }

            return Task.FromResult(false);
        }

        internal async Task<bool> ExecuteEvent(DynamicViewSection section, DynamicViewSection.FeatureControllerInfo featureController, Func<UIModelEvents, IMethodDescriptor> selector, string eventName, bool allowCancellation = false)
        {
            var action = CreateExecuteEventDelegate(section, featureController, selector, eventName, allowCancellation);
            // A null delegate means no controller handles this event, which counts as success, so
            // the caller goes on.
            if (action == null)
                return true;

            try
            {
                return await action();
            }
            catch (Exception e)
            {
                // Exceptions escaping the combined delegate are shown with this manager as the
                // owner, and the event reports failure.
                AppContext.ShowExceptionAsync(this, e);
                return false;
            }
        }
        /// <summary>
        /// Same as the overload above, but always uses the section's own view and context.
        /// </summary>
        internal async Task<bool> ExecuteEvent(DynamicViewSection section, Func<UIModelEvents, IMethodDescriptor> selector, string eventName, bool allowCancellation = false)
        {
            var action = CreateExecuteEventDelegate(section, null, selector, eventName, allowCancellation);
            if (action == null)
                return true;

            try
            {
                return await action();
            }
            catch (Exception e)
            {
                AppContext.ShowExceptionAsync(this, e);
                return false;
            }
        }
        internal Func<Task<bool>> CreateExecuteEventDelegate(DynamicViewSection section, DynamicViewSection.FeatureControllerInfo featureController, Func<UIModelEvents, IMethodDescriptor> selector, string eventName, bool allowCancellation)
        {
            // A feature controller's view and context take precedence over the section's. If
            // either is missing, no delegate is built.
            var view = featureController?.View ?? section.View;
            if (view == null)
                return null;

            var data = featureController?.Context ?? section.ViewContext;
            if (data == null)
                return null;

            // Shared by every handler built in this call. Once one handler sets it to false, the
            // later handlers return without running.
            var isOk = true;
            Func<Task> action = null;
            var appContext = AppContext;
            for (var i = 0; i < view.Logic.Controllers.Count; i++)
            {
                var controller = view.Logic.Controllers[i];
                var method = selector(controller.Events);
                if (method != null)
                {
                    var component = controller.Instance;
                    object[] arguments = null;
                    // One-parameter handlers receive the model. Handlers with any other parameter
                    // count are invoked with null arguments.
                    if (method.Parameters.Count == 1)
                        arguments = new object[] { data.Model };

                    async Task ActionAsync()
                    {
                        if (!isOk)
                            return;

                        try
                        {
                            var result = method.Invoke(component, arguments);

                            // The case order matters. Task<IUICommandResult> and Task<bool> are
                            // matched before the plain Task case. A plain Task is only awaited,
                            // and any other return value leaves isOk unchanged.
                            switch (result)
                            {
                                case Task<IUICommandResult> commandResultTask:
                                    {
                                        var awaitedResult = await commandResultTask;
                                        if (awaitedResult != null)
                                        {
                                            var resultContext = new CommandExecutionContext(section);
                                            isOk = await ExecuteCommandResultCoreAsync(resultContext, awaitedResult);
                                        }
                                        break;
                                    }
                                case IUICommandResult commandResult:
                                    {
                                        var resultContext = new CommandExecutionContext(section);
                                        isOk = await ExecuteCommandResultCoreAsync(resultContext, commandResult);
                                        break;
                                    }
                                case Task<bool> boolTask:
                                    isOk = await boolTask;
                                    break;
                                case bool boolResult:
                                    isOk = boolResult;
                                    break;
                                case Task task:
                                    await task;
                                    break;
                            }
                        }
                        catch (Exception e)
                        {
                            // Failure stops the later handlers. With allowCancellation, an
                            // OperationCanceledException is not shown, but the event still fails.
                            isOk = false;

                            if (e is TargetInvocationException te)
                                e = te.InnerException;
                            if (!allowCancellation || !(e is OperationCanceledException))
                                await appContext.ShowExceptionAsync(this, e);
                        }
                    }

                    // Handlers are collected into a multicast delegate and kept in controller
                    // order.
                    action += ActionAsync;
                }
            }

            if (action == null)
                return null;
            

            return async () =>
            {
                // Each handler is invoked and awaited in turn. Invoking the multicast delegate
                // directly would start them all and return only the last task. For example, if A
                // sets isOk false, B is skipped and the result is false.
                foreach (Func<Task> item in action.GetInvocationList())
                    await item().ConfigureAwait(false);
                return isOk;
            };
        }

        private bool EndEditOnActiveControl()
        {
            return ControlManager.EndEditOnActiveControl(Root.Container);
        }

        /// <summary>
        /// Records a refresh without posting it; ExecuteCommandAsync flushes it. The same section
        /// twice stays that section, and two different sections merge into Root.
        /// </summary>
        internal void RefreshRequested(DynamicViewSection section)
        {
            if (section == null)
                throw new ArgumentNullException(nameof(section));

            lock (_pendingRebuildSections)
            {
                if (_pendingRefreshSection == null)
                    _pendingRefreshSection = section;
                else if (_pendingRefreshSection != section)
                    _pendingRefreshSection = Root;
            }
        }
        internal void RefreshRequestedFromBackground(DynamicViewSection section, bool rebuildRequested = false, object featureControllerToRebuild = null)
        {
            if (section == null)
                throw new ArgumentNullException(nameof(section));

            lock (_pendingRebuildSections)
            {
                // A rebuild for a single feature controller is queued separately from a rebuild of
                // a whole section.
                if (rebuildRequested)
                {
                    if (featureControllerToRebuild != null)
                        _pendingRebuildFeatureControllers.Add((section, featureControllerToRebuild));
                    else
                        _pendingRebuildSections.Add(section);
                }

                // A flush is posted only when the pending slot goes from empty to set and no
                // command is running. Otherwise the flush in ExecuteCommandAsync, or one already
                // posted, picks the request up.
                if (_pendingRefreshSection == null)
                {
                    _pendingRefreshSection = section;
                    if (!IsCommandExecuting)
                        SynchronizationContext.Post(x => ExecutePendingRefresh(), null);
                }
                else if (_pendingRefreshSection != section)
                    _pendingRefreshSection = Root;
            }
        }
        private void ExecutePendingRefresh()
        {
            // Deferred while a command runs. The outermost command's finally block calls this
            // again.
            if (IsCommandExecuting)
                return;

            var rebuildSections = default(HashSet<DynamicViewSection>);
            DynamicViewSection refreshSection;
            var rebuildFeatureControllers = default(HashSet<(DynamicViewSection Section, object FeatureController)>);

            // Takes copies of the pending sets and clears them under the lock, so refresh work
            // happens outside the lock and new requests start a fresh batch.
            lock (_pendingRebuildSections)
            {
                if (_pendingRefreshSection != null)
                {
                    refreshSection = _pendingRefreshSection;
                    _pendingRefreshSection = null;

                    if (_pendingRebuildSections.Count > 0)
                    {
                        rebuildSections = new HashSet<DynamicViewSection>(_pendingRebuildSections);
                        _pendingRebuildSections.Clear();
                    }

                    if (_pendingRebuildFeatureControllers.Count > 0)
                    {
                        rebuildFeatureControllers = new HashSet<(DynamicViewSection Section, object FeatureController)>(_pendingRebuildFeatureControllers);
                        _pendingRebuildFeatureControllers.Clear();
                    }
                }
                else
                    return;
            }

            // The refresh section is rebuilt only if it was queued for rebuild. It is then removed
            // from the set so it is not refreshed twice.
            var rebuildRequested = rebuildSections != null && rebuildSections.Contains(refreshSection);
            if (rebuildSections != null)
                rebuildFeatureControllers?.RemoveWhere(x => rebuildSections.Contains(x.Section));
            rebuildSections?.Remove(refreshSection);

            refreshSection.RequestRefresh(rebuildRequested);

            if (rebuildSections != null)
                foreach (var section in rebuildSections)
                    section.RequestRefresh(true);

            if (rebuildFeatureControllers != null)
                foreach (var item in rebuildFeatureControllers)
                    item.Section.RefreshFeatureController(item.FeatureController, rebuild: true);
        }

        /// <summary>
        /// Hands the action to UIManager together with this manager's app context.
        /// </summary>
        internal void Post(Action action)
        {
            UIManager.Post(AppContext, action);
        }

        internal void EnableAutoRefresh(DynamicViewSection section, UIViewLogicController controller, TimeSpan autoRefreshInterval, DynamicViewSection.FeatureControllerInfo featureControllerInfo = null)
        {
            // The same section and controller can be registered more than once. Each registration
            // is a separate entry.
            var info = new AutoRefreshInfo(section, controller)
            {
                AutoRefreshInterval = autoRefreshInterval,
                LastRefreshDate = DateTime.Now,
                FeatureControllerInfo = featureControllerInfo,
            };

            _autoRefresh.Add(info);
            RecreateAutoRefresh();
        }
        internal void TryDisableAutoRefresh(DynamicViewSection section, UIViewLogicController controller)
        {
            // Removes only the first matching entry. The sleep time is recomputed even if nothing
            // matched.
            var index = _autoRefresh.IndexOf(x => x.Section == section && x.Controller == controller);
            if (index >= 0)
                _autoRefresh.RemoveAt(index);

            RecreateAutoRefresh();
        }
        private void RecreateAutoRefresh()
        {
            // A positive previous sleep time means a loop is already running and will pick up the
            // new value on its next iteration.
            var requireExecute = _autoRefreshSleepTime > 0;
            // Each interval is clamped to at least 10 ms and the values are folded by greatest
            // common divisor. For example, 1000 ms and 1500 ms give 500 ms, so both intervals fall
            // on a tick.
            _autoRefreshSleepTime = _autoRefresh.Count > 0
                ? _autoRefresh.Select(x => (int)Math.Max(10, x.AutoRefreshInterval.TotalMilliseconds)).Aggregate((p, q) => q == 0 ? p : GreatestCommonDivisor(q, p % q))
                : 0;

            if (!requireExecute && _autoRefreshSleepTime > 0)
            {
                // A new loop is chained after the previous task, so an old loop that is still
                // finishing never overlaps the new one.
                _autoRefreshTask = _autoRefreshTask == null
                    ? Task.Run(AutoRefreshTask)
                    : _autoRefreshTask.ContinueWith(_ => AutoRefreshTask());
            }

            static int GreatestCommonDivisor(int p, int q)
            {
                while (true)
                {
                    if (q == 0)
                        return p;

                    var r = p;
                    p = q;
                    q = r % q;
                }
            }
        }
        private async Task AutoRefreshTask()
        {
            // The sleep time is read again on every pass, so setting it to zero or disposing the
            // root ends the loop.
            while (_autoRefreshSleepTime > 0 && Root.IsDisposed == false)
            {
                // Sleep
                await Task.Delay(_autoRefreshSleepTime).ConfigureAwait(false);

                // Action
                if (_autoRefreshSleepTime > 0 && Root.IsDisposed == false)
                {
                    // The posted callback does not capture this thread's execution context, such
                    // as AsyncLocal values.
                    using var _ = ExecutionContext.SuppressFlow();
                    SynchronizationContext?.Post(_ => AutoRefreshAction(), null);
                }
            }
        }
        private void AutoRefreshAction()
        {
            foreach (var info in _autoRefresh)
            {
                // Section refreshes wait while a command runs. Feature-controller menu refreshes
                // still run.
                if (info.FeatureControllerInfo == null && IsCommandExecuting)
                    continue;

                var now = DateTime.Now;
                var passed = now - info.LastRefreshDate;
                // An entry refreshes only once its full interval has passed. With a 500 ms tick, a
                // 1500 ms entry refreshes on every third tick.
                if (passed >= info.AutoRefreshInterval)
                {
                    info.LastRefreshDate = now;

                    // Execute
                    var onRefresh = info.Controller.Events.OnRefresh;
                    if (onRefresh != null)
                    {
                        try
                        {
                            object[] arguments = null;
                            if (onRefresh.Parameters.Count == 1)
                                arguments = new object[] { info.Section.ViewContext.Model };

                            onRefresh.Invoke(info.Controller.Instance, arguments);
                        }
                        catch
                        {
                            // ignored
                        }
                    }

                    // Refresh
                    if (info.FeatureControllerInfo != null)
                        info.Section.RefreshMenu(info.FeatureControllerInfo);
                    else
                        info.Section.RequestRefresh();
                }
            }
        }

        public DynamicViewSection GetSectionByContext(object context)
        {
            // Returns the first section in the root's tree that accepts the given context, or
            // null.
            return Root.Recursive(x => x.Sections).FirstOrDefault(s => s.IsThisContext(context));
        }
        /// <summary>
        /// Walks down from the root by section path prefix. An exact id match returns immediately.
        /// Otherwise the first control whose id, followed by "-", prefixes controlId is remembered;
        /// for example, id "grid" matches "grid-3".
        /// </summary>
        public (DynamicViewSection Section, object Control)? GetSectionWithControl(string controlId)
        {
            var currentSection = Root;
            while (currentSection.View != null)
            {
                var controlWithSubId = default(object);
                var controls = currentSection.View.Controls;
                for (var i = 0; i < controls.Count; i++)
                {
                    var control = controls[i].Control;
                    var id = ControlManager.GetId(control);
                    if (id == controlId)
                        return (currentSection, control);

                    if (controlId.StartsWith(id + "-") && controlWithSubId == null)
                        controlWithSubId = control;
                }

                var hasSubSection = false;
                for (var i = 0; i < currentSection.Sections.Count; i++)
                {
                    // Descends into the first child section whose ViewSectionPath prefixes the id.
                    // A prefix match found at the current level is dropped on descending.
                    if (controlId.StartsWith(currentSection.Sections[i].ViewSectionPath))
                    {
                        currentSection = currentSection.Sections[i];
                        hasSubSection = true;
                        break;
                    }
                }

                if (!hasSubSection)
                {
                    // When no child section matches, the remembered prefix match at the deepest
                    // level reached is returned. If there is none, the result is null.
                    if (controlWithSubId != null)
                        return (currentSection, controlWithSubId);

                    break;
                }
            }

            return null;
        }

        /// <summary>
        /// Disposal is delegated to the root section. Once the root reports IsDisposed, the
        /// auto-refresh loop exits.
        /// </summary>
        public void Dispose() => Root.DisposeSectionAsync();
    }
}
