namespace FenraNix.UI.Controls.BindingWrappers;

internal partial class BindingWebComponentControl
{
    /// <summary>
    /// The page is loaded: the component may inject scripts from now on; the ones waiting run after its OnLoadedAsync.
    /// </summary>
    private void OnLoaded(object? sender, UIEventArgs e)
    {
        if (Component is null)
            return;

        _destroyed = false;
        Component.InjectScriptRequested -= OnComponentInjectScriptRequested;
        Component.InjectScriptRequested += OnComponentInjectScriptRequested;

        var component = Component;
        e.SetResult(async () =>
        {
            await component.OnLoadedAsync();
            ExecutePendingScripts();
        });
    }
}
