namespace Allaren.Modules.Production.ProductInspectionCards.Data.Models
{
    /// <summary>
    /// An operation of a product inspection card as the list of operations shows it.
    /// </summary>
    public class PICOperationItemModel
    {
        public int Id { get; set; }

        public int? Lp { get; set; }

        public string Name { get; set; }

        public string CardNumber { get; set; }

        public decimal? Quantity { get; set; }
    }
}
