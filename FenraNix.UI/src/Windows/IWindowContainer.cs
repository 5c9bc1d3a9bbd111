namespace FenraNix.UI.Windows
{
    /// <summary>
    /// The container into which a view builds its window.
    /// </summary>
    public interface IWindowContainer
    {
        IWindow Window { get; }
        object Content { get; set; }
    }
}
