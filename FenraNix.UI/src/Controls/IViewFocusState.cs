namespace FenraNix.UI.Controls
{
    public interface IViewFocusState
    {
        /// <summary>
        /// Platform object e.g.: WpfControl
        /// </summary>
        object Control { get; }
    }
}
