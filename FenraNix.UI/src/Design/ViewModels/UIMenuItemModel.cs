namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// An item of a menu: a button or a group.
    /// </summary>
    public abstract class UIMenuItemModel
    {
        public int Order { get; set; }
        public bool IsPrimary { get; set; }
        public string Subgroup { get; set; }
    }
}
