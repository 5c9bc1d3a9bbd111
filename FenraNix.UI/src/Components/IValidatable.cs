namespace FenraNix.UI.Components;

/// <summary>
/// A model that adds its own validation entries to the data state built for it.
/// </summary>
public interface IValidatable
{
    void Validate(DataStateBuilder builder);
}
