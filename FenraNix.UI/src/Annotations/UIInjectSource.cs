namespace FenraNix.UI.Annotations;

/// <summary>
/// Where an injected property takes its value from.
/// </summary>
public enum UIInjectSource
{
    Model,
    Parent,
}
