/*
 * Reads and writes order positions through the remote API. GetList builds a lazy list around
 * PozycjeLista. Get loads one position card, applies user fields and maps it. It throws when the
 * position is missing and records lookup text in ListLookupManager. Upsert sorts positions with
 * IsInVendo: new ones are added one call at a time, and the rest are updated one call at a time.
 * GetDisplays fetches display data for many ids in a single call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vendo.API.DTO;
using Vendo.API.DTO.Bazowe;
using Allaren.Data.Integration;
using Allaren.Data.Integration.Helpers;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Models.Orders;
using TalteZa.Modules.UserFields;
using Allaren.UI;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.Orders
{
    public class OrderPositionOnlineRepository : Repository<OrderPosition>, IOrderPositionRepository
    {
        /// <summary>
        /// Reports pozycja_zlecenia as the record data type of this repository.
        /// </summary>
        public override Allaren.API.DTO.TypDanychRekordu? DataType => Allaren.API.DTO.TypDanychRekordu.pozycja_zlecenia;

        public IList<OrderPositionListItemModel> GetList(int? orderId = default(int?), int? parentOrderPositionId = default(int?), string searchFilter = null)
        {
            var query = VendoQueryHelper.GetOrderPositionsListQuery(orderId, parentOrderPositionId, searchFilter);

            // The list is built from the query, a fetch delegate that forwards the query and the
            // secret to PozycjeLista, and a mapper; when the API is called is decided inside
            // VendoApiLazyList.
            return VendoApiLazyList.Create(
                query,
                (x, secret) => ProfileManager.Instance.Api.VendoUserContext.BazoweZlecenia.PozycjeLista(x, secret),
                VendoMapper.ReadOrderPositionListItemModel);
        }

        public override OrderPosition Get(params object[] key)
        {
            var id = (int)key[0];

            var query = VendoQueryHelper.GetOrderPositionCardQuery(new[] { id });

            // UserFields(this) is applied to the API result before any record is mapped.
            var apiResult = ProfileManager.Instance.Api.VendoUserContext.BazoweZlecenia.PozycjeLista(query).UserFields(this);

            var entity = VendoMapper.ReadOrderPosition(apiResult.Rekordy.FirstOrDefault());

            // A missing position raises an exception carrying the id, whereas
            // ResourceOnlineRepository.Get returns null in that case.
            if (entity == null)
                throw new Exception($"Nie znaleziono pozycji zlecenia o ID {id}");

            // Stores ArticleCode under the article id as Artykul, and the position's ToString text
            // under its Id as ZleceniePrzyjecieWydanie.
            ListLookupManager.Set(TypDanychRekordu.Artykul, entity.ArticleId, entity.ArticleCode);
            ListLookupManager.Set(TypDanychRekordu.ZleceniePrzyjecieWydanie, entity.Id, entity.ToString());

            return entity;
        }

        public override int Upsert(IEnumerable<OrderPosition> entities)
        {
            // An empty input returns 0 before any API call is made.
            if (!entities.Any()) return 0;

            // The new positions are materialized so that Except below can exclude those same
            // instances.
            var newPositionsList = entities.Where(x => !x.IsInVendo()).ToList();

            if (newPositionsList.Count > 0)
                foreach (var newPosition in newPositionsList)
                {
                    ProfileManager.Instance.Api.VendoUserContext.ProdukcjaZlecenie
                        .DodajPozycjeZlecenia(VendoMapper.CreateProductionOrderPosition(newPosition));
                }

            // Except also drops duplicates, so an instance listed twice is updated only once.
            if (entities.Except(newPositionsList).ToList().Count > 0)
                foreach (var positions in entities.Except(newPositionsList))
                {
                    ProfileManager.Instance.Api.VendoUserContext.ProdukcjaZlecenie
                        .AktualizujPozycjeZlecenia(VendoMapper.UpdateProductionOrderPosition(positions));
                }

            // Counts the input entities, not the API calls: 3 new plus 2 existing positions return
            // 5.
            return entities.Count();
        }

        public override bool Delete(OrderPosition entity)
        {
            throw new NotImplementedException();
        }

        public OrderPosition[] GetDisplays(params object[] keys)
        {
            // Every key must be a boxed int, or Cast throws InvalidCastException when ToArray
            // enumerates it.
            var query = VendoQueryHelper.GetOrderPositionDisplayQuery(keys.Cast<int>().ToArray());

            var result = ProfileManager.Instance.Api.VendoUserContext.BazoweZlecenia.PozycjeLista(query);

            return result.Rekordy.Select(VendoMapper.ReadOrderPositionDisplay).ToArray();
        }
    }
}
