namespace Allaren.UI.Windows.Groups
{
    /// <summary>
    /// The groups of the app's main menu (a page shortcut may be put in one).
    /// </summary>
    public enum AllarenAppWindowsGroupsTypes
    {
        CRM = 1,
        Production = 2
    }
}
