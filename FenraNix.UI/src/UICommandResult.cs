using System;
using System.Threading.Tasks;
using FenraNix.UI.Threading;

namespace FenraNix.UI;

[Obsolete("Use UICommand instead.", true)]
public static class UICommandResult
{
    public static UILinkAction Link(object link) => new(link);
    public static UIAction Action(Action action) => new(action);
    public static UIAction Action(Func<Task> action) => new(action);

    /// <summary>
    /// Execute action on background thread without displaying progress bar.
    /// </summary>
    public static UIBackgroundAction BackgroundAction(Action action) => UIBackgroundAction.Create(null!, action);

    /// <summary>
    /// Execute action on background thread without displaying progress bar.
    /// </summary>
    public static UIBackgroundAction BackgroundAction(Func<Task> action) => UIBackgroundAction.Create(null!, action);

    /// <summary>
    /// Execute action on background thread with coverall progress bar.
    /// </summary>
    public static UIBackgroundAction BackgroundAction(ExecutionPlan plan) => UIBackgroundAction.Create(plan);

    /// <summary>
    /// Execute action on background thread with coverall progress bar.
    /// </summary>
    public static UIBackgroundAction BackgroundAction(string title, Action action) => UIBackgroundAction.Create(title, action);

    /// <summary>
    /// Execute action on background thread with coverall progress bar.
    /// </summary>
    public static UIBackgroundAction BackgroundAction(string title, Func<Task> action) => UIBackgroundAction.Create(title, action);

    public static UIMessage Success(string message) => new(UIMessageType.Success, message);
    public static UIMessage Message(UIMessageType type, string message) => new(type, message);
    public static UIMessage Message(UIMessageType type, string message, string title) => new(type, message, title);
    public static UIQuestion Question(string message) => new(message);


    // Window
    public static UINavigation ShowWindow(object model) => new(model, null, false);
    public static UINavigation ShowWindow(object model, UIWindowOptions options) => new(model, options, false);

    public static UIWindowCloseRequest RequestOk() => new(true);
    public static UIWindowCloseRequest RequestCancel() => new(false);
    public static UIWindowCloseRequest RequestClose() => new();

    public static UIFileSaveRequest FileSave(UIFileSource source) => new(source);

    // Control
    public static UIOperationCancelled OperationCancelled() => new();
}
