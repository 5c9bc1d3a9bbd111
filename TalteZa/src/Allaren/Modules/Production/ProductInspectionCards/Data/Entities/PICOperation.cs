/*
 * Maps one row of main.tb_pic_operation, an operation of a product inspection card linked by
 * CardId and to a technology operation by OperationId. As a LogicEntity it reports a fixed
 * negative record data type, and ToString gives the operation name. PICOperationOfflineRepository
 * reads these rows and filters them by OrderId and OperationId. It orders them by CardId, then Lp,
 * and maps them to PICOperationItemModel, with QuantityCo becoming the row's Quantity.
 */
using Vendo.API.DTO;
using ELMEVEX.Data.DB.Entity.Schema;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Entities
{
    /// <summary>
    /// An operation of a product inspection card.
    /// </summary>
    [Table("tb_pic_operation", Schema = "main")]
    public class PICOperation : LogicEntity, ILogicEntity
    {
        /// <summary>
        /// Not generated by the database, so the caller must assign the key before Upsert.
        /// </summary>
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int? Id { get; set; }

        [Column("card_id")]
        public int? CardId { get; set; }

        [Column("operation_id")]
        public int? OperationId { get; set; }

        [Column("tech_seq_id")]
        public int? TechSeqId { get; set; }

        /// <summary>
        /// Position of the operation within its card; the list sorts on it after CardId, and a null
        /// Lp sorts before any number.
        /// </summary>
        [Column("lp")]
        public int? Lp { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Column("description")]
        public string Description { get; set; }

        [Column("order_id")]
        public int? OrderId { get; set; }

        [Column("order_number")]
        public string OrderNumber { get; set; }

        [Column("unit_id")]
        public int? UnitId { get; set; }

        [Column("default_workstation_id")]
        public int? DefaultWorkstationId { get; set; }

        [Column("personel_count")]
        public int? PersonelCount { get; set; }

        [Column("tpz")]
        public decimal? Tpz { get; set; }

        [Column("tj")]
        public decimal? Tj { get; set; }

        [Column("efficiency")]
        public decimal? Efficiency { get; set; }

        [Column("percentage_of_deficiencies")]
        public decimal? PercentageOfDeficiencies { get; set; }

        [Column("worker_engagement")]
        public decimal? WorkerEngagement { get; set; }

        [Column("chunk_cost")]
        public decimal? ChunkCost { get; set; }

        [Column("cooperation_cost")]
        public decimal? CooperationCost { get; set; }

        [Column("work_cost")]
        public decimal? WorkCost { get; set; }

        /// <summary>
        /// Copied to PICOperationItemModel.Quantity by the offline repository's list.
        /// </summary>
        [Column("quantity_co")]
        public decimal? QuantityCo { get; set; }

        [Column("quantity_counter")]
        public decimal? QuantityCounter { get; set; }

        [Column("quantity_denominator")]
        public decimal? QuantityDenominator { get; set; }

        /// <summary>
        /// This flag and the Register* flags below are nullable, so null is a third state next to
        /// true and false.
        /// </summary>
        [Column("operation_from_transfer_to_warehouse")]
        public bool? OperationFromTransferToWarehouse { get; set; }

        [Column("register_qty_ok")]
        public bool? RegisterQtyOk { get; set; }

        [Column("register_qty_to_verify")]
        public bool? RegisterQtyToVerify { get; set; }

        [Column("register_qty_deficiencies_repairable")]
        public bool? RegisterQtyDeficienciesRepairable { get; set; }

        [Column("register_qty_deficiencies_non_repairable")]
        public bool? RegisterQtyDeficienciesNonRepairable { get; set; }

        [Column("register_start_stop")]
        public bool? RegisterStartStop { get; set; }

        [Column("register_tpz")]
        public bool? RegisterTPZ { get; set; }

        [Column("register_work_hours")]
        public bool? RegisterWorkHours { get; set; }

        [Column("register_workers")]
        public bool? RegisterWorkers { get; set; }

        [Column("register_workstations")]
        public bool? RegisterWorkstations { get; set; }

        public override TypDanychRekordu GetDataType()
        {
            // The cast is unchecked and yields a value used only as this entity's type; it differs
            // from ProductInspectionCard's -120 and PICSerialNumber's -122.
            return unchecked((TypDanychRekordu)(-121));
        }

        public override string ToString()
        {
            // Returns null when Name is unset; unlike ProductInspectionCard.ToString there is no
            // fallback.
            return Name;
        }
    }
}
