/*
 * Maps a row of main.tb_article to an entity. VAT types, kind, index type and flag bits are stored
 * as raw integer columns, and typed or bit-level views over them read and write those same fields.
 * Extra state that is not a column holds user field values, the fallback VAT-percent switches and
 * a per-instance request id. The six feature name/value column pairs are also offered as freshly
 * built TowarCechaDTO objects.
 */
using System.Collections.Generic;
using ELMEVEX;
using ELMEVEX.Data.DB.Entity.Schema;
using Vendo.API.DTO;
using Vendo.API.DTO.Magazyn;
using TalteZa.Entities.Core;
using Int32Extensions = ELMEVEX.Utils.IntExtensions;

namespace TalteZa.Entities {
    [Table("tb_article", Schema = "main")]
    public class Article : LogicEntity, ILogicEntity, Core.ILogicEntityWithUserFields {
        private string _requestId;
        /// <summary>
        /// A new GUID string is generated on the first read and cached in _requestId, so later
        /// reads on the same instance return the same value; it is not tied to any column.
        /// </summary>
        public string RequestId => _requestId ?? (_requestId = System.Guid.NewGuid().ToString());

        /// <summary>
        /// Casts between the stored int and TypVATu both ways without checking, so a stored number
        /// with no matching enum member still round-trips unchanged; EBuyVatRateType and EIndexType
        /// work the same way.
        /// </summary>
        public TypVATu ESellVatRateType {
            get => (TypVATu)this.SellVatRateType;
            set => this.SellVatRateType = (int)value;
        }

        public TypVATu EBuyVatRateType {
            get => (TypVATu)this.BuyVatRateType;
            set => this.BuyVatRateType = (int)value;
        }

        /// <summary>
        /// A null Kind reads as the enum value for 0 here, while GetKind returns the null itself;
        /// setting always stores a non-null Kind.
        /// </summary>
        public TowarRodzaj EKind {
            get => (TowarRodzaj)this.Kind.GetValueOrDefault();
            set => this.Kind = (int)value;
        }

        public TowarNadindeksRodzaj EIndexType {
            get => (TowarNadindeksRodzaj)this.IndexType;
            set => this.IndexType = (int)value;
        }

        /// <summary>
        /// Backed by bit 0 of Flag through GetIsCertificated and SetIsCertificated;
        /// ArticleTable.IsCertificated tests the same bit in SQL, so both must keep the same bit
        /// index.
        /// </summary>
        public bool IsCertificated {
            get => GetIsCertificated(this.Flag);
            set => this.Flag = SetIsCertificated(this.Flag, value);
        }

        /// <summary>
        /// Wypełniane okazjonalnie.
        /// </summary>
        public IList<UserFieldValue> UserFields { get; set; }

        #region Non-entity properties
        /// <summary>
        /// Czy został wprowadzony domyślny (awaryjny) procent VAT sprzedaży, używany w sytuacji,
        /// gdy nie jest dostępny preferowany procent VAT.
        /// </summary>
        public bool UseDefaultSellVatRatePercent { get; set; }

        /// <summary>
        /// Czy został wprowadzony domyślny (awaryjny) procent VAT kupna. Opis jak na
        /// <seealso cref="UseDefaultSellVatRatePercent"/>.
        /// </summary>
        public bool UseDefaultBuyRatePercent { get; set; }

        public bool ContainsProductionExcel { get; set; }
        #endregion

        /// <summary>
        /// Both VAT fallback switches start as the negation of IsCreated for this instance; an
        /// object initializer runs only after the constructor, so the check sees the entity before
        /// the caller assigns values such as Id.
        /// </summary>
        public Article() {
            UseDefaultBuyRatePercent = !LogicEntityExtensions.IsCreated(this);
            UseDefaultSellVatRatePercent = !LogicEntityExtensions.IsCreated(this);
        }

        #region Property Helpers - Flag
        /// <summary>
        /// Static, so callers can test bit 0 of a raw flag value, such as one read from a query,
        /// without building an Article.
        /// </summary>
        public static bool GetIsCertificated(int flag) {
            return Int32Extensions.FlagGetBit(flag, 0);
        }

        public static int SetIsCertificated(int flag, bool value) {
            return Int32Extensions.FlagSetBit(flag, 0, value);
        }
        #endregion

        public override TypDanychRekordu GetDataType() {
            return TypDanychRekordu.Towar;
        }

        /// <summary>
        /// Returns the nullable Kind column as it is, unlike EKind, which turns null into 0.
        /// </summary>
        public override int? GetKind() {
            return Kind;
        }

