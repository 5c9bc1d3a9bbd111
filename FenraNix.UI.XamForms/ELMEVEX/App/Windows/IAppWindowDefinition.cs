namespace ELMEVEX.App.Windows
{
    /// <summary>
    /// A window of the app, exported for the app's menu: its caption, image and place, and the content it shows.
    /// </summary>
    public interface IAppWindowDefinition
    {
        string Caption { get; }
        object Image { get; }
        float Order { get; }

        /// <summary>Creates the content of the window: a view model (or a page) that the container shows.</summary>
        object CreateContent(IAppWindowContainer container);
    }
}
