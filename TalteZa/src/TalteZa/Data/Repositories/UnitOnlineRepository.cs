/*
 * Fetches units through the API in a single call and maps each returned item to a Unit with
 * ReadUnit, keeping the response order.
 */
using System.Collections.Generic;
using System.Linq;
using Allaren.API.DTO.Magazyn;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using Allaren.Logic;

namespace TalteZa.Data.Repositories
{
    public class UnitOnlineRepository : Repository<Entities.Unit>, IDictionaryRepository<Entities.Unit>
    {
        public IList<Entities.Unit> GetList()
        {
            return ProfileManager.Instance.Api.AllarenUserContext.MagazynJednostki.Jednostki(AllarenQueryHelper.GetUnitQuery()).Select(AllarenMapper.ReadUnit).ToList();
        }
    }
}
