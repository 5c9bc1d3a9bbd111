/*
 * Builds the article list, looks up single articles and deletes per-article rows, all against the
 * local database. GetArticleList assembles one SQL select. Quantity comes from the state table,
 * either for one warehouse or summed over all of them. Prices come either from the price group of
 * a document or client, through a one-row WITH block, or from price rows flagged 1. Search text
 * that parses as a MagazynTowar identifier becomes an exact id match instead of a text search, the
 * same rule GetByEanOrTid uses. When a document or client is given, a price generator then
 * overwrites price, quantity, code and name on the returned rows.
 */
using Zalledor.Algorithms.Prices;
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;
using ELMEVEX.Sql;
using ELMEVEX.Utils;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Models.Articles;
using TalteZa.Modules.Documents.Logic;
using Allaren.Helpers;

namespace TalteZa.Data.Repositories
{
    public class ArticleOfflineRepository : OfflineRepository<Article, ArticleTable>, IArticleRepository, IDisplayRepository<Article>
    {
        /// <summary>
        /// When both document and clientId are set, the document decides the price group and
        /// currency.
        /// </summary>
        public IList<ArticleListItemModel> GetArticleList((int doc, EDocumentKind kind)? document = default, int? clientId = default, int? warehouseId = default, int? destinationWarehouse = default, string searchFilter = default, ArticleListFilter filter = default)
        {
            var searchFilters = new List<SqlSearchFilerRule>();
            var query = new SqlQuerySelect();
            var article = query.From.Add<ArticleTable>();
            var unit = query.Join.AddOn<UnitTable>(SqlClauseJoinEntryType.LeftJoin, x => x.Id, article.UnitId);

            // Runs only when document is set, since it reads document.Value. The client is
            // left-joined, so is_certificated is null when the document has no receiving client.
            SqlQuerySelect DocumentWithQuery()
            {
                var subQuery = new SqlQuerySelect();
                var header = subQuery.From.Add<DocumentTable>();
                var client = subQuery.Join.AddOn<ClientTable>(SqlClauseJoinEntryType.LeftJoin, x => x.Id, header.ReceiverClientId);
                subQuery.Select.Add(header.PriceGroupId);
                subQuery.Select.Add(header.CurrencyId);
                subQuery.Select.Add(client.IsCertificated);
                subQuery.Where.Add(SqlExpression.AreEquals(header.Id, SqlExpression.Argument(document.Value.doc)));
                subQuery.Limit = 1;
                return subQuery;
            }

            // Returns the same three columns as the document variant, but the currency_id position
            // holds the constant 1 rather than a value read from the client.
            SqlQuerySelect ClientWithQuery()
            {
                var subQuery = new SqlQuerySelect();
                var client = subQuery.From.Add<ClientTable>();
                subQuery.Select.Add(client.PriceGroupId);
                subQuery.Select.Add(SqlExpression.Argument(1));
                subQuery.Select.Add(client.IsCertificated);
                subQuery.Where.Add(SqlExpression.AreEquals(client.Id, SqlExpression.Argument(clientId.Value)));
                subQuery.Limit = 1;
                return subQuery;
            }

            query.Select.Add(article.Id, "Id");
            // Each column passed to AddToSearchFilter becomes one of the columns that
            // SqlExpression.SearchFilter matches the free text against later.
            query.Select.Add(article.Code, "Code").AddToSearchFilter(searchFilters);
            query.Select.Add(article.Name, "Name").AddToSearchFilter(searchFilters);

            // The setting picks which state column feeds Quantity, and both branches below
            // subtract mobile_used from it.
            var state = SettingsManager.Current.ArticlesListMagazineStateValue == TalteZaArticlesListMagazineStateValues.Trader
                ? "quantity_trader"
                : "quantity_real";

            SqlExpression quantityState = null;

            if (warehouseId != null)
            {
                // The left join gives each article its state row for this warehouse. An article
                // with no state row there still appears, with a null state.
                var stateJoin = query.Join.AddOnExpression(SqlClauseJoinEntryType.LeftJoin, "tb_article_state", "ass", SqlExpression.LiteralConditionExpression("ass.article_id={0} AND ass.warehouse_id={1}", article.Id, SqlExpression.Argument(warehouseId)));
                quantityState = ArticleStateTable.GetFormattedState(article.Kind, stateJoin.Column(state) - stateJoin.Column("mobile_used"), unit.Accuracy);
            }
            else
            {
                // Without a warehouse, a correlated subquery sums the chosen column minus
                // mobile_used over every state row of the article. For example, rows 10-2 and 5-0
                // give 13.
                quantityState = ArticleStateTable.GetFormattedState(article.Kind, SqlExpression.LiteralExpression("(SELECT SUM(" + state + " - mobile_used) FROM tb_article_state WHERE article_id = {0})", article.Id), unit.Accuracy);
            }

            // quantityState is kept in a variable because the zero-state filter below compares
            // this same expression.
            query.Select.Add(quantityState, "Quantity");
            query.Select.Add(unit.Code, "UnitCode");
            if (SettingsManager.Current.ArticlesListEnableEan)
                query.Select.Add(article.Ean, "EAN").AddToSearchFilter(searchFilters);

            if (document != null || clientId != null)
            {
                // The WITH block yields at most one row and is added as a second FROM source, so
                // its columns are paired with every article row.
                var data = query.From.Add(query.With.Add("clientData", new[] { "price_group_id", "currency_id", "is_certificated" }, document != null ? DocumentWithQuery() : ClientWithQuery()));
                // The price row must match both the article and the price group. A missing price
                // becomes 0 through IFNULL below.
                var price = query.Join.AddOnExpression(SqlClauseJoinEntryType.LeftJoin, "tb_article_price", "ap", SqlExpression.LiteralConditionExpression("ap.article_id={0} AND ap.price_group_id={1}", article.Id, data.Column("price_group_id")));
                var currency1 = query.Join.AddOn<CurrencyTable>(SqlClauseJoinEntryType.LeftJoin, x => x.Id, price.Column("currency_id"));
                var currency2 = query.Join.AddOn<CurrencyTable>(SqlClauseJoinEntryType.LeftJoin, x => x.Id, data.Column("currency_id"));
                query.Select.AddLiteralExpression("IFNULL({0}, 0)", "NetPrice", price.Column("net"));
                query.Select.AddLiteralExpression("IFNULL({0}, 0)", "GrossPrice", price.Column("gross"));
                // The currency code comes from the price row's currency and falls back to the
                // currency of the WITH row.
                query.Select.AddLiteralExpression("IFNULL({0}, {1})", "CurrencyCode", currency1.Code, currency2.Code);
                // A certificated client lets every article through, because the CASE yields TRUE.
                // Otherwise only articles whose IsCertificated is false remain. A null
                // is_certificated also takes the ELSE branch.
                query.Where.Add(
                    SqlExpression.LiteralConditionExpression(
                        "CASE WHEN {0} THEN {2} ELSE {1} END",
                        data.Column("is_certificated"),
                        SqlExpression.Not(article.IsCertificated),
                        SqlExpression.True
                    )
                );
            }
            else
            {
                // With no document or client, only price rows whose flag expression equals 1 are
                // joined. Articles without such a row get price 0 and a null currency.
                var price = query.Join.AddOnExpression(SqlClauseJoinEntryType.LeftJoin, "tb_article_price", "ap", SqlExpression.LiteralConditionExpression("ap.article_id={0} AND (ap.flag << 0) = 1", article.Id));
                var currency = query.Join.AddOn<CurrencyTable>(SqlClauseJoinEntryType.LeftJoin, x => x.Id, price.Column("currency_id"));
                query.Select.AddLiteralExpression("IFNULL({0}, 0)", "NetPrice", price.Column("net"));
                query.Select.AddLiteralExpression("IFNULL({0}, 0)", "GrossPrice", price.Column("gross"));
                query.Select.Add(currency.Code, "CurrencyCode");
            }

            // A Tidex counts only when its database hash equals the current client's. If it does
            // not, the text is tried as a plain Tid. Either way only type MagazynTowar turns the
            // text search into an exact id match.
            if (TidHelper.TryParseTidex(searchFilter, out int dbHash, out Allaren.API.DTO.TypDanychRekordu type, out int id) && dbHash == SettingsManager.Current.ClientDbHash && type == Allaren.API.DTO.TypDanychRekordu.MagazynTowar)
            {
                searchFilter = string.Empty;
                query.Where.AddEquals(article.Id, SqlExpression.Argument(id));
            }
            else if (TidHelper.TryParseTid(searchFilter, out type, out id) && type == Allaren.API.DTO.TypDanychRekordu.MagazynTowar)
            {
                searchFilter = string.Empty;
                query.Where.AddEquals(article.Id, SqlExpression.Argument(id));
            }

            // Remaining text is matched against Code, Name and, when enabled, EAN.
            if (!string.IsNullOrWhiteSpace(searchFilter))
            {
                query.Where.Add(SqlExpression.SearchFilter(searchFilter, searchFilters));
            }

            if (filter != null)
            {
                if (filter.Group1 != null)
                {
                    query.Where.AddEquals(article.Group1Id, SqlExpression.Argument(filter.Group1));
                }

                if (filter.Group2 != null)
                {
                    query.Where.AddEquals(article.Group2Id, SqlExpression.Argument(filter.Group2));
                }

                if (filter.Kind != null)
                {
                    query.Where.AddEquals(article.Kind, SqlExpression.Argument(filter.Kind.Value));
                }

                // Zero states are hidden only when a filter object is given. Because the check is
                // greater than 0, negative quantities are hidden as well.
                if (!filter.ShowZeroStates)
                {
                    query.Where.Add(SqlExpression.IsGreater(quantityState, SqlExpression.Argument(0)));
                }
            }

            query.OrderBy.Add(article.Code);
            // The limit applies in SQL, so the price generator below sees only the rows that are
            // returned.
            query.Limit = SettingsManager.Current.ArticlesListLimit;

            var articles = new DbCursorList<ArticleListItemModel>(DbManager.CursorManager.CreateCursor(query));

            // Without a document or client, the SQL prices are final.
            if (document == null && clientId == null)
            {
                return articles;
            }

            // A null generator leaves the SQL prices in place.
            var generator = PriceGenerator.GetListGenerator(document?.doc, clientId);
            if(generator == null)
            {
                return articles;
            }
            // Every id is registered before any GetFinalPrice call, so the generator holds the
            // whole set first.
            foreach (var article2 in articles)
            {
                generator.AddArticle(article2.Id);
            }
            foreach (var article2 in articles)
            {
                // If one article fails, it keeps the values it had at that point and the loop
                // moves on.
                try
                {
                    var @do = generator.GetFinalPrice(article2.Id);
                    // Only a result with PriceAfterDiscount changes the row, and then code and
                    // name are replaced too.
                    if (@do?.PriceAfterDiscount != null)
                    {
                        article2.NetPrice = @do.PriceAfterDiscount.NetValue;
                        article2.GrossPrice = @do.PriceAfterDiscount.GrossValue;
                        article2.CurrencyCode = DbDictionaries.GetCurrency(@do.PriceAfterDiscount.CurrencyId).Code;
                        // Quantity is scaled by Numerator over Denominator. For example, 6 over 2
                        // turns a quantity of 5 into 15.
                        article2.Quantity *= Convert.ToDecimal(@do.QuantityMultiplier.Numerator / @do.QuantityMultiplier.Denominator);
                        article2.Code = @do.ArticleCode;
                        article2.Name = @do.ArticleName;
                    }
                }
                catch (Exception)
                {
                    continue;
                }
            }
            return articles;
        }

