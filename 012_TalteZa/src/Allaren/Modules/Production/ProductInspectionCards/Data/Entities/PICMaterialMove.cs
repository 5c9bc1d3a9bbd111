
namespace Allaren.Modules.Production.ProductInspectionCards.Data.Entities
{
    /// <summary>
    /// A material move (planned, ordered, issued) of a product inspection card.
    /// </summary>
    public class PICMaterialMove
    {
        public int? Id { get; set; }

        public int? CardId { get; set; }

        public int? Seq { get; set; }

        public string ComponentCode { get; set; }

        public string ComponentName { get; set; }

        public string WarehouseCode { get; set; }

        public decimal? QtyPlanned { get; set; }

        public decimal? QtyOrdered { get; set; }

        public decimal? QtyIssued { get; set; }

        public decimal? QtyFromExecution { get; set; }

        public string Description { get; set; }
    }
}
