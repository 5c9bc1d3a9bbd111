/*
 * Fetches event kinds through ReadApiListSimple and collects the mapped EventKind items in a local
 * list, which is returned after the helper call.
 */
using System.Collections.Generic;
using System.Linq;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using Allaren.Logic;

namespace TalteZa.Data.Repositories
{
    public class EventKindOnlineRepository : Repository<Entities.EventKind>, IDictionaryRepository<Entities.EventKind>
    {
        public IList<Entities.EventKind> GetList()
        {
            var list = new List<Entities.EventKind>();
            AllarenSynchronizeHelper.ReadApiListSimple(AllarenQueryHelper.GetEventKindQuery(),
                dto => ProfileManager.Instance.Api.AllarenUserContext.CRMZdarzenia.Rodzaje(dto),
                dtos => list.AddRange(dtos.Select(AllarenMapper.ReadEventKind).OrderBy(x => x.Name)));
            return list;
        }
    }
}
