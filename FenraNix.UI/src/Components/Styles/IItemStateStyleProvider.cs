namespace FenraNix.UI.Components.Styles
{
    /// <summary>
    /// Gives the color of an item of a control by its data state (errors, warnings).
    /// </summary>
    public interface IItemStateStyleProvider
    {
        UIColor GetDataStateColor(object item);
    }
}