        /// <summary>
        /// Passes Code before Name to DataHelper.FirstNotNullOrEmpty and swaps a null result for an
        /// empty string, so ToString never returns null.
        /// </summary>
        public override string ToString() {
            return DataHelper.FirstNotNullOrEmpty(this.Code, this.Name) ?? string.Empty;
        }


        #region Schema
        /// <summary>
        /// Nullable, so an instance built in code can exist before it has an Id; this is the Key
        /// column of tb_article.
        /// </summary>
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int? Id { get; set; }

        [Column("flag")]
        public int Flag { get; set; }

        [Column("code")]
        public string Code { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Column("supplier_code")]
        public string SupplierCode { get; set; }

        [Column("supplier_name")]
        public string SupplierName { get; set; }

        [Column("kind")]
        public int? Kind { get; set; }

        [Column("ean")]
        public string Ean { get; set; }

        [Column("unit_id")]
        public int UnitId { get; set; }

        [Column("group1_id")]
        public int Group1Id { get; set; }

        [Column("group2_id")]
        public int Group2Id { get; set; }

        [Column("index_type")]
        public int IndexType { get; set; }

        [Column("index_id")]
        public int? IndexId { get; set; }

        [Column("index_sufix")]
        public string IndexSufix { get; set; }

        [Column("sell_vat_rate_type")]
        public int SellVatRateType { get; set; }

        [Column("sell_vat_rate_percent")]
        public decimal SellVatRatePercent { get; set; }

        [Column("buy_vat_rate_type")]
        public int BuyVatRateType { get; set; }

        [Column("buy_vat_rate_percent")]
        public decimal BuyVatRatePercent { get; set; }

        [Column("description")]
        public string Description { get; set; }

        public string PKWiU { get; set; }

        [Column("kgo_net_price")]
        public decimal KgoNetPrice { get; set; }

        [Column("average_price")]
        public decimal? AveragePrice { get; set; }

        [Column("last_purchase_price")]
        public decimal? LastPurchasePrice { get; set; }

        /// <summary>
        /// Last purchase, base and default prices each have a currency id column beside them, while
        /// AveragePrice and LastAcquirePrice have none.
        /// </summary>
        [Column("last_purchase_price_currency_id")]
        public int? LastPurchasePriceCurrencyId { get; set; }

        [Column("last_acquire_price")]
        public decimal? LastAcquirePrice { get; set; }

        [Column("base_price")]
        public decimal BasePrice { get; set; }

        [Column("base_price_currency_id")]
        public int BasePriceCurrencyId { get; set; }

        [Column("default_price")]
        public decimal DefaultPrice { get; set; }

        [Column("default_price_currency_id")]
        public int DefaultPriceCurrencyId { get; set; }
        #endregion

        #region Features
        /// <summary>
        /// Each read builds a new TowarCechaDTO from the matching name and value columns, so
        /// changing the returned object does not change Feature1Name or Feature1Value; assign those
        /// properties instead. The same holds for Feature2 to Feature6.
        /// </summary>
        public TowarCechaDTO Feature1 => new TowarCechaDTO { Nazwa = Feature1Name, Wartosc = Feature1Value };
        public TowarCechaDTO Feature2 => new TowarCechaDTO { Nazwa = Feature2Name, Wartosc = Feature2Value };
        public TowarCechaDTO Feature3 => new TowarCechaDTO { Nazwa = Feature3Name, Wartosc = Feature3Value };
        public TowarCechaDTO Feature4 => new TowarCechaDTO { Nazwa = Feature4Name, Wartosc = Feature4Value };
        public TowarCechaDTO Feature5 => new TowarCechaDTO { Nazwa = Feature5Name, Wartosc = Feature5Value };
        public TowarCechaDTO Feature6 => new TowarCechaDTO { Nazwa = Feature6Name, Wartosc = Feature6Value };

        [Column("feature1_name")]
        public string Feature1Name { get; set; }

        [Column("feature1_value")]
        public string Feature1Value { get; set; }

        [Column("feature2_name")]
        public string Feature2Name { get; set; }

        [Column("feature2_value")]
        public string Feature2Value { get; set; }

        [Column("feature3_name")]
        public string Feature3Name { get; set; }

        [Column("feature3_value")]
        public string Feature3Value { get; set; }

        [Column("feature4_name")]
        public string Feature4Name { get; set; }

        [Column("feature4_value")]
        public string Feature4Value { get; set; }

        [Column("feature5_name")]
        public string Feature5Name { get; set; }

        [Column("feature5_value")]
        public string Feature5Value { get; set; }

        [Column("feature6_name")]
        public string Feature6Name { get; set; }

        [Column("feature6_value")]
        public string Feature6Value { get; set; }
        #endregion
    }
}
