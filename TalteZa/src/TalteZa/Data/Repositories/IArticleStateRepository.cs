/*
 * Repository of article states: a list for one article, a single state by article, and a decimal
 * trader quantity for an article with an optional warehouse id.
 */
using System.Collections.Generic;
using TalteZa.Models.Articles;
using TalteZa.Data;
using TalteZa.Entities;
using Allaren.Data.Repositories;

namespace TalteZa.Data.Repositories
{
    /// <summary>
    /// Repozytorium stanów artykułów.
    /// </summary>    
    public interface IArticleStateRepository : IRepository<ArticleState>
    {
        IList<ArticleStateListItemModel> GetArticleStates(int articleId);

        ArticleState GetByArticle(int articleId);

        decimal GetTraderQuantity(int articleId, int? warehouseId = null);
    }
}
