namespace FenraNix.UI.Windows
{
    /// <summary>
    /// A window opened by the UIManager, as the window manager keeps it.
    /// </summary>
    public interface IWindowHandle
    {
        UIAppContext AppContext { get; }
        object Model { get; }
        UIModelContext ViewContext { get; }

        bool WasShown { get; }
        bool IsOpen { get; }
        bool IsActive { get; }
        bool IsClosed { get; }

        void Close();
    }
}
