/*
 * Maps one row of main.tb_product_inspection_card. PICOperation, PICSerialNumber, PICMaterialMove
 * and PICDisposition rows point to it through their CardId. It holds order, product, technology,
 * worker and warehouse references as ids, planned and received quantities, and standard machine
 * and work hours with their done parts. It also holds the card's dates. GetDataType reports a
 * fixed record data type, and ToString shows the card number.
 */
using System;
using Vendo.API.DTO;
using ELMEVEX.Data.DB.Entity.Schema;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Entities
{
    /// <summary>
    /// A product inspection card (KKW): the production of a quantity of a product for an order, with its operations, serial numbers, material moves and dispositions.
    /// </summary>
    [Table("tb_product_inspection_card", Schema = "main")]
    public class ProductInspectionCard : LogicEntity, ILogicEntity
    {
        /// <summary>
        /// Supplied by the caller; PICOperationOfflineRepository keys its card lookup on this Id,
        /// taking null as 0.
        /// </summary>
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int? Id { get; set; }

        [Column("number")]
        public string Number { get; set; }

        [Column("code")]
        public string Code { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Column("order_id")]
        public int? OrderID { get; set; }

        [Column("order_number")]
        public string OrderNumber { get; set; }

        [Column("quantity")]
        public decimal? Quantity { get; set; }

        [Column("quantity_received")]
        public decimal? QuantityReceived { get; set; }

        [Column("start")]
        public DateTime? Start { get; set; }

        /// <summary>
        /// Property End maps to the column end_date, not to a column named end.
        /// </summary>
        [Column("end_date")]
        public DateTime? End { get; set; }

        [Column("standard_mh")]
        public decimal? StandardMH { get; set; }

        [Column("standard_mh_done")]
        public decimal? StandardMHDone { get; set; }

        [Column("standard_wh")]
        public decimal? StandardWH { get; set; }

        [Column("standard_wh_done")]
        public decimal? StandardWHDone { get; set; }

        [Column("worker_id")]
        public int? WorkerID { get; set; }

        [Column("technology_id")]
        public int? TechnologyID { get; set; }

        [Column("product_id")]
        public int? ProductID { get; set; }

        [Column("product_name")]
        public string ProductName { get; set; }

        [Column("warehouse_id")]
        public int? WarehouseID { get; set; }

        [Column("description")]
        public string Description { get; set; }

        [Column("creation_date")]
        public DateTime? CreationDate { get; set; }

        [Column("close_date")]
        public DateTime? CloseDate { get; set; }

        /// <summary>
        /// The only non-nullable flag here, so a card is always either closed or open.
        /// </summary>
        [Column("is_closed")]
        public bool IsClosed { get; set; }

        [Column("production_start")]
        public DateTime? ProductionStart { get; set; }

        [Column("production_end")]
        public DateTime? ProductionEnd { get; set; }

        public override TypDanychRekordu GetDataType()
        {
            return unchecked((TypDanychRekordu)(-120));
        }

        public override string ToString()
        {
            // Falls back to Name only when Number is null; a card without a number shows its name,
            // while an empty Number is still returned as is.
            return Number ?? Name;
        }
    }
}
