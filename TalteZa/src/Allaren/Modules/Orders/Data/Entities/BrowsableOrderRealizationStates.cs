namespace Allaren.Modules.Orders.Data.Entities
{
    /// <summary>
    /// The realization states an order's card offers ("Stan realizacji"): the values of <see cref="TalteZa.Entities.OrderRealizationState"/>
    /// that can be chosen, under the same numbers.
    /// </summary>
    public enum BrowsableOrderRealizationStates
    {
        Preplanned = 0,
        Planned = 1,
        Executed = 2,
        Cancelled = 3,
        Suspended = 4
    }
}
