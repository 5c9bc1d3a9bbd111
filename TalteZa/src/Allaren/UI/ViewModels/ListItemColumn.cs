namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// Column keys of the simple list items (mobile widget item layout): the column order that [UIListColumn(ListItemColumn.X)] gives.
    /// </summary>
    public static class ListItemColumn
    {
        public const int NameMwi = 0;
    }
}
