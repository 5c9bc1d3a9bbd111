/*
 * Binds a WebComponent to a web view. The component's Source and ScriptObject are pushed into the
 * view whenever the component is replaced or raises a change event. Scripts queued on the
 * component are injected into the view and then cleared. When the view's content is destroyed, an
 * async callback is handed to the event args that awaits the component's teardown and then flushes
 * pending scripts. The section controller and resource filter pass straight through to the view.
 */
using System;
using FenraNix.UI.Components;
using FenraNix.UI.Controls.Views;
using FenraNix.UI.Runtime;

namespace FenraNix.UI.Controls.BindingWrappers;

internal partial class BindingWebComponentControl : IVisualControl,
                                                    IControlWithSectionController,
                                                    IControlWithCleanupBindings
{
    private WebComponent? _component;
    /// <summary>
    /// Set once the destroy callback is handed off; while set, later destroy events are ignored.
    /// </summary>
    private bool _destroyed;

    private IWebViewControl WebView { get; }

    public IControlVisualController VisualController => WebView.VisualController;

    public ISectionController? SectionController
    {
        // If the view lacks section support, the getter returns null and assignments are dropped.
        get => (WebView as IControlWithSectionController)?.SectionController;
        set
        {
            if (WebView is IControlWithSectionController wc)
                wc.SectionController = value;
        }
    }

    public WebComponent? Component
    {
        get => _component;
        set
        {
            // Setting null still calls Synchronize, which clears the view's source and script
            // object.
            if (_component == value)
                return;

            if (_component is not null)
                DetachComponentEvents();

            _component = value;

            if (_component is not null)
                AttachComponentEvents();

            Synchronize();
        }
    }
    public WebComponentResourceFilter? ResourceFilter
    {
        get => WebView.ResourceFilter;
        set => WebView.ResourceFilter = value;
    }

    public BindingWebComponentControl(IWebViewControl webView)
    {
        WebView = webView ?? throw new ArgumentNullException(nameof(webView));
        webView.ContentLoaded += OnLoaded;
        webView.ContentDestroyed += OnDestroyed;
    }

    private void Synchronize()
    {
        // Both properties are applied inside one batch section, disposed even if an assignment
        // throws.
        using (ControlManager.CreateBatchUpdateSection(WebView))
        {
            WebView.Source = Component?.Source;
            WebView.ScriptObject = Component?.ScriptObject;
        }
    }

    private void OnDestroyed(object? sender, UIEventArgs e)
    {
        if (Component is null || _destroyed)
            return;

        // The lambda reads Component when it runs, not when the event fires.
        e.SetResult(async () =>
        {
            await Component.OnDestroyedAsync();
            ExecutePendingScripts();
        });
        _destroyed = true;
    }
    private void ExecutePendingScripts()
    {
        if (Component is null)
            return;

        // Read-and-clear ensures a script is injected once; null or empty scripts are skipped.
        var script = Component.PendingScript;
        Component.PendingScript = null;

        if (!string.IsNullOrEmpty(script))
            WebView.InjectScript(script);
    }

    private void OnComponentSourceChanged(object? sender, EventArgs e) => Synchronize();
    private void OnComponentScriptObjectChanged(object? sender, EventArgs e) => Synchronize();
    private void OnComponentInjectScriptRequested(object? sender, EventArgs e) => ExecutePendingScripts();

    private void AttachComponentEvents()
    {
        Component!.SourceChanged += OnComponentSourceChanged;
        Component!.ScriptObjectChanged += OnComponentScriptObjectChanged;
    }
    private void DetachComponentEvents()
    {
        Component!.SourceChanged -= OnComponentSourceChanged;
        Component!.ScriptObjectChanged -= OnComponentScriptObjectChanged;
        Component!.InjectScriptRequested -= OnComponentInjectScriptRequested;
    }

    /// <summary>
    /// Detaches component events only; the component and the view subscriptions stay as they are.
    /// </summary>
    void IControlWithCleanupBindings.CleanupBindings()
    {
        if (Component is not null)
            DetachComponentEvents();
    }
}
