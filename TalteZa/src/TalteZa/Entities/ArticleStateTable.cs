/*
 * Describes tb_article_state for SQL building, with per-warehouse quantity columns, joins to
 * ArticleTable and WarehouseTable, and a static helper that builds a formatted stock expression.
 */
using TalteZa.Data;
using ELMEVEX.Sql;

namespace TalteZa.Entities {
    public class ArticleStateTable : VendoTable {

        /// <summary>
        /// Tworzy wyrażenie zwracające sformatowany stan magazynowy.
        /// </summary>
        public static SqlExpression GetFormattedState(SqlColumn articleKindId, SqlExpression stateColumn, SqlColumn accurancyColumn) {
            // The doubled braces in the interpolated string become single {0}, {1} and {2}
            // placeholders for the kind, state and precision arguments. Only kinds 0, 3, 4 and 8
            // give a value; any other kind gives NULL. For example, state 12.3456 with precision 2
            // gives 12.35, with NULL precision gives 12.3456, and a NULL state gives 0.
            return SqlExpression.LiteralExpression($"CASE WHEN {{0}} IN (0,3,4,8) THEN (CASE WHEN {{2}} IS NOT NULL THEN ROUND(IFNULL({{1}}, 0),{{2}}) ELSE IFNULL({{1}},0) END) ELSE NULL END", articleKindId, stateColumn, accurancyColumn);
        }


        public SqlColumn Id => Column("id");
        public SqlColumn ArticleId => Column("article_id");
        public SqlColumn WarehouseId => Column("warehouse_id");
        public SqlColumn QuantityReal => Column("quantity_real");
        public SqlColumn QuantityTrader => Column("quantity_trader");
        public SqlColumn Request => Column("request");
        public SqlColumn Expected => Column("expected");

        public ArticleStateTable() : base("tb_article_state") {
        }

        public override string GetIdColumnName() {
            return "id";
        }

        public (ArticleTable, SqlCondition) Article() {
            return CreateJoinData<ArticleTable>(this.ArticleId, null);
        }

        public (ArticleTable, SqlCondition) Article(System.Func<ArticleTable, SqlCondition> additionalCondition) {
            return CreateJoinData<ArticleTable>(this.ArticleId, additionalCondition);
        }

        public (WarehouseTable, SqlCondition) Warehouse() {
            return CreateJoinData<WarehouseTable>(this.WarehouseId, null);
        }

        public (WarehouseTable, SqlCondition) Warehouse(System.Func<WarehouseTable, SqlCondition> additionalCondition) {
            return CreateJoinData<WarehouseTable>(this.WarehouseId, additionalCondition);
        }
    }
}
