/*
 * Reads resources from the remote API through ProgramZasoby.Lista. Get asks for one resource by
 * id, maps the first record and returns null when there is none. GetList passes a query with no id
 * into VendoApiLazyList, along with Lista as a method group and ReadResourceListeItem as the
 * mapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allaren.Data.Integration;
using Allaren.Data.Integration.Helpers;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Models.Orders;
using TalteZa.UI.Lists;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.Orders
{
    public class ResourceOnlineRepository : Repository<Resource>, IResourceRepository
    {
        public override Resource Get(params object[] key)
        {
            // The first key must be an int, or the cast throws.
            var id = (int)key[0];

            var query = VendoQueryHelper.GetResourcesQuery(id);

            var entity = ProfileManager.Instance.Api.VendoUserContext.ProgramZasoby.Lista(query).Rekordy.FirstOrDefault();

            // Returns null rather than throwing when no record matches, and mapping is skipped.
            if (entity == null)
                return null;

            return VendoMapper.ReadResource(entity);
        }

        public IList<ResourceListItemModel> GetList()
        {
            var query = VendoQueryHelper.GetResourcesQuery();

            // Lista is passed as a method group, so the lazy list calls it directly with its own
            // arguments.
            return VendoApiLazyList.Create(
                query,
                ProfileManager.Instance.Api.VendoUserContext.ProgramZasoby.Lista,
                VendoMapper.ReadResourceListeItem);
        }

        public override int Upsert(IEnumerable<Resource> entities)
        {
            throw new NotImplementedException();
        }

        public override bool Delete(Resource entity)
        {
            throw new NotImplementedException();
        }
    }
}
