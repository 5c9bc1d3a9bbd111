namespace FenraNix.UI.Controls.Layouts
{
    /// <summary>
    /// A control that lays out child controls (grid, stack, wrap, absolute).
    /// </summary>
    public interface ILayoutControl : IContainerControl
    {
    }
}
