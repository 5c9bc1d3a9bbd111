/*
 * Repository of article prices that lists the price items of one article by its id.
 */
using System.Collections.Generic;
using Allaren.Data.Repositories;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Models.Articles;

namespace TalteZa.Data.Repositories
{
    public interface IArticlePriceRepository : IRepository<ArticlePrice>
    {
        IList<ArticlePriceListItemModel> GetArticlePriceList(int articleId);
    }
}
