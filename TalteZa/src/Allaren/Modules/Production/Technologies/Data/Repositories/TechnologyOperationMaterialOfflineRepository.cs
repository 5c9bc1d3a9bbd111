/*
 * Reads and writes technology materials in the offline profile database. GetList selects the
 * materials of one kind for a parent id. It joins them, through dictionaries of all operations,
 * articles and warehouses, to the names and codes a list row shows, with the quantity as text.
 * Get, Upsert and Delete wrap the synchronous base members in completed tasks, and Delete looks
 * the material up first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ELMEVEX.Data.DB;
using Vendo.API.DTO.Produkcja;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.Technologies.Data.Entities;
using TalteZa.Data.Repositories;
using TalteZa.Entities;

namespace Allaren.Modules.Production.Technologies.Data.Repositories
{
    /// <summary>
    /// The materials (incomes, outgoings, tools) of the technologies and their operations in the profile database
    /// (tb_technology_operation_material), with the names of their operations, components and warehouses for the list.
    /// </summary>
    [RepositoryExport(false)]
    public class TechnologyOperationMaterialOfflineRepository : OfflineRepository<TechnologyOperationMaterial, TechnologyOperationMaterialTable>, ITechnologyOperationMaterialRepository
    {
        Task<TechnologyOperationMaterial> ITechnologyOperationMaterialRepository.Get(object key) => Task.FromResult(Get(key));

        /// <summary>The materials of the kind of the technology, or of the operation, <paramref name="parentId"/>.</summary>
        public IList<TechnologyOperationMaterialItem> GetList(MaterialowkaRodzaj type, int parentId)
        {
            using (var link = CreateLink())
            {
                // The kind is filtered in the query, and the parent test runs in memory. A
                // material matches when its technology id or its operation id equals parentId, so
                // the same call lists a technology's materials and an operation's materials.
                var materials = link.EntityQuery<TechnologyOperationMaterial>().Where(x => x.Typ == type).ToList()
                    .Where(x => x.TechnologiaID == parentId || x.OperacjaID == parentId).ToList();
                // Operations are keyed by Id, with a null Id becoming 0.
                var operations = link.EntityQuery<TechnologyOperation>().ToList().ToDictionary(x => x.Id.GetValueOrDefault());
                var articles = link.EntityQuery<Article>().ToList().Where(x => x.Id != null).ToDictionary(x => x.Id.Value);
                var warehouses = link.EntityQuery<Warehouse>().ToList().ToDictionary(x => x.Id);

                // Rows keep the order in which the materials were loaded, and a missing operation,
                // article or warehouse leaves its field null. Quantity uses "0.####" with the
                // current culture's separator: 2.5000 gives "2.5", 3 gives "3" and 0.123456 gives
                // "0.1235".
                return materials.Select(x => new TechnologyOperationMaterialItem
                {
                    Id = x.Id.GetValueOrDefault(),
                    OperationName = x.OperacjaID != null && operations.TryGetValue(x.OperacjaID.Value, out var operation) ? operation.Nazwa : null,
                    ProductCode = x.SkladnikID != null && articles.TryGetValue(x.SkladnikID.Value, out var article) ? article.Code : null,
                    ProductName = x.SkladnikID != null && articles.TryGetValue(x.SkladnikID.Value, out var named) ? named.Name : null,
                    Quantity = x.IloscWspolczynnik.ToString("0.####"),
                    WarehouseCode = x.MagazynID != null && warehouses.TryGetValue(x.MagazynID.Value, out var warehouse) ? warehouse.Code : null,
                }).ToList();
            }
        }

        /// <summary>
        /// The base Upsert runs synchronously, and the task is already complete.
        /// </summary>
        Task ITechnologyOperationMaterialRepository.Upsert(TechnologyOperationMaterial entity)
        {
            Upsert(entity);
            return Task.CompletedTask;
        }

        /// <summary>
        /// An unknown id gives false without calling the base Delete.
        /// </summary>
        public Task<bool> Delete(int id)
        {
            var material = Get(id);
            return Task.FromResult(material != null && Delete(material));
        }
    }
}
