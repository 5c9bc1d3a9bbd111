/*
 * Fetches document kinds through the API in one call, using the query from AllarenQueryHelper, and
 * maps each returned item to a DocumentKind in response order.
 */
using System.Collections.Generic;
using System.Linq;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using Allaren.Logic;

namespace TalteZa.Data.Repositories
{
    public class DocumentKindOnlineRepository : Repository<Entities.DocumentKind>, IDictionaryRepository<Entities.DocumentKind>
    {
        public IList<Entities.DocumentKind> GetList()
        {
            return ProfileManager.Instance.Api.AllarenUserContext.DokumentyDokumenty.Rodzaje(AllarenQueryHelper.GetDocumentKindQuery())
                .Select(AllarenMapper.ReadDocumentKind).ToList();
        }
    }
}
