namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// Column keys of the list item view models: the column order that [UIListColumn(ListColumnType.X)] gives.
    /// </summary>
    public static class ListColumnType
    {
        public const int Code = 0;
        public const int Name = 1;
        public const int EmailAddress = 2;
        public const int PhoneNumber = 3;
    }
}
