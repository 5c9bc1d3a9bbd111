using Vendo.API.DTO;

namespace Allaren.Modules.Production.Technologies.Data.Entities
{
    /// <summary>
    /// A production technology (the card of how a product is made): its operations, workstations, materials and cooperants.
    /// </summary>
    public class Technology : LogicEntity, ILogicEntity
    {
        public int? Id { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public int? TechnologyGroupId { get; set; }

        public bool? Active { get; set; }

        public bool? Accepted { get; set; }

        public bool? Default { get; set; }

        public int? ProductId { get; set; }

        public int? WarehouseId { get; set; }

        public decimal? ConversionCounter { get; set; }

        public decimal? ConversionCounterDenominator { get; set; }

        public decimal? OptimumBatchSize { get; set; }

        public string Description { get; set; }

        public override TypDanychRekordu GetDataType()
        {
            return unchecked((TypDanychRekordu)(-110));
        }

        public override string ToString()
        {
            return Name ?? Code;
        }
    }
}
