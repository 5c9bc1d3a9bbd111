namespace FenraNix.UI.Annotations;

/// <summary>
/// Which properties the validation of a model checks.
/// </summary>
public enum UIValidationMode
{
    AllProperties,
    VisibleProperties,
}
