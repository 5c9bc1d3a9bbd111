/*
 * Lists an article's prices from the Vendo API instead of the local database. The result is a lazy
 * list: the price query is sent through MagazynTowary.Ceny, and each returned DTO is turned into a
 * list-item model by VendoMapper.
 */
using System.Collections.Generic;
using Vendo.API.DTO.Magazyn;
using Allaren.Data.Integration;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Models.Articles;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.Articles
{
    /// <summary>
    /// Implementacja repozytorium dla Cen Towarów działającego w trybie ONLINE.
    /// </summary>
    public class ArticlePriceOnlineRepository : Repository<ArticlePrice>, IArticlePriceRepository
    {
        public IList<ArticlePriceListItemModel> GetArticlePriceList(int articleId)
        {
            return VendoApiLazyList.Create(
                VendoQueryHelper.GetArticlePriceOnlineListQuery(articleId),
                (dto, request) => ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.Ceny(dto, request),
                VendoMapper.ReadArticlePriceListItem);
        }
    }
}
