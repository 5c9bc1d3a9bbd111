/*
 * Reads and writes technologies in the offline profile database. List loads all technologies and
 * filters and searches them in memory. It then joins each one to its product and warehouse through
 * dictionaries built from the whole article and warehouse tables, giving rows sorted by Code. The
 * explicit interface members wrap the synchronous base Get, Upsert and Delete in completed tasks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ELMEVEX.Data.DB;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.Technologies.Data.Entities;
using Allaren.Modules.Production.Technologies.Data.Models;
using TalteZa.Data.Repositories;
using TalteZa.Entities;

namespace Allaren.Modules.Production.Technologies.Data.Repositories
{
    /// <summary>
    /// The technologies in the profile database (tb_technology), with their products' and warehouses' codes for the list.
    /// </summary>
    [RepositoryExport(false)]
    public class TechnologyOfflineRepository : OfflineRepository<Technology, TechnologyTable>, ITechnologyRepository
    {
        Task<Technology> ITechnologyRepository.Get(object key) => Task.FromResult(Get(key));

        public IList<TechnologyListItem> List(TechnologyFilter filter, string searchFilter)
        {
            using (var link = CreateLink())
            {
                // Every technology is loaded before filtering. The Where calls below only stack
                // deferred filters over that list.
                var technologies = link.EntityQuery<Technology>().ToList().AsEnumerable();
                if (filter != null)
                {
                    // Each null criterion is skipped. Nullable comparisons mean a set criterion
                    // never matches a technology whose value is null. An empty TechnologyGroup
                    // list counts as null, and a non-empty one keeps only technologies whose group
                    // is in it. Example: Active true with TechnologyGroup {3, 4} keeps the active
                    // technologies of groups 3 and 4.
                    technologies = technologies.Where(x => (filter.ProductId == null || x.ProductId == filter.ProductId)
                        && (filter.WarehouseId == null || x.WarehouseId == filter.WarehouseId)
                        && (filter.Active == null || x.Active == filter.Active)
                        && (filter.Accepted == null || x.Accepted == filter.Accepted)
                        && (filter.Default == null || x.Default == filter.Default)
                        && (filter.TechnologyGroup == null || filter.TechnologyGroup.Count == 0 || x.TechnologyGroupId != null && filter.TechnologyGroup.Contains(x.TechnologyGroupId.Value)));
                }
                // The search covers only Code and Name and ignores case. Blank text is ignored.
                if (!string.IsNullOrWhiteSpace(searchFilter))
                    technologies = technologies.Where(x => Contains(x.Code, searchFilter) || Contains(x.Name, searchFilter));

                // Whole tables are loaded once so that each row is joined by dictionary lookup.
                // Articles with a null Id are dropped first because they cannot be keys.
                var warehouses = link.EntityQuery<Warehouse>().ToList().ToDictionary(x => x.Id);
                var articles = link.EntityQuery<Article>().ToList().Where(x => x.Id != null).ToDictionary(x => x.Id.Value);

                // A row's product or warehouse fields are null when the id is null or has no
                // match. For example, ProductId 15 with no article 15 gives a null code and name,
                // while ProductId stays 15.
                return technologies.OrderBy(x => x.Code).Select(x => new TechnologyListItem
                {
                    Id = x.Id,
                    Code = x.Code,
                    Name = x.Name,
                    Active = x.Active,
                    Accepted = x.Accepted,
                    Default = x.Default,
                    ProductId = x.ProductId,
                    ProductCode = x.ProductId != null && articles.TryGetValue(x.ProductId.Value, out var article) ? article.Code : null,
                    ProductName = x.ProductId != null && articles.TryGetValue(x.ProductId.Value, out var product) ? product.Name : null,
                    WarehouseId = x.WarehouseId,
                    WarehouseCode = x.WarehouseId != null && warehouses.TryGetValue(x.WarehouseId.Value, out var warehouse) ? warehouse.Code : null,
                    WarehouseName = x.WarehouseId != null && warehouses.TryGetValue(x.WarehouseId.Value, out var named) ? named.Name : null,
                }).ToList();
            }
        }

        /// <summary>
        /// The base Upsert runs synchronously, so the returned task is already complete.
        /// </summary>
        Task ITechnologyRepository.Upsert(Technology entity)
        {
            Upsert(entity);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Wraps the base Delete's result in a completed task.
        /// </summary>
        Task<bool> ITechnologyRepository.Delete(Technology entity) => Task.FromResult(Delete(entity));

        private static bool Contains(string text, string searchFilter) => text?.IndexOf(searchFilter, System.StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
