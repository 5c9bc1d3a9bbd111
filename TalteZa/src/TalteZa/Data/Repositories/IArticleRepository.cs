/*
 * Repository of articles whose list query takes an optional document as an id and EDocumentKind
 * pair, a client, source and destination warehouses, search text and a filter, all null by
 * default.
 */
using System.Collections.Generic;
using TalteZa.Models.Articles;
using TalteZa.Data;
using TalteZa.Entities;
using Allaren.Data.Repositories;

namespace TalteZa.Data.Repositories
{
    /// <summary>
    /// Repozytorium artykułów.
    /// </summary>    
    public interface IArticleRepository : IRepository<Article>
    {
        IList<ArticleListItemModel> GetArticleList(
            (int doc, EDocumentKind kind)? document = null,
            int? clientId = null,
            int? warhouseId  = null, 
            int? destinationWarehouse = null, 
            string searchFilter = null,
            ArticleListFilter filter = null);

        /// <summary>
        /// Returns one Article for a single search text instead of a list.
        /// </summary>
        Article GetByEanOrTid(string searchText);
    }
}
