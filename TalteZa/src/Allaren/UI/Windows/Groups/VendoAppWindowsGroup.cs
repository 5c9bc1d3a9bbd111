namespace Allaren.UI.Windows.Groups
{
    /// <summary>
    /// A group of the app's main menu that windows (<see cref="VendoAppWindow.Group"/>) belong to.
    /// </summary>
    public abstract class VendoAppWindowsGroup
    {
        public abstract AllarenAppWindowsGroupsTypes Type { get; }

        public abstract string Caption { get; }

        public override string ToString() => Caption;
    }
}
