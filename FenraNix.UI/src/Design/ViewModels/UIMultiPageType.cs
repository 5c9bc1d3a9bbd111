namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// How the pages of a UIMultiPageModel are shown.
    /// </summary>
    public enum UIMultiPageType
    {
        Tabs,
        NavigationTabs,
        Carousel,
        Workspace,
        Widgets
    }
}
