namespace Allaren.Modules.Orders.Data.Models
{
    /// <summary>
    /// The column the orders' list groups by ("Grupuj po"; OrderListItemVM.Group).
    /// </summary>
    public enum OrdersGroupByColumns
    {
        Supervisor = 0,
        Status = 1
    }
}
