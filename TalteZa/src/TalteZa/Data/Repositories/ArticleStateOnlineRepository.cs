/*
 * Reads article stock levels live from the Vendo API instead of from a local store. Each method
 * builds a query, sends it through the MagazynTowary client of
 * ProfileManager.Instance.Api.VendoUserContext, and either maps the returned records to models or
 * adds up their stock values. No state is kept between calls. The repository is read-only: the
 * keyed Get, Upsert and Delete overrides throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vendo.API.DTO;
using Vendo.API.DTO.Magazyn;
using Allaren.Data.Integration;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using Allaren.Logic;
using TalteZa.Models.Articles;

namespace TalteZa.Data.Repositories
{
    /// <summary>
    /// Repozytorium stanów towarów (artykułów) wczytywanych online.
    /// </summary>
    public class ArticleStateOnlineRepository : Repository<ArticleState>, IArticleStateRepository
    {

        /// <summary>
        /// Zwraca listę stanów towaru.
        /// </summary>
        /// <param name="articleId">Id towaru.</param>
        public IList<ArticleStateListItemModel> GetArticleStates(int articleId)
        {
            // The list is built from three parts: the query for this article, a delegate that
            // sends each DTO and request to MagazynTowary.Stany, and
            // VendoMapper.ReadArticleStateListItem, which turns each TowarStanDTO into a list
            // item.
            return 
            VendoApiLazyList.Create<
                ArticleStateListItemModel, 
                TowarStanDTO, 
                TowarStanZapytanieDTO>(

                VendoQueryHelper.GetArticleStateOnlineListQuery(articleId),

                (dto, request) => ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.Stany(dto, request),

                VendoMapper.ReadArticleStateListItem
            );
        }

        /// <summary>
        /// Zwraca obiekt stanu towaru o podanym Id towaru.
        /// </summary>
        /// <param name="articleId">Id towaru.</param>
        public ArticleState GetByArticle(int articleId)
        {
            var q = VendoQueryHelper.GetArticleStateOnlineCardQuery(articleId);

            var result = ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.Stany(q);

            // Only the first returned record is used. When no record comes back, a general
            // Exception carrying the article id is thrown instead of returning null.
            var d = result.Rekordy.FirstOrDefault();
            if (d is null)
            {
                throw new Exception($"Nie znaleziono stanu towaru dla ID towaru {articleId}");
            }

            return VendoMapper.ReadArticleState(d);
        }

        /// <summary>
        /// Zwraca stan handlowy towaru zalogowanego kontrahenta.
        /// </summary>
        /// <param name="articleId">Id towaru.</param>
        /// <param name="warehouseId">Id magazynu.</param>
        public decimal GetTraderQuantity(int articleId, int? warehouseId = null)
        {
            var q = ProfileManager.Instance.Api.VendoUserContext.MagazynTowary;

            // Asks for at most one article and only its Stany field, so the reply holds just the
            // per-warehouse stock entries.
            var result = q.Lista(new TowarZapytanieDTO()
            {
                TowaryID = new[] { articleId },
                Limit = 1,
                ZwracanePola = new[]
                {
                        nameof(TowarDTO.Stany),
                }
            });

            // An unknown article yields 0 rather than an error.
            if (result.Rekordy.Length == 0)
            {
                return 0;
            }

            var article = result.Rekordy.First();

            // With a warehouse given, the StanHandlowy of the first entry whose MagazynID matches
            // is returned. No matching entry, or a null or empty Stany, gives 0.
            if (warehouseId is object)
            {
                if (article.Stany?.Length > 0)
                {
                    foreach (var item in article.Stany)
                    {
                        if (item.MagazynID == warehouseId)
                        {
                            return item.StanHandlowy;
                        }
                    }
                }

                return 0;
            }
            else
            {
                // Without a warehouse, the StanHandlowy values of all warehouses are added up, for
                // example 5 + 3 = 8. A null Stany gives 0 through the ?? fallback, and an empty
                // array sums to 0.
                return article.Stany?.Sum(x => x.StanHandlowy) ?? 0;
            }
        }

        public override ArticleState Get(params object[] key)
        {
            throw new NotSupportedException();
        }

        public override int Upsert(IEnumerable<ArticleState> entities)
        {
            throw new NotSupportedException();
        }

        public override bool Delete(ArticleState entity)
        {
            throw new NotSupportedException();
        }
    }
}
