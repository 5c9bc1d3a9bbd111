namespace Allaren.Modules.Production.ProductInspectionCards.Data.Models
{
    /// <summary>
    /// Which dispositions to list: those of one product inspection card.
    /// </summary>
    public class PICDispositionFilter
    {
        public int ProductInspectionCard { get; set; }
    }
}