        public Article GetByEanOrTid(string searchText)
        {
            // Null or empty text is rejected here.
            Guard.ArgumentNotNullOrEmpty(searchText, nameof(searchText));
            // Uses the same identifier rules as the list search. A recognised identifier clears
            // searchText, so the id branch below runs.
            if (TidHelper.TryParseTidex(searchText, out int dbHash, out Allaren.API.DTO.TypDanychRekordu type, out int id) && dbHash == SettingsManager.Current.ClientDbHash && type == Allaren.API.DTO.TypDanychRekordu.MagazynTowar)
            {
                searchText = null;
            }
            else if (TidHelper.TryParseTid(searchText, out type, out id) && type == Allaren.API.DTO.TypDanychRekordu.MagazynTowar)
            {
                searchText = null;
            }

            using (var link = this.CreateLink())
            {
                // Non-empty text means no identifier was recognised, so the text must equal the
                // EAN exactly. Both branches return null when nothing matches.
                if (!string.IsNullOrEmpty(searchText))
                {
                    return link.EntityQuery<Article>()
                        .Where(x => x.Ean == searchText)
                        .FirstOrDefault();

                }
                else
                {
                    return link.EntityQuery<Article>()
                        .Where(x => x.Id == id)
                        .FirstOrDefault();
                }

            }
        }

