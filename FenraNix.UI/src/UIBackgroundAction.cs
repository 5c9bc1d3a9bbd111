/*
 * Describes work to run off the UI thread as an IUICommandResult that can be turned into an
 * ExecutionPlan. Static Create overloads and implicit conversions accept either a ready plan or
 * one of 24 delegate shapes. A delegate is stored unchanged in a private subclass, which checks
 * the delegate's type at construction to decide whether progress tracking and cancellation are
 * supported. A plan goes into a second subclass that takes those flags from the plan.
 * WithoutCancellation wraps any action so that it reports no cancellation and forwards everything
 * else.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using FenraNix.UI.Threading;

namespace FenraNix.UI;

public abstract class UIBackgroundAction : IUICommandResult
{
    /// <summary>
    /// Each subclass supplies this. Delegate actions fix it at construction, while plan actions
    /// read it from the plan on every access.
    /// </summary>
    public abstract bool IsProgressTrackingSupported { get; }
    public abstract bool IsCancellationSupported { get; }
    /// <summary>
    /// The setter is internal, so only this assembly can change the caption. Null means no caption,
    /// which is what the untitled UICommand.BackgroundAction overloads pass.
    /// </summary>
    public string? Caption { get; internal set; }

    /// <summary>
    /// Hidden from IntelliSense. In the code here, the value is only stored and then copied into
    /// the WithoutCancellation wrapper.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool WaitOnCurrentThread { get; set; }

    protected UIBackgroundAction(string? caption)
    {
        Caption = caption;
    }

    /// <summary>
    /// Returns the raw delegate only for delegate-backed actions. Plan-backed actions and
    /// WithoutCancellation wrappers return null, even when the wrapped action holds a delegate.
    /// </summary>
    internal Delegate? TryGetDelegate() => (this as UIDelegateAction)?.Delegate;
    /// <summary>
    /// Every subclass must produce a plan. Delegate actions build a new one-step plan on each call.
    /// </summary>
    public abstract ExecutionPlan ToExecutionPlan();

    /// <summary>
    /// Returns a new wrapper and leaves the original action unchanged, so the original still
    /// reports its own cancellation support.
    /// </summary>
    public UIBackgroundAction WithoutCancellation() => new UIBackgroundActionNoCancellation(this);


    /// <summary>
    /// allowCancel can only narrow cancellation. A plan whose CanCancel is false stays
    /// non-cancellable even when allowCancel is true.
    /// </summary>
    public static UIBackgroundAction Create(ExecutionPlan plan, bool allowCancel = true)
    {
        if (plan == null)
            throw new ArgumentNullException(nameof(plan));

        return new UIExecutionPlanAction(plan, allowCancel);
    }

    /// <summary>
    /// The overloads exist so that a lambda binds to a concrete delegate type at compile time, and
    /// that type later drives CanTrackProgress and CanCancel. The caption is not checked for null
    /// here.
    /// </summary>
    public static UIBackgroundAction Create(string caption, Action action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Action<CancellationToken> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Func<Task> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Func<CancellationToken, Task> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Action<ProgressDelegate> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Action<ProgressDelegate, CancellationToken> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Func<ProgressDelegate, Task> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Func<ProgressDelegate, CancellationToken, Task> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Action<DataProgressDelegate> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Action<DataProgressDelegate, CancellationToken> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Func<DataProgressDelegate, Task> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Func<DataProgressDelegate, CancellationToken, Task> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Action<IterateProgressDelegate> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Action<IterateProgressDelegate, CancellationToken> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Func<IterateProgressDelegate, Task> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Func<IterateProgressDelegate, CancellationToken, Task> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Action<IterateDataProgressDelegate> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Action<IterateDataProgressDelegate, CancellationToken> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Func<IterateDataProgressDelegate, Task> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Func<IterateDataProgressDelegate, CancellationToken, Task> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Action<IUIProgress> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Action<IUIProgress, CancellationToken> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Func<IUIProgress, Task> action) => CreateCore(caption, action);
    public static UIBackgroundAction Create(string caption, Func<IUIProgress, CancellationToken, Task> action) => CreateCore(caption, action);


    /// <summary>
    /// A null plan or delegate converts to null. A non-null delegate gets no caption, unlike the
    /// titled Create overloads.
    /// </summary>
    public static implicit operator UIBackgroundAction?(ExecutionPlan? plan) => plan != null ? Create(plan) : null;
    public static implicit operator UIBackgroundAction?(Action? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Action<CancellationToken>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Func<Task>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Func<CancellationToken, Task>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Action<ProgressDelegate>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Action<ProgressDelegate, CancellationToken>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Func<ProgressDelegate, Task>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Func<ProgressDelegate, CancellationToken, Task>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Action<DataProgressDelegate>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Action<DataProgressDelegate, CancellationToken>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Func<DataProgressDelegate, Task>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Func<DataProgressDelegate, CancellationToken, Task>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Action<IterateProgressDelegate>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Action<IterateProgressDelegate, CancellationToken>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Func<IterateProgressDelegate, Task>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Func<IterateProgressDelegate, CancellationToken, Task>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Action<IterateDataProgressDelegate>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Action<IterateDataProgressDelegate, CancellationToken>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Func<IterateDataProgressDelegate, Task>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Func<IterateDataProgressDelegate, CancellationToken, Task>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Action<IUIProgress>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Action<IUIProgress, CancellationToken>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Func<IUIProgress, Task>? action) => CreateOrNull(action);
    public static implicit operator UIBackgroundAction?(Func<IUIProgress, CancellationToken, Task>? action) => CreateOrNull(action);

    /// <summary>
    /// Unlike CreateOrNull, this accepts any Delegate at runtime. It returns null when the type is
    /// not one of the 24 supported shapes, for example an Action&lt;int&gt;.
    /// </summary>
    public static UIBackgroundAction? TryCast(Delegate? action) => CanCast(action) ? new UIDelegateAction(null, action!) : null;
    /// <summary>
    /// Only the typed implicit operators call this, so the delegate's static type is already a
    /// supported shape and no CanCast check is needed.
    /// </summary>
    private static UIBackgroundAction? CreateOrNull(Delegate? action) => action != null ? new UIDelegateAction(null, action) : null;
    private static UIBackgroundAction CreateCore(string? caption, Delegate action) => new UIDelegateAction(caption, action);

    /// <summary>
    /// Matches by delegate type, not by signature. A custom delegate type with the same parameters
    /// as, say, Action&lt;CancellationToken&gt; is a different type and fails every test.
    /// </summary>
    internal static bool CanCast(Delegate? action)
    {
        return
            action != null && (
                action is Action ||
                action is Action<CancellationToken> ||
                action is Func<Task> ||
                action is Func<CancellationToken, Task> ||
                action is Action<ProgressDelegate> ||
                action is Action<ProgressDelegate, CancellationToken> ||
                action is Func<ProgressDelegate, Task> ||
                action is Func<ProgressDelegate, CancellationToken, Task> ||
                action is Action<DataProgressDelegate> ||
                action is Action<DataProgressDelegate, CancellationToken> ||
                action is Func<DataProgressDelegate, Task> ||
                action is Func<DataProgressDelegate, CancellationToken, Task> ||
                action is Action<IterateProgressDelegate> ||
                action is Action<IterateProgressDelegate, CancellationToken> ||
                action is Func<IterateProgressDelegate, Task> ||
                action is Func<IterateProgressDelegate, CancellationToken, Task> ||
                action is Action<IterateDataProgressDelegate> ||
                action is Action<IterateDataProgressDelegate, CancellationToken> ||
                action is Func<IterateDataProgressDelegate, Task> ||
                action is Func<IterateDataProgressDelegate, CancellationToken, Task> ||
                action is Action<IUIProgress> ||
                action is Action<IUIProgress, CancellationToken> ||
                action is Func<IUIProgress, Task> ||
                action is Func<IUIProgress, CancellationToken, Task>);
    }

    /// <summary>
    /// Defined by exclusion: anything other than the four plain shapes counts as progress-capable,
    /// so callers rely on the delegate having a supported type. For example,
    /// Action&lt;ProgressDelegate&gt; gives true and Func&lt;CancellationToken, Task&gt; gives
    /// false.
    /// </summary>
    internal static bool CanTrackProgress(Delegate action)
    {
        return
            !(action is Action) &&
            !(action is Action<CancellationToken>) &&
            !(action is Func<Task>) &&
            !(action is Func<CancellationToken, Task>);
    }

    /// <summary>
    /// True for exactly the 12 listed shapes, each of which takes a CancellationToken. Every other
    /// delegate type gives false, including unsupported ones.
    /// </summary>
    internal static bool CanCancel(Delegate action)
    {
        return
            action is Action<CancellationToken> ||
            action is Action<ProgressDelegate, CancellationToken> ||
            action is Action<DataProgressDelegate, CancellationToken> ||
            action is Action<IterateProgressDelegate, CancellationToken> ||
            action is Action<IterateDataProgressDelegate, CancellationToken> ||
            action is Func<CancellationToken, Task> ||
            action is Func<ProgressDelegate, CancellationToken, Task> ||
            action is Func<DataProgressDelegate, CancellationToken, Task> ||
            action is Func<IterateProgressDelegate, CancellationToken, Task> ||
            action is Func<IterateDataProgressDelegate, CancellationToken, Task> ||
            action is Action<IUIProgress, CancellationToken> ||
            action is Func<IUIProgress, CancellationToken, Task>;
    }

    /// <summary>
    /// Holds the delegate as given. Both capability flags are computed once, in the constructor.
    /// </summary>
    private class UIDelegateAction : UIBackgroundAction
    {
        public Delegate Delegate { get; }
        public override bool IsProgressTrackingSupported { get; }
        public override bool IsCancellationSupported { get; }

        public UIDelegateAction(string? caption, Delegate action) : base(caption)
        {
            // The null check runs before the flags are computed. A null would otherwise pass
            // CanTrackProgress, because null matches none of the excluded types.
            Delegate = action ?? throw new ArgumentNullException(nameof(action));
            IsProgressTrackingSupported = CanTrackProgress(Delegate);
            IsCancellationSupported = CanCancel(Delegate);
        }

        public override ExecutionPlan ToExecutionPlan()
        {
            // The caption serves as both the plan title and the single step's caption, and the
            // step gets default options.
            var result = new ExecutionPlan(Caption);
            result.Steps.AddAction(Caption, Delegate, new ExecutionStepOptions());
            return result;
        }
    }

    private class UIExecutionPlanAction : UIBackgroundAction
    {
        private ExecutionPlan Plan { get; }
        /// <summary>
        /// Forwarded on every read, so it follows the plan's current CanTrackProgress.
        /// </summary>
        public override bool IsProgressTrackingSupported => Plan.CanTrackProgress;
        public override bool IsCancellationSupported { get; }

        /// <summary>
        /// base(plan.Title) dereferences plan before any check runs here. Create is the caller that
        /// rejects a null plan first.
        /// </summary>
        public UIExecutionPlanAction(ExecutionPlan plan, bool canCancel) : base(plan.Title)
        {
            Plan = plan;
            // Computed once, so later changes to the plan's CanCancel are not reflected here,
            // unlike progress tracking.
            IsCancellationSupported = canCancel && Plan.CanCancel;
        }

        public override ExecutionPlan ToExecutionPlan()
        {
            return Plan;
        }
    }

    private class UIBackgroundActionNoCancellation : UIBackgroundAction
    {
        private UIBackgroundAction Proxy { get; }
        public override bool IsProgressTrackingSupported => Proxy.IsProgressTrackingSupported;
        public override bool IsCancellationSupported => false;

        /// <summary>
        /// Caption and WaitOnCurrentThread are copied when the wrapper is made, so later changes on
        /// the original do not reach it. Progress support and the plan are forwarded live.
        /// </summary>
        public UIBackgroundActionNoCancellation(UIBackgroundAction proxy) : base(proxy.Caption)
        {
            Proxy = proxy;
            WaitOnCurrentThread = proxy.WaitOnCurrentThread;
        }

        public override ExecutionPlan ToExecutionPlan()
        {
            // Returns the inner action's plan unchanged, so the plan itself may still contain
            // cancellable steps. Only IsCancellationSupported reports otherwise.
            return Proxy.ToExecutionPlan();
        }
    }
}
