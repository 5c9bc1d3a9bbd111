/*
 * Describes tb_article_price for SQL building: each property names a column, IsDefault is a bit
 * test on flag, and Article() yields the ArticleTable to join on article_id with an optional extra
 * condition.
 */
using TalteZa.Data;
using ELMEVEX.Sql;

namespace TalteZa.Entities {
    public class ArticlePriceTable : VendoTable {
        public SqlExpression IsDefault => SqlExpression.IsBitOn(Flag, 0);

        // Schema ----------------
        public SqlColumn Id => Column("id");
        public SqlColumn ArticleId => Column("article_id");
        public SqlColumn PriceGroupId => Column("price_group_id");
        public SqlColumn CurrencyId => Column("currency_id");
        public SqlColumn Net => Column("net");
        public SqlColumn Gross => Column("gross");
        public SqlColumn Flag => Column("flag");
        // ------------------------

        public ArticlePriceTable() : base("tb_article_price") {
        }

        public override string GetIdColumnName() {
            return "id";
        }

        public (ArticleTable, SqlCondition) Article() {
            // Passes null as the extra condition, so the join uses only the article_id link; the
            // overload below adds a caller-built condition over the joined ArticleTable.
            return CreateJoinData<ArticleTable>(this.ArticleId, null);
        }

        public (ArticleTable, SqlCondition) Article(System.Func<ArticleTable, SqlCondition> additionalCondition) {
            return CreateJoinData<ArticleTable>(this.ArticleId, additionalCondition);
        }
    }
}
