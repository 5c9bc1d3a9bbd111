/*
 * Maps one row of main.tb_pic_disposition, a disposition belonging to a product inspection card
 * through CardId, with product, warehouse, date and quantity columns. Id is not generated by the
 * database, so it must be set before the row is written.
 */
using System;
using ELMEVEX.Data.DB.Entity.Schema;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Entities
{
    /// <summary>
    /// A disposition of a product inspection card.
    /// </summary>
    [Table("tb_pic_disposition", Schema = "main")]
    public class PICDisposition
    {
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int? Id { get; set; }

        [Column("card_id")]
        public int? CardId { get; set; }

        [Column("number")]
        public string Number { get; set; }

        [Column("date")]
        public DateTime? Date { get; set; }

        [Column("description")]
        public string Description { get; set; }

        [Column("product_code")]
        public string ProductCode { get; set; }

        [Column("product_name")]
        public string ProductName { get; set; }

        [Column("warehouse_code")]
        public string WarehouseCode { get; set; }

        [Column("qty")]
        public decimal? Qty { get; set; }

        /// <summary>
        /// QtyMoved and QtyLeft are stored as read; nothing here derives either one from Qty.
        /// </summary>
        [Column("qty_moved")]
        public decimal? QtyMoved { get; set; }

        [Column("qty_left")]
        public decimal? QtyLeft { get; set; }
    }
}
