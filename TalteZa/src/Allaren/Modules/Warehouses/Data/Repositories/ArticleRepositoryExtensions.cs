using System.Collections.Generic;
using Allaren.Modules.Warehouses.Data.Models;

namespace Allaren.Modules.Warehouses.Data.Repositories
{
    /// <summary>
    /// The list of articles in the form the Allaren half asks for it (<see cref="ArticlesListArgs"/>), read by the article repository.
    /// </summary>
    public static class ArticleRepositoryExtensions
    {
        public static IList<ArticleListItemModel> GetList(this IArticleRepository repository, ArticlesListArgs args)
        {
            var f = args.Filter as ArticleListFilter;
            var filter = f == null ? null : new TalteZa.Models.Articles.ArticleListFilter { Group1 = f.Group1, Group2 = f.Group2, Kind = f.Kind, ShowZeroStates = f.ShowZeroStates };
            return repository.GetArticleList(args.Document, args.ClientId, args.WarehouseId, args.DestinationWarehouseId, args.SearchFilter, filter);
        }
    }
}
