namespace ELMEVEX.App.Windows
{
    /// <summary>
    /// What shows the app's windows (the main window of the app): an app window creates its content for it.
    /// </summary>
    public interface IAppWindowContainer
    {
    }
}
