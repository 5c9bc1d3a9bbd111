/*
 * Enumerations held by settings: OrderSortColumn picks the column an order list is sorted by, and
 * the other two give two-way choices for the articles list.
 */
namespace TalteZa.Data.Settings
{
    public enum OrderSortColumn
    {
        CreationDate,
        BeginingDate,
        EndDate,
        ClosingDate,
        Deadline,
        Description,
        ClientCode,
        KlientName,
        Id
    }

    public enum TalteZaArticlesListMagazineState
    {
        DefaultTraderMagazine,
        AvailableMagazines
    }

    public enum TalteZaArticlesListMagazineStateValues
    {
        Trader,
        Real
    }
}
