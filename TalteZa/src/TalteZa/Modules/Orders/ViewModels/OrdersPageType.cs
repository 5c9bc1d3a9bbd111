/*
 * Four order page kinds, numbered from Processes as 0 to ProductionOrders as 3.
 */
namespace TalteZa.Modules.Orders.ViewModels
{
    public enum OrdersPageType
    {
        Processes,
        Projects,
        ServiceOrders,
        ProductionOrders
    }
}
