namespace FenraNix.UI.Components;

/// <summary>
/// Gives the texts an object is shown with.
/// </summary>
public interface IDisplayProvider
{
    string GetName(object obj);
    string GetShortName(object obj);
    string GetDescription(object obj);
}
