namespace FenraNix.UI.Components;

/// <summary>
/// Named values a view keeps between its runs (layouts of lists, splitters, windows).
/// </summary>
public interface IStateContainer
{
    object this[string name] { get; set; }
}
