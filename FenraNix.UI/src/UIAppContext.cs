/*
 * Abstract base for a platform's application context: it owns the platform, the synchronization
 * context and a window manager, and routes messages, exceptions, confirmations, links and file or
 * folder dialogs, leaving the platform-specific work to derived Core methods. Each instance joins
 * a static registry when constructed and leaves it through DisposeCore. Windows are made in two
 * steps: CreateWindowAsync loads a model into a new container and registers it, then ShowAsync
 * displays it and returns the result. Message and exception routing looks for the window whose
 * view manager holds a section for the given context object.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.Platform.Resources;
using FenraNix.UI.Runtime;
using FenraNix.UI.ViewModels;
using FenraNix.UI.Windows;

namespace FenraNix.UI;

public abstract class UIAppContext
{
    /// <summary>
    /// Used as a concurrent set of live contexts; the bool value carries nothing.
    /// </summary>
    private static readonly ConcurrentDictionary<UIAppContext, bool> s_appContexts = new();
    /// <summary>
    /// Chained by RegisterCurrentContextProvider; the bool argument is the forPost flag passed
    /// through from FindAppContext.
    /// </summary>
    private static Func<bool, UIAppContext?>? s_provider;

    public static UIAppContext? Current => FindAppContext(false);
    public static UIAppContext? CurrentForSynchContext
    {
        get
        {
            var synchronizationContext = SynchronizationContext.Current;
            // Picks a registered context whose captured SynchronizationContext is the calling
            // thread's; a thread with none matches nothing, since the constructor rejects null.
            return s_appContexts.Keys.FirstOrDefault(x => x.SynchronizationContext == synchronizationContext);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public event EventHandler? PrepareContext;

    public SynchronizationContext SynchronizationContext { get; }
    public UIPlatform Platform { get; }

    public WindowManager WindowManager { get; }

    protected UIAppContext(UIPlatform platform, SynchronizationContext synchronizationContext)
    {
        Platform = platform ?? throw new ArgumentNullException(nameof(platform));
        SynchronizationContext = synchronizationContext ?? throw new ArgumentNullException(nameof(synchronizationContext));

        WindowManager = platform.CreateWindowManager();
        // Stays in the static registry until a derived class calls DisposeCore.
        s_appContexts.TryAdd(this, true);
    }

    /// <summary>
    /// Returns null when the root section is disposed while the model loads; the root view's
    /// content must be an IWindow or the cast throws. The window is registered here but not shown.
    /// </summary>
    internal async Task<IWindowHandle?> CreateWindowAsync(UIModelContext model, UIWindowOptions options)
    {
        var container = new WindowContainer(this, options);

        container.Manager = new DynamicViewManager(container, this);
        // ConfigureAwait(true) resumes on the captured context, so the view access and
        // registration below run there.
        await container.Manager.Root.SetSourceAsync(model).ConfigureAwait(true);
        if (container.Manager.Root.IsDisposed)
            return null;
        var window = (IWindow)container.Manager.Root.View.Content!;
        window.Container = container;

        WindowManager.RegisterWindow(container);

        return container;
    }

    internal async Task<UIWindowResult> ShowAsync(IWindowHandle handle)
    {
        // The handle must be a WindowContainer from CreateWindowAsync, or the cast throws.
        var container = (WindowContainer)handle;
        var manager = container.Manager;
        var window = container.Window;

        container.WasShown = true;
        await ShowAsyncCore(window, container.WindowOptions).ConfigureAwait(false);

        return manager.WindowResult;
    }
    protected abstract Task ShowAsyncCore(IWindow window, UIWindowOptions options);

    /// <summary>
    /// Handler order: the context itself if it is an IMessageHandler; the last active window if one
    /// of its sections holds the context; any other window, from the end of the list; otherwise the
    /// platform default, unless the message is limited to its context, in which case it is dropped.
    /// A null context goes straight to the default.
    /// </summary>
    internal Task ShowMessageAsync(object? context, UIMessage message)
    {
        if (message is null)
            throw new ArgumentNullException(nameof(message));

        var handler = context as IMessageHandler;
        if (handler is null && context is not null)
        {
            var activeContext = (WindowContainer?)WindowManager.LastActiveWindow;
            var active = activeContext?.Window as IMessageHandler;
            if (active is not null && IsWindowContext(activeContext!, context))
                handler = active;
            else
            {
                // Walks from the end of the window list and skips the last active window, already
                // tried above.
                for (var i = WindowManager.Windows.Count - 1; i >= 0; i--)
                {
                    var windowContext = (WindowContainer)WindowManager.Windows[i]!;
                    if (windowContext == activeContext)
                        continue;

                    if (windowContext.Window is IMessageHandler window && IsWindowContext(windowContext, context))
                    {
                        handler = window;
                        break;
                    }
                }
            }
        }

        if (handler is null)
        {
            if (message.DisplayOnlyOnSpecifiedContext)
                return Task.CompletedTask;

            // May be null; the protected overload then does nothing.
            handler = Platform.DefaultMessageHandler;
        }

        return ShowMessageAsync(handler, context, message);
    }
    /// <summary>
    /// The base calls the handler synchronously and returns a completed task; a null handler is
    /// skipped.
    /// </summary>
    protected virtual Task ShowMessageAsync(IMessageHandler? handler, object? context, UIMessage message)
    {
        handler?.HandleMessage(context, message);
        return Task.CompletedTask;
    }

    internal Task ShowExceptionAsync(object? context, Exception exception)
    {
        if (exception is null)
            throw new ArgumentNullException(nameof(exception));

        // Unlike message routing, this takes the first matching window in list order, with no
        // preference for the active one.
        var windowContext = WindowManager.Windows.OfType<WindowContainer>().FirstOrDefault(x => IsWindowContext(x, context));
        var handler = context as IExceptionHandler;
        if (handler is null)
        {
            handler = windowContext?.Window as IExceptionHandler ?? Platform.DefaultExceptionHandler;
        }

        // With no exception handler anywhere, the exception becomes a UIMessage sent with a null
        // context, which reaches the default message handler unless the message is limited to its
        // context.
        return handler is not null
            ? handler.HandleExceptionAsync(this, context, exception)
            : ShowMessageAsync(null, UIMessage.CreateFromException(exception));
    }
    internal Task<bool?> ShowConfirmationAsync(string message, bool isYesNoCancel = false) => ShowConfirmationAsyncCore(message, isYesNoCancel);
    protected virtual async Task<bool?> ShowConfirmationAsyncCore(string message, bool isYesNoCancel)
    {
        // A null message shows as empty text.
        var vm = new ConfirmationViewModel(message ?? string.Empty)
        {
            Title = Strings.Warning,
            IsYesNoCancel = isYesNoCancel
        };

        var window = await CreateWindowAsync(new UIModelContext(vm), UIWindowOptions.Modal).ConfigureAwait(true);
        if (window is null)
            return null;

        var result = await ShowAsync(window).ConfigureAwait(false);
        return result.Result;
    }

    internal Task ShowContextMenuAsync(object control, IList<MenuSourceItem> menuItems, string title = null)
    {
        // Resolved and copied to a new list before the platform shows it.
        menuItems = MenuSourceHelper.Resolve(menuItems).ToList();
        return ShowContextMenuAsyncCore(control, menuItems, title);
    }
    protected abstract Task ShowContextMenuAsyncCore(object control, IList<MenuSourceItem> menuItems, string title);

    /// <summary>
    /// Search order: active window, then last active if it differs, then every other window in list
    /// order, skipping those two; null when none holds a section for the model.
    /// </summary>
    public IWindowHandle? FindWindowByContext(object model)
    {
        var w = (WindowContainer?)WindowManager.ActiveWindow;
        if (w is not null && IsWindowContext(w, model))
            return w;

        var l = (WindowContainer?)WindowManager.LastActiveWindow;
        if (l is not null && !ReferenceEquals(l, w) && IsWindowContext(l, model))
            return l;

        foreach (WindowContainer i in WindowManager.Windows)
        {
            if (ReferenceEquals(i, w) || ReferenceEquals(i, l))
                continue;
            if (IsWindowContext(i, model))
                return i;
        }

        return null;
    }
    private bool IsWindowContext(WindowContainer windowHandler, object? model)
    {
        var manager = windowHandler.Manager;
        // A window counts only while its manager exists, its root is not disposed, and some
        // section is bound to the model.
        return manager?.Root is { IsDisposed: false } && manager.GetSectionByContext(model) is not null;
    }

    internal Task<bool> RequestFileSaveAsync(UIFileSaveRequest request) => RequestFileSaveAsyncCore(request);
    protected abstract Task<bool> RequestFileSaveAsyncCore(UIFileSaveRequest request);

    internal Task<UIFileSource> RequestFileSelectAsync(UIFileSelectRequest request) => RequestRequestFileSelectAsyncCore(request);
    protected abstract Task<UIFileSource> RequestRequestFileSelectAsyncCore(UIFileSelectRequest request);

    internal Task<string?> SelectNewFileAsync(string? filter, string? fileName, string? title) => SelectNewFileAsyncCore(filter, fileName, title);
    protected abstract Task<string?> SelectNewFileAsyncCore(string? filter, string? fileName, string? title);
    internal Task<string?> SelectFileAsync(string? filter, string? fileName, string? title) => SelectFileAsyncCore(filter, fileName, title);
    protected abstract Task<string?> SelectFileAsyncCore(string? filter, string? fileName, string? title);
    internal Task<string[]?> SelectFilesAsync(string? filter, string? initialDirectory, string? title) => SelectFilesAsyncCore(filter, initialDirectory, title);
    protected abstract Task<string[]?> SelectFilesAsyncCore(string? filter, string? initialDirectory, string? title);

    internal Task<string?> SelectDirectoryAsync(string? directory, string? description) => SelectDirectoryAsyncCore(directory, description);
    protected abstract Task<string?> SelectDirectoryAsyncCore(string? directory, string? description);

    internal Task OpenWebsiteAsync(string address, UIOpenWebsiteTarget target) => OpenWebsiteAsyncCore(address, target);
    protected virtual async Task OpenWebsiteAsyncCore(string address, UIOpenWebsiteTarget target)
    {
        // On Windows the default target is opened by the shell; every other case shows the address
        // in a modeless browser window.
        if (target == UIOpenWebsiteTarget.Default && RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            Process.Start(new ProcessStartInfo(address) { UseShellExecute = true });
            return;
        }

        var vm = new BrowserViewModel(address);
        var window = await CreateWindowAsync(new UIModelContext(vm), UIWindowOptions.Modeless);
        if (window is null)
            return;

        await ShowAsync(window);
    }

    /// <summary>
    /// A null link yields null without reaching the overridable resolver.
    /// </summary>
    internal UIAction? ResolveLink(object link) => link is null ? null : ResolveLinkCore(link);
    protected virtual UIAction? ResolveLinkCore(object link)
    {
        var action = Platform.DefaultLinkResolver?.Resolve(link);
        if (action is not null)
            return action;

        var address = link as string ?? (link as Uri)?.ToString();
        if (address is not null && (address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || address.StartsWith("https://", StringComparison.OrdinalIgnoreCase) || address.StartsWith("www.", StringComparison.OrdinalIgnoreCase)))
            return new UIAction(() => OpenWebsiteAsync(address, UIOpenWebsiteTarget.Default));

        if (link is Exception exception)
            return new UIAction(() => ShowExceptionAsync(null, exception));

        return null;
    }

    internal virtual object? GetService(Type serviceType) => null;

    /// <summary>
    /// Removes this context from the static registry, so CurrentForSynchContext no longer finds it.
    /// </summary>
    protected void DisposeCore() => s_appContexts.TryRemove(this, out _);

    internal bool IsCurrentContextInternal() => IsCurrentContextCore();
    /// <summary>
    /// True when this context's captured SynchronizationContext is the calling thread's current
    /// one.
    /// </summary>
    protected virtual bool IsCurrentContextCore() => SynchronizationContext == SynchronizationContext.Current;
    internal void OnPrepareContext()
    {
        PrepareContext?.Invoke(this, EventArgs.Empty);
    }

    internal static UIAppContext? FindContextByObject(object? context)
    {
        return null;
    }

    internal static UIAppContext? FindAppContext(bool forPost)
    {
        return s_provider?.Invoke(forPost);
    }
    /// <summary>
    /// Providers chain: earlier ones are asked first and a later one only when all before it return
    /// null. With A then B registered, FindAppContext tries A and falls back to B.
    /// </summary>
    internal static void RegisterCurrentContextProvider(Func<bool, UIAppContext?> provider)
    {
        if (provider is null)
            throw new ArgumentNullException(nameof(provider));

        if (s_provider is null)
            s_provider = provider;
        else
        {
            var old = s_provider;
            s_provider = x => old.Invoke(x) ?? provider.Invoke(x);
        }
    }
}
