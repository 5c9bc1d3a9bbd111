/*
 * Lists the prices of one article from the local database as a cursor-backed list of list-item
 * models. It does this by building a single SQL select and handing it to the cursor manager, so
 * rows are read from the database rather than built in memory.
 */
using System.Collections.Generic;
using ELMEVEX.Data.DB;
using ELMEVEX.Sql;
using Vendo.API.DTO;
using TalteZa.Entities;
using TalteZa.Models.Articles;

namespace TalteZa.Data.Repositories.Articles
{
    /// <summary>
    /// Implementacja repozytorium dla Cen Towarów działającego w trybie OFFLINE.
    /// </summary>
    public class ArticlePriceOfflineRepository : OfflineRepository<ArticlePrice, ArticlePriceTable>, IArticlePriceRepository
    {
        public IList<ArticlePriceListItemModel> GetArticlePriceList(int articleId)
        {
            SqlQuerySelect query = new SqlQuerySelect();
            var priceTable = query.From.Add<ArticlePriceTable>();
            // Left joins keep prices that have no currency or no matching group row; for those
            // prices CurrencyCode and GroupName come back null.
            var currencyTable = query.Join.AddOn<CurrencyTable>(SqlClauseJoinEntryType.LeftJoin, x => x.Id, priceTable.CurrencyId);
            // Group names come from tb_basic_data, and only rows whose data_type is the
            // price-group type are joined, matched on bd.id against the price's PriceGroupId.
            var baseDataTable = query.Join.AddOnExpression(SqlClauseJoinEntryType.LeftJoin, "tb_basic_data", "bd",
                SqlExpression.LiteralConditionExpression(
                    "bd.data_type={0} AND bd.id={1}",
                    SqlExpression.Argument(TypDanychRekordu.GrupaCennikowaTowaru), priceTable.PriceGroupId));

            query.Select.Add(priceTable.Id, "Id");

            query.Select.Add(baseDataTable.Column("name"), "GroupName");
            query.Select.Add(priceTable.Net, "NetPrice");
            query.Select.Add(priceTable.Gross, "GrossPrice");
            query.Select.Add(currencyTable.Code, "CurrencyCode");

            // Only prices of the given article are returned, ordered by price Id so the list order
            // stays the same between reads.
            query.Where.AddEquals(priceTable.ArticleId, SqlExpression.Argument(articleId));

            query.OrderBy.Add(priceTable.Id);

            return new DbCursorList<ArticlePriceListItemModel>(DbManager.CursorManager.CreateCursor(query), true);
        }
    }
}
