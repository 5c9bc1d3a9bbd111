namespace FenraNix.UI.Controls.Menus
{
    /// <summary>
    /// How a menu item is placed: as a primary item, in a subgroup.
    /// </summary>
    public class MenuSourceItemMetadata
    {
        public bool IsPrimary { get; }
        public string Subgroup { get; }

        public MenuSourceItemMetadata(bool isPrimary, string subgroup)
        {
            IsPrimary = isPrimary;
            Subgroup = subgroup;
        }
    }
}
