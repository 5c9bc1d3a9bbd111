/*
 * Maps one row of main.tb_pic_material_move, a material line of a product inspection card linked
 * by CardId. PICMaterialMovesOfflineRepository selects rows by card and by Type, a
 * MaterialowkaRodzaj value, and orders them by Seq. Id is supplied by the caller, not the
 * database.
 */
using ELMEVEX.Data.DB.Entity.Schema;
using Vendo.API.DTO.Produkcja;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Entities
{
    /// <summary>
    /// A material move (planned, ordered, issued) of a product inspection card.
    /// </summary>
    [Table("tb_pic_material_move", Schema = "main")]
    public class PICMaterialMove
    {
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int? Id { get; set; }

        [Column("card_id")]
        public int? CardId { get; set; }

        /// <summary>
        /// Stored in the type column; the offline repository filters on it together with CardId.
        /// </summary>
        [Column("type")]
        public MaterialowkaRodzaj Type { get; set; }

        [Column("seq")]
        public int? Seq { get; set; }

        [Column("component_code")]
        public string ComponentCode { get; set; }

        [Column("component_name")]
        public string ComponentName { get; set; }

        [Column("warehouse_code")]
        public string WarehouseCode { get; set; }

        /// <summary>
        /// Planned, ordered, issued and from-execution quantities are separate nullable columns,
        /// and null means no value rather than zero.
        /// </summary>
        [Column("qty_planned")]
        public decimal? QtyPlanned { get; set; }

        [Column("qty_ordered")]
        public decimal? QtyOrdered { get; set; }

        [Column("qty_issued")]
        public decimal? QtyIssued { get; set; }

        [Column("qty_from_execution")]
        public decimal? QtyFromExecution { get; set; }

        [Column("description")]
        public string Description { get; set; }
    }
}
