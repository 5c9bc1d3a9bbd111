namespace FenraNix.UI.Components;

/// <summary>
/// A data source that reloads its items (pull to refresh).
/// </summary>
public interface IRefreshableDataSource
{
    void Refresh();
}
