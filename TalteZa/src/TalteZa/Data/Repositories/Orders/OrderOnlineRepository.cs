/*
 * Reads and writes orders through a remote API. Every operation picks, from EOrderType, one of
 * four endpoints on ProfileManager.Instance.Api.VendoUserContext: CRMProcesy, CRMProjekty,
 * SerwisZlecenia or ProdukcjaZlecenie. BazoweZlecenia serves queries that span all types.
 * VendoQueryHelper builds the queries and VendoMapper converts DTOs in both directions, so this
 * class only chooses the endpoint, query and mapper. The untyped Get first asks BazoweZlecenia for
 * a record's type and then hands off to the typed Get, which also stores id-to-name pairs in
 * ListLookupManager.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using ELMEVEX;

using Allaren.Data.Integration;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Modules.UserFields;
using TalteZa.Models.CRM;
using TalteZa.Models.Orders;
using TalteZa.Entities;
using TalteZa.Data.Settings;
using TalteZa.UI;
using Allaren.UI;

using Allaren.Logic;

namespace TalteZa.Data.Repositories.Orders
{
    public class OrderOnlineRepository : Repository<Order>, IOrderRepository
    {
        /// <summary>
        /// Fixed record type `Zlecenie` exposed through the base Repository's DataType, whatever
        /// EOrderType an individual order has.
        /// </summary>
        public override Allaren.API.DTO.TypDanychRekordu? DataType => Allaren.API.DTO.TypDanychRekordu.Zlecenie;

        public IList<OrderListItemModel> GetOrdersList(EOrderType? type, string searchFilter = null, OrderListFilter filter = null)
        {
            // An explicit type wins over the filter's. For example, type null with
            // filter.EOrderType = Service takes the service branch, while type Project ignores
            // whatever the filter holds.
            type = type ?? filter?.EOrderType;

            // With no type from either source, the list comes from BazoweZlecenia, which is
            // queried without restricting the type. Note that GetOrdersListSortSettings is still
            // called here, with a null type.
            if (type.HasValue == false)
                return VendoApiLazyList.Create(
                    VendoQueryHelper.GetOrderListQuery<Vendo.API.DTO.Bazowe.ZlecenieZapytanieDTO>(searchFilter, filter, SettingsManager.Current.GetOrdersListSortSettings(type)),
                    ProfileManager.Instance.Api.VendoUserContext.BazoweZlecenia.Lista,
                    VendoMapper.ReadOrderListItemModel);

            switch (type.Value)
            {
                case EOrderType.Process:
                    // Each branch passes the endpoint's Lista method itself, not its result, to
                    // VendoApiLazyList.Create, together with the typed query and the matching row
                    // mapper. The query type, endpoint and mapper in a branch must belong to the
                    // same order kind.
                    return VendoApiLazyList.Create(
                        VendoQueryHelper.GetOrderListQuery<Vendo.API.DTO.CRM.ProcesZapytanieDTO>(searchFilter, filter, SettingsManager.Current.GetOrdersListSortSettings(type)),
                        ProfileManager.Instance.Api.VendoUserContext.CRMProcesy.Lista,
                        VendoMapper.ReadProcessOrderListItem);

                case EOrderType.Project:
                    return VendoApiLazyList.Create(
                        VendoQueryHelper.GetOrderListQuery<Vendo.API.DTO.CRM.ProjektZapytanieDTO>(searchFilter, filter, SettingsManager.Current.GetOrdersListSortSettings(type)),
                        ProfileManager.Instance.Api.VendoUserContext.CRMProjekty.Lista,
                        VendoMapper.ReadProjectOrderListItem);

                case EOrderType.Service:
                    return VendoApiLazyList.Create(
                        VendoQueryHelper.GetOrderListQuery<Vendo.API.DTO.Serwis.ZlecenieSerwisoweZapytanieDTO>(searchFilter, filter, SettingsManager.Current.GetOrdersListSortSettings(type)),
                        ProfileManager.Instance.Api.VendoUserContext.SerwisZlecenia.Lista,
                        VendoMapper.ReadServiceOrderListItem);

                case EOrderType.Production:
                    return VendoApiLazyList.Create(
                        VendoQueryHelper.GetOrderListQuery<Vendo.API.DTO.Produkcja.ZlecenieProdukcyjneZapytanieDTO>(searchFilter, filter, SettingsManager.Current.GetOrdersListSortSettings(type)),
                        ProfileManager.Instance.Api.VendoUserContext.ProdukcjaZlecenie.Lista,
                        VendoMapper.ReadProductionOrderListItem);

                // Reached only by an EOrderType value outside the four handled ones. A null type
                // never gets here because it returned above.
                default:
                    throw new NotImplementedException();
            }
        }

        public OrderSummaryModel GetSummary(EOrderType? type, string searchFilter = null, OrderListFilter filter = null)
        {
            // Same fallback as GetOrdersList. Unlike the list, the summary query is built without
            // sort settings.
            type = type ?? filter?.EOrderType;

            if (type.HasValue == false)
            {
                // Lista is called at once here, with null as its second argument. The summary
                // totals come from result.Podsumowanie and the record count from
                // result.Cursor.LiczbaWszystkichRekordow, both on the single response.
                var result = ProfileManager.Instance.Api.VendoUserContext.BazoweZlecenia.Lista(
                    VendoQueryHelper.GetOrderSummaryQuery<Vendo.API.DTO.Bazowe.ZlecenieZapytanieDTO>(searchFilter, filter),
                    null);

                return VendoMapper.ReadOrderSummaryModel(result.Podsumowanie, result.Cursor.LiczbaWszystkichRekordow);
            }

            switch (type.Value)
            {
                case EOrderType.Process:
                    {
                        var result = ProfileManager.Instance.Api.VendoUserContext.CRMProcesy.Lista(
                            VendoQueryHelper.GetOrderSummaryQuery<Vendo.API.DTO.CRM.ProcesZapytanieDTO>(searchFilter, filter),
                            null);

                        return VendoMapper.ReadProcessOrderSummaryModel(result.Podsumowanie, result.Cursor.LiczbaWszystkichRekordow);
                    }

                case EOrderType.Project:
                    {
                        var result = ProfileManager.Instance.Api.VendoUserContext.CRMProjekty.Lista(
                            VendoQueryHelper.GetOrderSummaryQuery<Vendo.API.DTO.CRM.ProjektZapytanieDTO>(searchFilter, filter),
                            null);

                        return VendoMapper.ReadProjectOrderSummaryModel(result.Podsumowanie, result.Cursor.LiczbaWszystkichRekordow);
                    }

                case EOrderType.Service:
                    {
                        var result = ProfileManager.Instance.Api.VendoUserContext.SerwisZlecenia.Lista(
                            VendoQueryHelper.GetOrderSummaryQuery<Vendo.API.DTO.Serwis.ZlecenieSerwisoweZapytanieDTO>(searchFilter, filter),
                            null);

                        return VendoMapper.ReadServiceOrderSummaryModel(result.Podsumowanie, result.Cursor.LiczbaWszystkichRekordow);
                    }

                case EOrderType.Production:
                    {
                        var result = ProfileManager.Instance.Api.VendoUserContext.ProdukcjaZlecenie.Lista(
                            VendoQueryHelper.GetOrderSummaryQuery<Vendo.API.DTO.Produkcja.ZlecenieProdukcyjneZapytanieDTO>(searchFilter, filter),
                            null);

                        return VendoMapper.ReadProductionOrderSummaryModel(result.Podsumowanie, result.Cursor.LiczbaWszystkichRekordow);
                    }

                default:
                    // Throws for the same unhandled enum values as GetOrdersList.
                    throw new NotImplementedException();
            }
        }

        public Order Get(EOrderType type, params object[] key)
        {
            // Only key[0] is used, and it must be a boxed int. An empty array throws
            // IndexOutOfRangeException and any other type throws InvalidCastException.
            var id = (int)key[0];

            if (type == EOrderType.Process)
            {
                // The card query asks for a single id. UserFields is applied to the whole
                // response, with this repository passed in, before the first record is taken. An
                // empty result throws a plain Exception rather than returning null.
                var dto = ProfileManager.Instance.Api.VendoUserContext.CRMProcesy.Lista(
                    VendoQueryHelper.GetProcessCardQuery(id),
                    null)
                    .UserFields<Vendo.API.DTO.CRM.ProcesDTO, Allaren.API.DTO.CRM.ProcesPodsumowanieDTO, Order>(this)
                    .Rekordy
                    .FirstOrDefault() ?? throw new Exception($"Nie znaleziono procesu o ID {id}");

                // The customer name is stored only when there is a customer id. The order id is
                // stored with its number in every branch, including those with no customer.
                if (dto.KlientID != null)
                    ListLookupManager.Set(Allaren.API.DTO.TypDanychRekordu.Kontrahent, dto.KlientID, dto.Klient1Nazwa);

                ListLookupManager.Set(Allaren.API.DTO.TypDanychRekordu.ZlecenieIdentyfikator, dto.ID, dto.ZlecenieNumer);

                return VendoMapper.ReadProcessOrder(dto);
            }
            else if (type == EOrderType.Project)
            {
                var dto = ProfileManager.Instance.Api.VendoUserContext.CRMProjekty.Lista(
                    VendoQueryHelper.GetProjectCardQuery(id),
                    null)
                    .UserFields<Vendo.API.DTO.CRM.ProjektDTO, Allaren.API.DTO.CRM.ProjektPodsumowanieDTO, Order>(this)
                    .Rekordy
                    .FirstOrDefault() ?? throw new Exception($"Nie znaleziono projektu o ID {id}");

                if (dto.KlientID != null)
                    ListLookupManager.Set(Allaren.API.DTO.TypDanychRekordu.Kontrahent, dto.KlientID, dto.Klient1Nazwa);

                ListLookupManager.Set(Allaren.API.DTO.TypDanychRekordu.ZlecenieIdentyfikator, dto.ID, dto.ZlecenieNumer);

                return VendoMapper.ReadProjectOrder(dto);
            }
            else if (type == EOrderType.Service)
            {
                var dto = ProfileManager.Instance.Api.VendoUserContext.SerwisZlecenia.Lista(
                    VendoQueryHelper.GetServiceOrderCardQuery(id),
                    null)
                    .UserFields<Vendo.API.DTO.Serwis.ZlecenieSerwisoweDTO, Allaren.API.DTO.Serwis.ZlecenieSerwisowePodsumowanieDTO, Order>(this)
                    .Rekordy
                    .FirstOrDefault() ?? throw new Exception($"Nie znaleziono zlecenia serwisowego o ID {id}");

                // The customer id field differs by type: KlientID for processes and projects,
                // ZlecajacyID here, Klient1ID for production. Every branch reads the name from
                // Klient1Nazwa.
                if (dto.ZlecajacyID != null)
                    ListLookupManager.Set(Allaren.API.DTO.TypDanychRekordu.Kontrahent, dto.ZlecajacyID, dto.Klient1Nazwa);

                ListLookupManager.Set(Allaren.API.DTO.TypDanychRekordu.ZlecenieIdentyfikator, dto.ID, dto.ZlecenieNumer);

                // The array is built before FirstNotNullOrEmpty runs, so ArticleRepository.Get is
                // called for every non-null ModelID even when TowarNazwa already has a value. The
                // When guard skips the lookup entry if both names are null or empty.
                if (dto.ModelID != null)
                    new[] { dto.TowarNazwa, UnitOfWork.Instance.ArticleRepository.Get(dto.ModelID.Value)?.Name }
                        .FirstNotNullOrEmpty()
                        .When(x => !string.IsNullOrEmpty(x), x => ListLookupManager.Set(Allaren.API.DTO.TypDanychRekordu.Towar, dto.ModelID.Value, x));

                return VendoMapper.ReadServiceOrder(dto);
            }
            else if (type == EOrderType.Production)
            {
                var dto = ProfileManager.Instance.Api.VendoUserContext.ProdukcjaZlecenie.Lista(
                    VendoQueryHelper.GetProductionOrderCardQuery(id),
                    null)
                    .UserFields<Vendo.API.DTO.Produkcja.ZlecenieProdukcyjneDTO, Allaren.API.DTO.Produkcja.ZlecenieProdukcyjnePodsumowanieDTO, Order>(this)
                    .Rekordy
                    .FirstOrDefault() ?? throw new Exception($"Nie znaleziono zlecenia produkcyjnego o ID {id}");

                // The production branch does no product lookup, unlike the service branch.
                if (dto.Klient1ID != null)
                    ListLookupManager.Set(Allaren.API.DTO.TypDanychRekordu.Kontrahent, dto.Klient1ID, dto.Klient1Nazwa);

                ListLookupManager.Set(Allaren.API.DTO.TypDanychRekordu.ZlecenieIdentyfikator, dto.ID, dto.ZlecenieNumer);

                return VendoMapper.ReadProductionOrder(dto);
            }
            else
                throw new NotSupportedException("Nie wspierany rodzaj zlecenia");
        }

        /// <summary>
        /// Unlike the typed overload, a missing order returns null instead of throwing. The id is
        /// read the same way, from key[0] as a boxed int.
        /// </summary>
        public override Order Get(params object[] key)
        {
            var id = (int)key[0];

            var orderTypeDetails = ProfileManager.Instance.Api.VendoUserContext.BazoweZlecenia.Lista(
                          VendoQueryHelper.GetOrderTypeInfoQuery(id),
                          null)
                    .Rekordy
                    .FirstOrDefault();

            if (orderTypeDetails == null)
                return null;

            // Typ is nullable. A record that comes back without a type throws
            // InvalidOperationException from .Value.
            return Get(orderTypeDetails.Typ.Value, id);
        }

        /// <summary>
        /// Each entity's IsInVendo result decides its path. If true, the entity is mapped to an
        /// update DTO and sent to Aktualizuj; if false, it is mapped to a create DTO, sent to
        /// Dodaj, and the returned ID is written back to entity.Id.
        /// </summary>
        public override int Upsert(IEnumerable<Order> entities)
        {
            foreach (var entity in entities)
            {
                if (entity.IsInVendo())
                {
                    if (entity.EType == EOrderType.Process)
                    {
                        ProfileManager.Instance.Api.VendoUserContext.CRMProcesy.Aktualizuj(
                            VendoMapper.UpdateProcessOrder(entity),
                            null);
                    }
                    else if (entity.EType == EOrderType.Project)
                    {
                        ProfileManager.Instance.Api.VendoUserContext.CRMProjekty.Aktualizuj(
                            VendoMapper.UpdateProjectOrder(entity),
                            null);
                    }
                    else if (entity.EType == EOrderType.Service)
                    {
                        ProfileManager.Instance.Api.VendoUserContext.SerwisZlecenia.Aktualizuj(
                            VendoMapper.UpdateServiceOrder(entity),
                            null);
                    }
                    else if (entity.EType == EOrderType.Production)
                    {
                        ProfileManager.Instance.Api.VendoUserContext.ProdukcjaZlecenie.Aktualizuj(
                            VendoMapper.UpdateProductionOrder(entity),
                            null);
                    }
                    else
                        throw new Exception("Unsupported order type");
                }
                else
                {
                    if (entity.EType == EOrderType.Process)
                    {
                        // Writing the returned ID back is what links the in-memory entity to the
                        // new remote record for later calls.
                        entity.Id = ProfileManager.Instance.Api.VendoUserContext.CRMProcesy.Dodaj(
                            VendoMapper.CreateProcessOrder(entity),
                            null).ID;
                    }
                    else if (entity.EType == EOrderType.Project)
                    {
                        entity.Id = ProfileManager.Instance.Api.VendoUserContext.CRMProjekty.Dodaj(
                            VendoMapper.CreateProjectOrder(entity),
                            null).ID;
                    }
                    else if (entity.EType == EOrderType.Service)
                    {
                        entity.Id = ProfileManager.Instance.Api.VendoUserContext.SerwisZlecenia.Dodaj(
                            VendoMapper.CreateServiceOrder(entity),
                            null).ID;
                    }
                    else if (entity.EType == EOrderType.Production)
                    {
                        entity.Id = ProfileManager.Instance.Api.VendoUserContext.ProdukcjaZlecenie.Dodaj(
                            VendoMapper.CreateProductionOrder(entity),
                            null).ID;
                    }
                    else
                        throw new Exception("Unsupported order type");
                }
            }

            // The sequence is enumerated a second time to count it, so a lazily built sequence is
            // evaluated again. The count is the number of inputs, not a count confirmed by the
            // API.
            return entities.Count();
        }

        /// <summary>
        /// Only the ID is filled in on each type's update DTO before it goes to Usun. An entity
        /// whose Id is null sends ID 0, because GetValueOrDefault returns 0.
        /// </summary>
        public override bool Delete(Order entity)
        {
            if (entity.EType == EOrderType.Process)
            {
                ProfileManager.Instance.Api.VendoUserContext.CRMProcesy.Usun(new Allaren.API.DTO.CRM.ProcesAktualizacjaDTO
                {
                    ID = entity.Id.GetValueOrDefault()
                }, null);
            }
            else if (entity.EType == EOrderType.Project)
            {
                ProfileManager.Instance.Api.VendoUserContext.CRMProjekty.Usun(new Allaren.API.DTO.CRM.ProjektAktualizacjaDTO
                {
                    ID = entity.Id.GetValueOrDefault()
                }, null);
            }
            else if (entity.EType == EOrderType.Service)
            {
                ProfileManager.Instance.Api.VendoUserContext.SerwisZlecenia.Usun(new Allaren.API.DTO.Serwis.ZlecenieSerwisoweAktualizacjaDTO
                {
                    ID = entity.Id.GetValueOrDefault()
                }, null);
            }
            else if (entity.EType == EOrderType.Production)
            {
                ProfileManager.Instance.Api.VendoUserContext.ProdukcjaZlecenie.Usun(new Allaren.API.DTO.Produkcja.ZlecenieProdukcyjneAktualizacjaDTO
                {
                    ID = entity.Id.GetValueOrDefault()
                }, null);
            }
            else
                throw new Exception("Unsupported order type");

            // Returns true whenever Usun returns normally, so failures show up only as exceptions.
            return true;
        }

        public Order[] GetDisplays(params object[] keys)
        {
            // Every key must be a boxed int, or ToArray throws InvalidCastException. All ids go
            // out in one BazoweZlecenia query rather than one call per id.
            var ids = keys.Cast<int>().ToArray();

            var data = ProfileManager.Instance.Api.VendoUserContext.BazoweZlecenia.Lista(
                VendoQueryHelper.GetOrderDisplayQuery<Vendo.API.DTO.Bazowe.ZlecenieZapytanieDTO>(ids),
                null);

            // The result follows the returned records, not the input keys. Ids with no matching
            // record are simply absent, and the order of the output is whatever the API returns.
            return data.Rekordy.Select(VendoMapper.ReadOrderDisplay).ToArray();
        }
    }
}
