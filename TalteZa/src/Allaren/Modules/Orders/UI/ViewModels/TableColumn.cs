namespace Allaren.Modules.Orders.UI.ViewModels
{
    /// <summary>
    /// Column keys of the orders' list (OrderListItemVM): the column order that [UIListColumn(TableColumn.X)] gives.
    /// </summary>
    public static class TableColumn
    {
        public const int Group = 0;
        public const int Start = 1;
        public const int Number = 2;
        public const int StartYear = 3;
        public const int SupervisorName = 4;
        public const int ClientName = 5;
        public const int StatusName = 6;
        public const int Kind = 7;
    }
}
