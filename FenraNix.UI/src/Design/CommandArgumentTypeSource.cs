namespace FenraNix.UI.Design;

/// <summary>
/// Where the type of a command argument comes from.
/// </summary>
public enum CommandArgumentTypeSource
{
    None,
    CollectionItem,
}
