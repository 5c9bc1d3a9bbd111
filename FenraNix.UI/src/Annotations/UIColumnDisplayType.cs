namespace FenraNix.UI.Annotations;

/// <summary>
/// How a list column shows its value.
/// </summary>
public enum UIColumnDisplayType
{
    Default,
    Value,
    Icon,
    Image,
}
