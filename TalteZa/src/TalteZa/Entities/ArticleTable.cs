/*
 * Describes tb_article for SQL building. Each property returns a column reference by name,
 * IsCertificated is a condition on bit 0 of flag, and Unit() gives the UnitTable to join through
 * unit_id. The column list follows the Article entity but adds activity, for which Article has no
 * property, and leaves out the feature and PKWiU fields.
 */
using TalteZa.Data;
using ELMEVEX.Sql;

namespace TalteZa.Entities {
    public class ArticleTable : VendoTable {
        /// <summary>
        /// Must test the same bit as Article.GetIsCertificated, bit 0 of flag, so that SQL filters
        /// agree with the entity property.
        /// </summary>
        public SqlCondition IsCertificated => SqlExpression.IsBitOn(Flag, 0);

        // Schema ----------------------------
        public SqlColumn Id => Column("id");
        public SqlColumn Flag => Column("flag");
        public SqlColumn Code => Column("code");
        public SqlColumn Name => Column("name");
        public SqlColumn SupplierCode => Column("supplier_code");
        public SqlColumn SupplierName => Column("supplier_name");
        public SqlColumn Kind => Column("kind");
        /// <summary>
        /// The Article entity has no matching property, so this column is reachable only in queries
        /// built from this table.
        /// </summary>
        public SqlColumn Activity => Column("activity");
        public SqlColumn Ean => Column("ean");
        public SqlColumn UnitId => Column("unit_id");
        public SqlColumn Group1Id => Column("group1_id");
        public SqlColumn Group2Id => Column("group2_id");
        public SqlColumn IndexType => Column("index_type");
        public SqlColumn IndexId => Column("index_id");
        public SqlColumn IndexSufix => Column("index_sufix");
        public SqlColumn SellVatRateType => Column("sell_vat_rate_type");
        public SqlColumn SellVatRatePercent => Column("sell_vat_rate_percent");
        public SqlColumn BuyVatRateType => Column("buy_vat_rate_type");
        public SqlColumn BuyVatRatePercent => Column("buy_vat_rate_percent");
        public SqlColumn Description => Column("description");
        public SqlColumn KgoNetPrice => Column("kgo_net_price");
        public SqlColumn AveragePrice => Column("average_price");
        public SqlColumn LastPurchasePrice => Column("last_purchase_price");
        public SqlColumn LastPurchasePriceCurrencyId => Column("last_purchase_price_currency_id");
        public SqlColumn LastAcquirePrice => Column("last_acquire_price");
        public SqlColumn BasePrice => Column("base_price");
        public SqlColumn BasePriceCurrencyId => Column("base_price_currency_id");
        public SqlColumn DefaultPrice => Column("default_price");
        public SqlColumn DefaultPriceCurrencyId => Column("default_price_currency_id");
        // -----------------------------------


        public ArticleTable() : base("tb_article") {
        }

        public override string GetIdColumnName() {
            return "id";
        }

        public (UnitTable, SqlCondition) Unit() {
            // The parameterless form passes null, so the join condition rests on unit_id alone;
            // the overload lets the caller add a condition built from the joined UnitTable.
            return CreateJoinData<UnitTable>(this.UnitId, null);
        }

        public (UnitTable, SqlCondition) Unit(System.Func<UnitTable, SqlCondition> additionalCondition) {
            return CreateJoinData<UnitTable>(this.UnitId, additionalCondition);
        }
    }
}