        /// <summary>
        /// Keys are loaded one by one through Get and missing ones are dropped, so the result can
        /// be shorter than keys and positions no longer line up with them.
        /// </summary>
        public Article[] GetDisplays(params object[] keys) => keys.Select(x => Get(x)).Where(x => x != null).ToArray();

        /// <summary>
        /// Deletes state, price and individual price rows for the given article ids. When except is
        /// true, it deletes them for every article not in keys instead.
        /// </summary>
        protected override void OnDeletedList(int[] keys, bool except = false)
        {
            var queryState = new SqlQueryDelete("tb_article_state");
            var queryPrice = new SqlQueryDelete("tb_article_price");
            var queryIndividual = new SqlQueryDelete("tb_individual_price");

            // With null or empty keys no condition is added, so all three deletes clear their
            // whole tables, whatever except says.
            if (keys != null && keys.Length > 0)
            {
                var conditions = SqlExpression.In(queryState.From.Column("article_id"), keys);
                var conditionsPrice = SqlExpression.In(queryPrice.From.Column("article_id"), keys);
                var conditionsIndividual = SqlExpression.In(queryIndividual.From.Column("article_id"), keys);

                if (except)
                {
                    queryState.Where.Add(SqlExpression.Not(conditions));
                    queryPrice.Where.Add(SqlExpression.Not(conditionsPrice));
                    queryIndividual.Where.Add(SqlExpression.Not(conditionsIndividual));
                }
                else
                {
                    queryState.Where.Add(conditions);
                    queryPrice.Where.Add(conditionsPrice);
                    queryIndividual.Where.Add(conditionsIndividual);
                }
            }

            // The three deletes share one link and run in this order.
            using (var link = this.CreateLink())
            {
                link.ExecuteNonQuery(queryState);
                link.ExecuteNonQuery(queryPrice);
                link.ExecuteNonQuery(queryIndividual);
            }
        }
    }
}
