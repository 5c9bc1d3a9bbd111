/*
 * Maps one row of main.tb_article_price linking an article to a price group, with net and gross
 * amounts, an optional currency and a flag word whose bit 0 is exposed as IsDefault.
 */
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX;
using Int32Extensions = ELMEVEX.Utils.IntExtensions;

namespace TalteZa.Entities {
    [Table("tb_article_price", Schema = "main")]
    public class ArticlePrice {

        /// <summary>
        /// Reads and writes bit 0 of Flag through the static helpers; ArticlePriceTable.IsDefault
        /// tests the same bit in SQL, so the index must match in both.
        /// </summary>
        public bool IsDefault {
            get { return GetIsDefault(this.Flag); }
            set { this.Flag = SetIsDefault(this.Flag, value); }
        }

        #region Property Helpers - Flag
        /// <summary>
        /// Static, so a raw flag value can be tested without an ArticlePrice instance.
        /// </summary>
        public static bool GetIsDefault(int flag) {
            return Int32Extensions.FlagGetBit(flag, 0);
        }

        public static int SetIsDefault(int flag, bool value) {
            return Int32Extensions.FlagSetBit(flag, 0, value);
        }
        #endregion


        // Schema ----------------
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        [Column("article_id")]
        public int ArticleId { get; set; }

        [Column("price_group_id")]
        public int PriceGroupId { get; set; }

        /// <summary>
        /// Id waluty. Domyślnie (gdy <c>NULL</c>) jest to id waluty systemu.
        /// </summary>
        [Column("currency_id")]
        public int? CurrencyId { get; set; }

        /// <summary>
        /// Cena netto.
        /// </summary>
        [Column("net")]
        public decimal Net { get; set; }

        /// <summary>
        /// Cena brutto.
        /// </summary>
        [Column("gross")]
        public decimal Gross { get; set; }

        [Column("flag")]
        public int Flag { get; set; }
        // ------------------------
    }
}
