/*
 * Maps one row of main.tb_technology to a logic entity, with each property bound to one column.
 * Nullable properties let column values that are absent stay null.
 */
using Vendo.API.DTO;
using ELMEVEX.Data.DB.Entity.Schema;

namespace Allaren.Modules.Production.Technologies.Data.Entities
{
    /// <summary>
    /// A production technology (the card of how a product is made): its operations, workstations, materials and cooperants.
    /// </summary>
    [Table("tb_technology", Schema = "main")]
    public class Technology : LogicEntity, ILogicEntity
    {
        /// <summary>
        /// Marked as not generated by the database, so a new technology must have its Id set before
        /// it is saved.
        /// </summary>
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int? Id { get; set; }

        [Column("code")]
        public string Code { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Column("technology_group_id")]
        public int? TechnologyGroupId { get; set; }

        [Column("active")]
        public bool? Active { get; set; }

        [Column("accepted")]
        public bool? Accepted { get; set; }

        [Column("is_default")]
        public bool? Default { get; set; }

        [Column("product_id")]
        public int? ProductId { get; set; }

        [Column("warehouse_id")]
        public int? WarehouseId { get; set; }

        [Column("conversion_counter")]
        public decimal? ConversionCounter { get; set; }

        [Column("conversion_counter_denominator")]
        public decimal? ConversionCounterDenominator { get; set; }

        [Column("optimum_batch_size")]
        public decimal? OptimumBatchSize { get; set; }

        [Column("description")]
        public string Description { get; set; }

        /// <summary>
        /// Returns a fixed negative code, cast unchecked to TypDanychRekordu. The operation and
        /// material entities return their own neighbouring codes.
        /// </summary>
        public override TypDanychRekordu GetDataType()
        {
            return unchecked((TypDanychRekordu)(-110));
        }

        /// <summary>
        /// Falls back to Code when Name is null. When both are null, the result is null.
        /// </summary>
        public override string ToString()
        {
            return Name ?? Code;
        }
    }
}
