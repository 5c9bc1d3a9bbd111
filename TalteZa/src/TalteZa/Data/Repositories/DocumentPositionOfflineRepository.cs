/*
 * Reads document positions from the local database, using a SQL query builder for lists and
 * lookups and entity queries for plain reads. GetArticleInfo first builds default position values
 * from the article, its price for the document's price group and that price's currency. It then
 * asks a price generator for the final price and lets those values override the SQL ones.
 * GetTemplate builds a new position in memory only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalledor.Algorithms.Prices;
using ELMEVEX.Data.DB;
using ELMEVEX.Sql;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Logic.Models;
using TalteZa.Models.Documents;
using TalteZa.Modules.Documents.Logic;

namespace TalteZa.Data.Repositories
{
    public class DocumentPositionOfflineRepository : OfflineRepository<DocumentPosition, DocumentPositionTable>, IDocumentPositionRepository
    {
        public IList<DocumentPositionListItemModel> GetDocumentPositionList(int documentId)
        {
            var query = new SqlQuerySelect();
            var dt = query.From.Add<DocumentPositionTable>();
            // Left joins keep positions whose article, unit or currency row is missing; those
            // columns come back null.
            var at = query.Join.AddOn<ArticleTable>(SqlClauseJoinEntryType.Left, x => x.Id, dt.ArticleId);
            var dht = query.Join.AddOn<DocumentTable>(SqlClauseJoinEntryType.Left, x => x.Id, dt.Id);
            var utAi = query.Join.AddOn<UnitTable>(SqlClauseJoinEntryType.Left, x => x.Id, dt.UnitId);
            var cut = query.Join.AddOn<CurrencyTable>(SqlClauseJoinEntryType.Left, x => x.Id, dt.CurrencyId);
            query.Select.Add(dt.Id, "Id");
            query.Select.Add(dt.Name, "Name");
            query.Select.Add(at.Id, "ArticleID");
            query.Select.Add(at.Code, "ArticleCode");
            query.Select.Add(dt.Quantity, "Quantity");
            query.Select.Add(utAi.Code, "UnitCode");
            // Both Price and NetPrice are filled from the same NetPrice column.
            query.Select.Add(dt.NetPrice, "Price");
            query.Select.Add(dt.NetValue, "NetValue");
            query.Select.Add(dt.GrossValue, "GrossValue");
            query.Select.Add(cut.Code, "CurrencyCode");
            query.Select.Add(dt.GrossPrice, "GrossPrice");
            query.Select.Add(dt.NetPrice, "NetPrice");
            query.Select.Add(dt.VatRatePercent, "VatRatePercent");

            query.Where.AddEquals(dt.DocumentId, SqlExpression.Argument(documentId));
            // A positive documentId sorts positions by ID ascending; zero or negative sorts
            // descending, for example documentId 5 ascending and -3 descending.
            query.OrderBy.Add(dt.Id, documentId > 0 ? SqlClauseOrderByEntryType.Asc : SqlClauseOrderByEntryType.Desc);

            // Rows are read through a database cursor rather than loaded into memory here.
            return new DbCursorList<DocumentPositionListItemModel>(
                DbManager.CursorManager.CreateCursor(query), selfManagement: true);
        }

        public IEnumerable<DocumentPosition> GetByDocument(int documentId)
        {
            using (var link = CreateLink())
            {
                // ToList runs inside the using, so the query has finished before the link is
                // disposed.
                return link.EntityQuery<DocumentPosition>().Where(x => x.DocumentId == documentId).ToList();
            }
        }

        /// <summary>The positions made from the positions <paramref name="sourceIds"/> (their <see cref="DocumentPosition.SourceId"/>).</summary>
        public IList<DocumentPosition> GetBySources(ICollection<int> sourceIds)
        {
            using (var link = CreateLink())
            {
                // The null check comes before .Value; an empty sourceIds collection yields an
                // empty list.
                return link.EntityQuery<DocumentPosition>().Where(x => x.SourceId != null && sourceIds.Contains(x.SourceId.Value)).ToList();
            }
        }

        public DocumentPositionArticleInfo GetArticleInfo(int? documentId, int articleId)
        {
            // Inner query returns the buyer's client kind, buyer ID and price group of the one
            // document, at most one row.
            var documentQuery = new SqlQuerySelect();
            var documentT = documentQuery.From.Add<DocumentTable>();
            var clientT = documentQuery.Join.AddOn<ClientTable>(SqlClauseJoinEntryType.Left, x => x.Id, documentT.BuyerClientId);
            documentQuery.Select.Add(clientT.KindId);
            documentQuery.Select.Add(documentT.BuyerClientId);
            documentQuery.Select.Add(documentT.PriceGroupId);
            documentQuery.Where.Add(SqlExpression.AreEquals(documentT.Id, SqlExpression.Argument(documentId)));
            documentQuery.Limit = 1;

            var query = new SqlQuerySelect();
            // The WITH column names are given in the same order as the three selected columns.
            var documentQueryT = query.From.Add(
                query.With.Add(new[] { "kind_id", "buyer_client_id", "price_group_id" }, documentQuery));

            var articleT = query.From.Add<ArticleTable>();
            // Price rows are matched by the document's price group and the article ID, both taken
            // from outer columns.
            var articlePriceT = query.Join.AddOnExpression(SqlClauseJoinEntryType.Left, "tb_article_price", "ap",
                SqlExpression.LiteralConditionExpression("ap.price_group_id={0} AND ap.article_id = {1}",
                    documentQueryT.Column("price_group_id"),
                    articleT.Id));
            var currencyT = query.Join.AddOn<CurrencyTable>(SqlClauseJoinEntryType.Left, x => x.Id, articlePriceT.Column("currency_id"));

            query.Select.Add(articleT.Name, nameof(DocumentPositionArticleInfo.Name));
            query.Select.Add(articleT.UnitId, nameof(DocumentPositionArticleInfo.UnitId));
            query.Select.Add(articleT.SellVatRatePercent, nameof(DocumentPositionArticleInfo.VatRatePercent));
            query.Select.Add(currencyT.Id, nameof(DocumentPositionArticleInfo.CurrencyId));
            query.Select.Add(currencyT.Exchange, nameof(DocumentPositionArticleInfo.CurrencyExchange));
            // Base and net price both start from the same net column, so before the generator runs
            // they are equal.
            query.Select.Add(articlePriceT.Column("net"), nameof(DocumentPositionArticleInfo.NetBasePrice));
            query.Select.Add(articlePriceT.Column("net"), nameof(DocumentPositionArticleInfo.NetPrice));
            query.Where.AddEquals(articleT.Id, SqlExpression.Argument(articleId));
            query.Limit = 1;

            var info = DbManager.Execute<DocumentPositionArticleInfo>(query).FirstOrDefault();
            if (info == null)
                throw new Exception($"Towar o ID {articleId} nie istnieje");

            // Gross price and discount are derived from the SQL values, so info is complete even
            // if the generator yields nothing.
            info.GrossPrice = PriceHelper.GetGrossPrice(info.NetPrice, info.VatRatePercent);
            info.DiscountPercent = PriceHelper.GetDiscountPercent(info.NetPrice, info.NetBasePrice);

            // A null generator is treated as an error, unlike a null price result below.
            var generator = PriceGenerator.GetListGenerator(documentId: documentId, clientId: null);
            if (generator == null)
                throw new InvalidOperationException();

            generator.AddArticle(articleId);

            try
            {
                // Asks for the final price for a quantity of 1; a null result keeps the SQL-based
                // values.
                var priceData = generator.GetFinalPrice(articleId, 1);
                if (priceData == null)
                {
                    return info;
                }

                info.Name = priceData.ArticleName;
                info.UnitId = priceData.UnitId;
                // The cast truncates, for example a VatPercent of 8.5 becomes 8.
                info.VatRatePercent = (int)priceData.VatRate.VatPercent;
                info.CurrencyId = priceData.PriceBeforeDiscount.CurrencyId;
                info.CurrencyExchange = DbDictionaries.GetCurrency(priceData.PriceBeforeDiscount.CurrencyId)?.Exchange;
                info.NetBasePrice = priceData.PriceBeforeDiscount.NetValue;
                // NetBasePrice stays unrounded while the displayed prices are rounded to two
                // places with the default to-even rule, for example 12.345 becomes 12.34.
                info.NetPrice = Math.Round(priceData.PriceBeforeDiscount.NetValue, 2);
                info.GrossPrice = Math.Round(priceData.PriceBeforeDiscount.GrossValue, 2);
                info.DiscountPercent = Math.Round(priceData.DiscountPercent, 2);
                // A discounted price replaces net, gross and currency, while NetBasePrice keeps
                // the price before discount.
                if (priceData.PriceAfterDiscount != null)
                {
                    info.NetPrice = Math.Round(priceData.PriceAfterDiscount.NetValue, 2);
                    info.GrossPrice = Math.Round(priceData.PriceAfterDiscount.GrossValue, 2);
                    info.CurrencyId = priceData.PriceAfterDiscount.CurrencyId;
                }

                return info;
            }
            catch (Exception)
            {
                // An exception partway through returns info with whatever generator values were
                // already assigned, so the fields may mix both sources.
                return info;
            }
        }

        public DocumentPosition GetTemplate(int documentId, int articleId)
        {
            // Sets only the document and article IDs and does not touch the database.
            return new DocumentPosition
            {
                DocumentId = documentId,
                ArticleId = articleId,
            };
        }
    }
}
