using Vendo.API.DTO;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Entities
{
    /// <summary>
    /// An operation of a product inspection card.
    /// </summary>
    public class PICOperation : LogicEntity, ILogicEntity
    {
        public int? Id { get; set; }

        public int? CardId { get; set; }

        public int? OperationId { get; set; }

        public int? TechSeqId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int? OrderId { get; set; }

        public string OrderNumber { get; set; }

        public int? UnitId { get; set; }

        public int? DefaultWorkstationId { get; set; }

        public int? PersonelCount { get; set; }

        public decimal? Tpz { get; set; }

        public decimal? Tj { get; set; }

        public decimal? Efficiency { get; set; }

        public decimal? PercentageOfDeficiencies { get; set; }

        public decimal? WorkerEngagement { get; set; }

        public decimal? ChunkCost { get; set; }

        public decimal? CooperationCost { get; set; }

        public decimal? WorkCost { get; set; }

        public decimal? QuantityCo { get; set; }

        public decimal? QuantityCounter { get; set; }

        public decimal? QuantityDenominator { get; set; }

        public bool? OperationFromTransferToWarehouse { get; set; }

        public bool? RegisterQtyOk { get; set; }

        public bool? RegisterQtyToVerify { get; set; }

        public bool? RegisterQtyDeficienciesRepairable { get; set; }

        public bool? RegisterQtyDeficienciesNonRepairable { get; set; }

        public bool? RegisterStartStop { get; set; }

        public bool? RegisterTPZ { get; set; }

        public bool? RegisterWorkHours { get; set; }

        public bool? RegisterWorkers { get; set; }

        public bool? RegisterWorkstations { get; set; }

        public override TypDanychRekordu GetDataType()
        {
            return unchecked((TypDanychRekordu)(-121));
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
