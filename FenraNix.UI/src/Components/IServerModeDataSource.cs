namespace FenraNix.UI.Components;

/// <summary>
/// A data source that loads its items when a list asks for them (off the UI thread); Load returns the loaded list.
/// </summary>
public interface IServerModeDataSource
{
    object Load();
}
