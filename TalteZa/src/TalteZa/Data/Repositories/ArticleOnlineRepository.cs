/*
 * Serves the same article operations through the remote MagazynTowary API rather than the local
 * database. Queries come from VendoQueryHelper and records are turned into entities by
 * VendoMapper. GetArticleList returns a lazy list that fetches through the same Lista call. Upsert
 * sends each entity as either an update or an add.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Sql;
using ELMEVEX.Utils;
using Vendo.API.DTO.Magazyn;
using Allaren.Data.Integration;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Models.Articles;
using TalteZa.Modules.UserFields;
using Allaren.Logic;
using Allaren.Helpers;

namespace TalteZa.Data.Repositories
{
    public class ArticleOnlineRepository : Repository<Article>, IArticleRepository, IDisplayRepository<Article>
    {
        public override Allaren.API.DTO.TypDanychRekordu? DataType => Allaren.API.DTO.TypDanychRekordu.Towar;

        public IList<ArticleListItemModel> GetArticleList((int doc, EDocumentKind kind)? document = default, int? clientId = default, int? warehouseId = default, int? destinationWarehouse = default, string searchFilter = default, ArticleListFilter filter = default)
        {
            // Both warehouse ids go into the query and into the row mapper, which reads quantities
            // for them.
            return VendoApiLazyList.Create(
                VendoQueryHelper.GetArticleOnlineListQuery(document, clientId, warehouseId, destinationWarehouse, searchFilter, filter),
                (dto, request) => ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.Lista(dto, request),
                x => VendoMapper.ReadArticleListItem(x, warehouseId, destinationWarehouse)
            );
        }

        /// <summary>
        /// Only key[0] is used and it must be a boxed int. Returns null when the API returns no
        /// record.
        /// </summary>
        public override Article Get(params object[] key)
        {
            var id = (int)key[0];
            var dto = ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.Lista(VendoQueryHelper.GetArticleOnlineCardQuery(id)).UserFields(this).Rekordy.FirstOrDefault();
            if (dto == null)
            {
                return null;
            }
            return VendoMapper.ReadArticle(dto);
        }

        public Article GetByEanOrTid(string searchText)
        {
            Guard.ArgumentNotNullOrEmpty(searchText, nameof(searchText));
            int? tidId = null;
            // Uses the same identifier rules as the offline lookup. For plain text, tidId stays
            // null and the card query receives the text as the EAN instead.
            if (TidHelper.TryParseTidex(searchText, out int dbHash, out Allaren.API.DTO.TypDanychRekordu type, out int id) && dbHash == SettingsManager.Current.ClientDbHash && type == Allaren.API.DTO.TypDanychRekordu.MagazynTowar)
            {
                searchText = null;
                tidId = id;
            }
            else if (TidHelper.TryParseTid(searchText, out type, out id) && type == Allaren.API.DTO.TypDanychRekordu.MagazynTowar)
            {
                searchText = null;
                tidId = id;
            }

            var dto = ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.Lista(VendoQueryHelper.GetArticleOnlineCardQuery(tidId, searchText)).Rekordy.FirstOrDefault();
            // A miss throws here instead of returning null as the offline repository does. The
            // message names the EAN when text was searched, otherwise the id.
            if (dto == null)
            {
                throw new System.Exception(!string.IsNullOrEmpty(searchText) ? $"Nie znaleziono towaru o kodzie EAN {searchText}" : $"Nie znaleziono towaru o ID {id}");
            }
            return VendoMapper.ReadArticle(dto);
        }

        public Article[] GetDisplays(params object[] keys)
        {
            // All keys go in one request and each must be a boxed int. The result's count and
            // order follow the returned records, not keys.
            var dtos = ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.Lista(VendoQueryHelper.GetArticleDisplayQuery(keys.Cast<int>().ToArray())).Rekordy;
            return dtos.Select(VendoMapper.ReadArticleDisplay).ToArray();
        }

        public override int Upsert(IEnumerable<Article> entities)
        {
            foreach (var entity in entities)
            {
                // IsInVendo decides between update and add, and new entities are sent with their
                // RequestId.
                if (entity.IsInVendo())
                {
                    var dto = VendoMapper.UpdateArticle(entity);
                    ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.Aktualizuj(dto);
                }
                else
                {
                    var dto = VendoMapper.CreateArticle(entity);
                    ProfileManager.Instance.Api.VendoUserContext.MagazynTowary.Dodaj(dto, entity.RequestId);
                }
            }
            // Returns the number of input entities, found by enumerating entities a second time,
            // not a count confirmed by the API.
            return entities.Count();
        }
    }
}
