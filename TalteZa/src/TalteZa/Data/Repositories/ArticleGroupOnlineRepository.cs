/*
 * Fetches article groups from the Allaren API in two passes, one for each group kind, and collects
 * every returned DTO into one combined list.
 */
using System.Collections.Generic;
using System.Linq;
using Allaren.API.DTO.Magazyn;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using Allaren.Logic;

namespace TalteZa.Data.Repositories
{
    public class ArticleGroupOnlineRepository : Repository<ArticleGroup>, IDictionaryRepository<ArticleGroup>
    {
        public IList<ArticleGroup> GetList()
        {
            List<ArticleGroup> result = new List<ArticleGroup>();

            // The goods pass runs first, so goods groups come before service groups in the result.
            // The same kind value feeds both the query and the mapper, so each entity's kind
            // matches the request that returned it.
            AllarenSynchronizeHelper.ReadApiArray(AllarenQueryHelper.GetArticleGroupQuery(GrupaTowarowRodzaj.Towary),
                dto => ProfileManager.Instance.Api.AllarenUserContext.MagazynTowary.GrupyTowarow(dto),
                dtos => result.AddRange(dtos.Select(x => AllarenMapper.ReadArticleGroup(x, GrupaTowarowRodzaj.Towary))));

            AllarenSynchronizeHelper.ReadApiArray(AllarenQueryHelper.GetArticleGroupQuery(GrupaTowarowRodzaj.Uslugi),
                dto => ProfileManager.Instance.Api.AllarenUserContext.MagazynTowary.GrupyTowarow(dto),
                dtos => result.AddRange(dtos.Select(x => AllarenMapper.ReadArticleGroup(x, GrupaTowarowRodzaj.Uslugi))));

            // No sorting is applied here, unlike the offline repository, which orders by Code.
            return result;
        }

        public override bool Delete(ArticleGroup entity)
        {
            throw new System.NotImplementedException();
        }

        public override ArticleGroup Get(params object[] key)
        {
            throw new System.NotImplementedException();
        }

        public override int Upsert(IEnumerable<ArticleGroup> entities)
        {
            throw new System.NotImplementedException();
        }
    }
}
