/*
 * Maps one row of main.tb_pic_serial_number: a serial number of a product made on a product
 * inspection card (CardId), with article, product code and name, and an expected quantity. As a
 * LogicEntity it reports a fixed record data type, and Id is assigned by the caller.
 */
using Vendo.API.DTO;
using ELMEVEX.Data.DB.Entity.Schema;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Entities
{
    /// <summary>
    /// A serial number of a product of a product inspection card.
    /// </summary>
    [Table("tb_pic_serial_number", Schema = "main")]
    public class PICSerialNumber : LogicEntity, ILogicEntity
    {
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int? Id { get; set; }

        [Column("card_id")]
        public int? CardId { get; set; }

        [Column("article_id")]
        public int? ArticleId { get; set; }

        [Column("product_code")]
        public string ProductCode { get; set; }

        [Column("product_name")]
        public string ProductName { get; set; }

        [Column("serial_number")]
        public string SerialNumber { get; set; }

        [Column("expected_qty")]
        public decimal? ExpectedQty { get; set; }

        public override TypDanychRekordu GetDataType()
        {
            // Differs from the card's -120 and the operation's -121.
            return unchecked((TypDanychRekordu)(-122));
        }

    }
}
