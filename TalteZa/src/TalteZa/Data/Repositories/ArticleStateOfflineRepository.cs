/*
 * Reads per-warehouse stock state of articles from the local database. It can give a formatted
 * list of every warehouse's state for one article, the state row for the configured warehouse, or
 * the trader quantity minus mobile_used.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;
using ELMEVEX.Sql;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Models.Articles;

namespace TalteZa.Data.Repositories
{
    public class ArticleStateOfflineRepository : OfflineRepository<ArticleState, ArticleStateTable>, IArticleStateRepository
    {
        public IList<ArticleStateListItemModel> GetArticleStates(int articleId)
        {
            // The left joins keep each state row even when its article, warehouse or unit row is
            // missing.
            var query = new SqlQuerySelect();
            var articleState = query.From.Add<ArticleStateTable>();
            var article = query.Join.AddOn<ArticleTable>(SqlClauseJoinEntryType.LeftJoin, x => x.Id, articleState.ArticleId);
            var warehouse = query.Join.AddOn<WarehouseTable>(SqlClauseJoinEntryType.LeftJoin, x => x.Id, articleState.WarehouseId);
            var unit = query.Join.AddOn<UnitTable>(SqlClauseJoinEntryType.LeftJoin, x => x.Id, article.UnitId);

            query.Select.Add(articleState.Id, "Id");
            query.Select.Add(warehouse.Name, "WarehouseName");
            // Both real and trader quantities are listed, regardless of the setting that picks one
            // of them for the article list.
            query.Select.Add(ArticleStateTable.GetFormattedState(article.Kind, articleState.QuantityReal, unit.Accuracy), "QuantityReal");
            query.Select.Add(ArticleStateTable.GetFormattedState(article.Kind, articleState.QuantityTrader, unit.Accuracy), "QuantityTrader");
            query.Select.Add(unit.Code, "UnitCode");

            query.Where.AddEquals(articleState.ArticleId, SqlExpression.Argument(articleId));
            // Only articles whose Kind is one of these four values return any rows.
            query.Where.Add(SqlExpression.In(article.Kind, new[] { 0, 3, 4, 8 }));

            query.OrderBy.Add(articleState.Id);

            return new DbCursorList<ArticleStateListItemModel>(DbManager.CursorManager.CreateCursor(query));
        }

        public ArticleState GetByArticle(int articleId)
        {
            // The warehouse comes from the current settings, not a parameter. Returns null when
            // the article has no state row there.
            var warehouseId = SettingsManager.Current.WarehouseId;
            using (var link = this.CreateLink())
            {
                return link.EntityQuery<ArticleState>()
                    .Where(x => x.ArticleId == articleId && x.WarehouseId == warehouseId)
                    .FirstOrDefault();
            }
        }

        public decimal GetTraderQuantity(int articleId, int? warehouseId = null)
        {
            using (var link = this.CreateLink())
            {
                // With a warehouse, one row's quantity_trader minus mobile_used is read. Without
                // one, the values are summed over all warehouses, so 8-1 and 4-0 give 11. The
                // trader column is used whatever the list setting says.
                return warehouseId != null ?
                    link.ExecuteScalar<decimal>("SELECT quantity_trader - mobile_used FROM tb_article_state WHERE article_id = {0} AND warehouse_id = {1}", articleId, warehouseId.Value) :
                    link.ExecuteScalar<decimal>("SELECT SUM(quantity_trader - mobile_used) FROM tb_article_state WHERE article_id = {0}", articleId);
            }
        }
    }
}
