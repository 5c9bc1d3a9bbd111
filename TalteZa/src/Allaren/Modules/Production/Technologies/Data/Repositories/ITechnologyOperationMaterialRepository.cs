/*
 * Contract for reading and writing technology materials: asynchronous Get, Upsert and Delete by
 * id, plus a synchronous list of one kind of material for a parent id. The offline implementation
 * returns false from Delete when no material has the id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Vendo.API.DTO.Produkcja;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.Technologies.Data.Entities;

namespace Allaren.Modules.Production.Technologies.Data.Repositories
{
    public interface ITechnologyOperationMaterialRepository : IRepository
    {
        Task<TechnologyOperationMaterial> Get(object key);

        /// <summary>The materials of one kind (incomes, outgoings, tools) of the technology <paramref name="parentId"/>.</summary>
        IList<TechnologyOperationMaterialItem> GetList(MaterialowkaRodzaj type, int parentId);

        Task Upsert(TechnologyOperationMaterial entity);

        Task<bool> Delete(int id);
    }
}
