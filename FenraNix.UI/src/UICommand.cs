/*
 * Static factory and extension methods that build the IUICommandResult objects a command handler
 * returns: actions, background work, messages, questions, window navigation, close, focus, file
 * and website requests. Then and Combine link results through UICommandChain so that one follows
 * another. The UINavigation helpers attach a continuation that turns an unwanted window result
 * into UIOperationCancelled. Most of the other members just forward their arguments to a
 * constructor.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.Threading;

namespace FenraNix.UI;

public static class UICommand
{
    // Commands
    public static UILinkAction Link(object link) => new(link);
    /// <summary>
    /// The compiler picks the overload from the lambda's shape, and each one forwards to the
    /// matching UIAction constructor.
    /// </summary>
    public static UIAction Action(Action action) => new(action);
    public static UIAction Action(Func<Task> action) => new(action);
    public static UIAction Action(Func<IUICommandResult?> action) => new(action);
    public static UIAction Action(Func<Task<IUICommandResult?>> action) => new(action);

    /// <summary>
    /// Execute action on background thread without displaying progress bar.
    /// </summary>
    public static UIBackgroundAction BackgroundAction(Action action) => UIBackgroundAction.Create(null!, action);

    /// <summary>
    /// Execute action on background thread without displaying progress bar.
    /// </summary>
    public static UIBackgroundAction BackgroundAction(Func<Task> action) => UIBackgroundAction.Create(null!, action);

    /// <summary>
    /// Execute action on background thread without displaying progress bar.
    /// </summary>
    public static UIBackgroundAction BackgroundAction(Func<IUIProgress, Task> action) => UIBackgroundAction.Create(null!, action);

    /// <summary>
    /// Execute action on background thread without displaying progress bar.
    /// </summary>
    public static UIBackgroundAction BackgroundAction(Func<IUIProgress, System.Threading.CancellationToken, Task> action) => UIBackgroundAction.Create(null!, action);

    /// <summary>
    /// Execute action on background thread with coverall progress bar.
    /// </summary>
    public static UIBackgroundAction BackgroundAction(string title, Action action) => UIBackgroundAction.Create(title, action);

    /// <summary>
    /// Execute action on background thread with coverall progress bar.
    /// </summary>
    public static UIBackgroundAction BackgroundAction(string title, Func<Task> action) => UIBackgroundAction.Create(title, action);

    /// <summary>
    /// Execute action on background thread with coverall progress bar.
    /// </summary>
    public static UIBackgroundAction BackgroundAction(string title, Func<IUIProgress, Task> action) => UIBackgroundAction.Create(title, action);

    /// <summary>
    /// Execute action on background thread with coverall progress bar.
    /// </summary>
    public static UIBackgroundAction BackgroundAction(string title, Func<IUIProgress, System.Threading.CancellationToken, Task> action) => UIBackgroundAction.Create(title, action);

    /// <summary>
    /// Execute action on background thread with coverall progress bar.
    /// </summary>
    public static UIBackgroundAction BackgroundAction(ExecutionPlan plan) => UIBackgroundAction.Create(plan);

    /// <summary>
    /// Shortcut for a message with UIMessageType.Success and no title.
    /// </summary>
    public static UIMessage Success(string message) => new(UIMessageType.Success, message);
    public static UIMessage Message(UIMessageType type, string message) => new(type, message);
    public static UIMessage Message(UIMessageType type, string message, string title) => new(type, message, title);
    /// <summary>
    /// Builds a question with no OnResult handler, unlike the overloads below.
    /// </summary>
    public static UIQuestion Question(string message) => new(message);

    public static UIQuestion Question(string message, IUICommandResult yes, IUICommandResult? no = null)
    {
        // Maps the tri-state answer: true gives yes, and false gives no, which may be null for
        // nothing further. Null, the cancel answer enabled by IsYesNoCancel, gives
        // UIOperationCancelled.
        return new UIQuestion(message) { IsYesNoCancel = true, OnResult = x => x == true ? yes : x == false ? no : OperationCancelled() };
    }

    public static UIQuestion Question(string message, Func<IUICommandResult?> yes, Func<IUICommandResult?>? no = null)
    {
        // The callbacks run only when the answer is mapped, not when the question is built. A null
        // callback yields null through ?. instead of throwing.
        return new UIQuestion(message) { IsYesNoCancel = true, OnResult = x => x == true ? yes?.Invoke() : x == false ? no?.Invoke() : OperationCancelled() };
    }


    // Window
    public static UIWindowRestore TryBringWindowToFront(Func<object?, bool> modelSelector, Func<IUICommandResult> whenNotExists) => new(modelSelector, whenNotExists);
    /// <summary>
    /// The shorter overloads pass null options and continueWithoutClosing false.
    /// </summary>
    public static UINavigation ShowWindow(object model) => new(model, null, false);
    public static UINavigation ShowWindow(object model, UIWindowOptions? options) => new(model, options, false);
    public static UINavigation ShowWindow(object model, UIWindowOptions? options, bool continueWithoutClosing) => new(model, options, continueWithoutClosing);


    /// <summary>
    /// Adds a continuation to the navigation. Any Result other than true (false or null) becomes
    /// UIOperationCancelled, and true yields null, so nothing extra follows.
    /// </summary>
    public static IUICommandResult WhenOk(this UINavigation navigation)
    {
        return new UINavigation(navigation, x => x.Result != true ? OperationCancelled() : null);
    }

    /// <summary>
    /// Same pattern, keyed on Applied instead of Result: a window result with Applied false yields
    /// UIOperationCancelled.
    /// </summary>
    public static IUICommandResult WhenApplied(this UINavigation navigation)
    {
        return new UINavigation(navigation, x => !x.Applied ? OperationCancelled() : null);
    }

    /// <summary>
    /// next receives the UIWindowResult and may return null when no follow-up is wanted.
    /// </summary>
    public static IUICommandResult Then(this UINavigation navigation, Func<UIWindowResult, IUICommandResult?> next)
    {
        return new UINavigation(navigation, next);
    }

    public static UIValidateRequest Validate() => new();

    public static UIApplyRequest Apply() => new();
    /// <summary>
    /// RequestOk and RequestCancel pass true and false. The Close variants also pass a second
    /// argument of true, which the RequestClose variants never pass.
    /// </summary>
    public static UIWindowCloseRequest RequestOk() => new(true);
    public static UIWindowCloseRequest RequestCancel() => new(false);
    public static UIWindowCloseRequest RequestClose() => new();
    public static UIWindowCloseRequest RequestClose(bool? result) => new(result);
    public static UIWindowCloseRequest Close() => new(null, true);
    public static UIWindowCloseRequest Close(bool? result) => new(result, true);

    /// <summary>
    /// The context overloads pass an object along with the property name, and the shorter forms
    /// omit it.
    /// </summary>
    public static UIFocusRequest Focus(String propertyName) => new(propertyName);
    public static UIFocusRequest Focus(Object? context, String propertyName) => new(context, propertyName);
    public static UIControlAction ControlAction(String propertyName, String actionName) => new(propertyName, actionName);
    public static UIControlAction ControlAction(Object? context, String propertyName, String actionName) => new(context, propertyName, actionName);

    /// <summary>
    /// The overloads without a target default it to UIOpenWebsiteTarget.Browser, for both string
    /// and Uri addresses.
    /// </summary>
    public static UIOpenWebsiteRequest OpenWebsite(string address) => new(address, UIOpenWebsiteTarget.Browser);
    public static UIOpenWebsiteRequest OpenWebsite(string address, UIOpenWebsiteTarget target) => new(address, target);
    public static UIOpenWebsiteRequest OpenWebsite(Uri address) => new(address, UIOpenWebsiteTarget.Browser);
    public static UIOpenWebsiteRequest OpenWebsite(Uri address, UIOpenWebsiteTarget target) => new(address, target);

    public static UIFileSaveRequest FileSave(UIFileSource source) => new(source);

    /// <summary>
    /// Hidden from IntelliSense. The callback receives a UIFileSource and returns the follow-up
    /// result, in sync or async form.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static UIFileSelectRequest FileSelect(Func<UIFileSource, IUICommandResult?> action) => new(action);

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static UIFileSelectRequest FileSelect(Func<UIFileSource, Task<IUICommandResult?>> action) => new(action);

    /// <summary>
    /// The parameterless form carries no context.
    /// </summary>
    public static UIRefreshRequest Refresh() => new();
    public static UIRefreshRequest Refresh(Object context) => new(context);

    public static UISaveLayoutStateRequest SaveLayoutState() => new();

    // Control
    public static UIOperationCancelled OperationCancelled() => new();

    // Helpers  
    public static UICommandChain Then(this IUICommandResult result, IUICommandResult next) => UICommandChain.Create(result, next);
    /// <summary>
    /// The delegate is first wrapped by Action into a UIAction, so it runs as an ordinary action,
    /// not as background work.
    /// </summary>
    public static UICommandChain Then(this IUICommandResult result, Action action) => UICommandChain.Create(result, Action(action));
    public static UICommandChain Then(this IUICommandResult result, Func<Task> action) => UICommandChain.Create(result, Action(action));
    public static UICommandChain Then(this IUICommandResult result, Func<IUICommandResult?> action) => UICommandChain.Create(result, Action(action));
    public static UICommandChain Then(this IUICommandResult result, Func<Task<IUICommandResult?>> action) => UICommandChain.Create(result, Action(action));

    /// <summary>
    /// Unlike Then, this tolerates null on either side. Combine(null, b) returns b, Combine(a,
    /// null) returns a, and two nulls return null despite the non-nullable return type. A chain is
    /// built only when both are present.
    /// </summary>
    public static IUICommandResult Combine(this IUICommandResult result, IUICommandResult next)
    {
        return result == null || next == null ? result ?? next! : result.Then(next);
    }

    /// <summary>
    /// Wraps the delegate as a UIAction and defers to the null-tolerant Combine above.
    /// </summary>
    public static IUICommandResult Combine(this IUICommandResult result, Action action) => Combine(result, (IUICommandResult)Action(action));
    public static IUICommandResult Combine(this IUICommandResult result, Func<Task> action) => Combine(result, (IUICommandResult)Action(action));
    public static IUICommandResult Combine(this IUICommandResult result, Func<IUICommandResult?> action) => Combine(result, (IUICommandResult)Action(action));
    public static IUICommandResult Combine(this IUICommandResult result, Func<Task<IUICommandResult?>> action) => Combine(result, (IUICommandResult)Action(action));
}
