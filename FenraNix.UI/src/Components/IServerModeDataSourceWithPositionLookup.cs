namespace FenraNix.UI.Components;

/// <summary>
/// A server mode data source that finds the position of an item (SearchKey) while it loads.
/// </summary>
public interface IServerModeDataSourceWithPositionLookup : IServerModeDataSource
{
    object SearchKey { get; set; }
    int? SearchResultPosition { get; }
}
