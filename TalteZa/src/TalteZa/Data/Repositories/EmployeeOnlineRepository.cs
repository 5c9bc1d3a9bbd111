/*
 * Fetches employees through ReadApiListSimple, which gets the query, a function that issues the
 * list call for a query DTO, and a callback that maps received items with ReadEmployee into a
 * local list.
 */
using System.Collections.Generic;
using System.Linq;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using Allaren.Logic;

namespace TalteZa.Data.Repositories
{
    public class EmployeeOnlineRepository : Repository<Entities.BasicData>, IDictionaryRepository<Entities.BasicData>
    {
        public IList<Entities.BasicData> GetList()
        {
            var list = new List<Entities.BasicData>();
            AllarenSynchronizeHelper.ReadApiListSimple(AllarenQueryHelper.GetEmployeeQuery(),
                dto => ProfileManager.Instance.Api.AllarenUserContext.PracownicyPracownicy.Lista(dto),
                dtos => list.AddRange(dtos.Select(AllarenMapper.ReadEmployee)));
            // No sorting is applied, so the order follows what the helper passes to the callback.
            return list;
        }
    }
}
