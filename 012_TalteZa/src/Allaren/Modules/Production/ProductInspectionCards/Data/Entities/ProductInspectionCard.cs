using System;
using Vendo.API.DTO;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Entities
{
    /// <summary>
    /// A product inspection card (KKW): the production of a quantity of a product for an order, with its operations, serial numbers, material moves and dispositions.
    /// </summary>
    public class ProductInspectionCard : LogicEntity, ILogicEntity
    {
        public int? Id { get; set; }

        public string Number { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public int? OrderID { get; set; }

        public string OrderNumber { get; set; }

        public decimal? Quantity { get; set; }

        public decimal? QuantityReceived { get; set; }

        public DateTime? Start { get; set; }

        public DateTime? End { get; set; }

        public decimal? StandardMH { get; set; }

        public decimal? StandardMHDone { get; set; }

        public decimal? StandardWH { get; set; }

        public decimal? StandardWHDone { get; set; }

        public int? WorkerID { get; set; }

        public int? TechnologyID { get; set; }

        public int? ProductID { get; set; }

        public string ProductName { get; set; }

        public int? WarehouseID { get; set; }

        public string Description { get; set; }

        public DateTime? CreationDate { get; set; }

        public DateTime? CloseDate { get; set; }

        public bool IsClosed { get; set; }

        public DateTime? ProductionStart { get; set; }

        public DateTime? ProductionEnd { get; set; }

        public override TypDanychRekordu GetDataType()
        {
            return unchecked((TypDanychRekordu)(-120));
        }

        public override string ToString()
        {
            return Number ?? Name;
        }
    }
}
