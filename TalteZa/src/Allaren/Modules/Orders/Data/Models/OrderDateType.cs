namespace Allaren.Modules.Orders.Data.Models
{
    /// <summary>
    /// Which date of an order the list filter's period ("Okres wg.") applies to (the order's StartDate, EndDate, CreationDate, ClosingDate).
    /// </summary>
    public enum OrderDateType
    {
        Start = 0,
        End = 1,
        Creation = 2,
        Closing = 3
    }
}
