/*
 * Converts order, order-position, resource, document-kind and payment-form data between the API's
 * DTOs and the application's models and entities, in both directions. Read* methods turn an
 * incoming DTO into a list row or entity. Create* and Update* methods build the outgoing DTO from
 * an Order or OrderPosition entity. All methods are static and build a fresh object from their
 * arguments alone, so they can be called in any order. The Update* order methods read
 * model.Id.Value and need an entity that already has an Id; the Create* order methods send no ID.
 * User-field lists go through CreateUserFields or UpdateUserFieldValue, helpers of the same class.
 */
using System.Linq;
using System.Collections.Generic;
using Allaren.API.DTO.Dokumenty;
using Allaren.API.DTO.PolaUzytkownika;
using Allaren.API.DTO.Serwis;
using TalteZa.Entities;
using TalteZa.Models.Orders;
using ModelResourceListItem = TalteZa.Models.Orders.ResourceListItemModel;
using Produkcja = Allaren.API.DTO.Produkcja;
using Utils = Allaren.API.DTO.Bazowe;

namespace TalteZa.Data.Integration
{
    public static partial class VendoMapper
    {
        #region Orders

        /// <summary>
        /// Builds a CRM list row from a production order. A missing ID becomes 0. The supervisor is
        /// OdpowiedzialnyID, or KierownikID when that is null. StanRealizacji is cast straight to
        /// OrderRealizationState, so the two enums must share numeric values. Type is always
        /// Production, whatever the DTO holds.
        /// </summary>
        public static TalteZa.Models.CRM.OrderListItemModel ReadProductionOrderListItem(Vendo.API.DTO.Produkcja.ZlecenieProdukcyjneDTO dto)
        {
            return new TalteZa.Models.CRM.OrderListItemModel
            {
                Id = dto.ID ?? 0, Number = dto.ZlecenieNumer, ClientName = dto.Klient1Nazwa,
                StartDate = dto.DataCzasRozpoczecia, Type = EOrderType.Production,
                SupervisorId = dto.OdpowiedzialnyID ?? dto.KierownikID, SupervisorName = dto.PracownikImieNazwisko,
                RealizationState = (OrderRealizationState?) dto.StanRealizacji,
                StatusName = dto.StatusNazwa, OrderKindId = dto.RodzajZleceniaID
            };
        }

        /// <summary>
        /// Wraps an API summary in OrderSummaryModel. recordCount comes from the caller, not from
        /// the DTO, and the three state counters are copied as they are. The four Read*SummaryModel
        /// methods below map the other order kinds' summary DTOs the same way, so a change to
        /// OrderSummaryModel must be repeated in all five.
        /// </summary>
        public static OrderSummaryModel ReadOrderSummaryModel(Allaren.API.DTO.Bazowe.ZleceniePodsumowanieDTO dto, int recordCount) => 
            new OrderSummaryModel() 
            { 
                RecordCount = recordCount,
                InRealizationCount = dto.LiczbaWRealizacji, 
                ExecutedCount = dto.LiczbaWykonanych, 
                CanceledCount = dto.LiczbaAnulowanych 
            };

        public static OrderSummaryModel ReadProcessOrderSummaryModel(Allaren.API.DTO.CRM.ProcesPodsumowanieDTO dto, int recordCount) =>
            new OrderSummaryModel() 
            {
                RecordCount = recordCount, 
                InRealizationCount = dto.LiczbaWRealizacji, 
                ExecutedCount = dto.LiczbaWykonanych, 
                CanceledCount = dto.LiczbaAnulowanych
            };

        public static OrderSummaryModel ReadProjectOrderSummaryModel(Allaren.API.DTO.CRM.ProjektPodsumowanieDTO dto, int recordCount) =>
            new OrderSummaryModel() 
            { 
                RecordCount = recordCount,
                InRealizationCount = dto.LiczbaWRealizacji, 
                ExecutedCount = dto.LiczbaWykonanych, 
                CanceledCount = dto.LiczbaAnulowanych 
            };

        public static OrderSummaryModel ReadServiceOrderSummaryModel(Allaren.API.DTO.Serwis.ZlecenieSerwisowePodsumowanieDTO dto, int recordCount) => 
            new OrderSummaryModel()
            { 
                RecordCount = recordCount,
                InRealizationCount = dto.LiczbaWRealizacji,
                ExecutedCount = dto.LiczbaWykonanych,
                CanceledCount = dto.LiczbaAnulowanych 
            };

        public static OrderSummaryModel ReadProductionOrderSummaryModel(Allaren.API.DTO.Produkcja.ZlecenieProdukcyjnePodsumowanieDTO dto, int recordCount) =>
            new OrderSummaryModel()
            {
                RecordCount = recordCount,
                InRealizationCount = dto.LiczbaWRealizacji,
                ExecutedCount = dto.LiczbaWykonanych,
                CanceledCount = dto.LiczbaAnulowanych
            };

        /// <summary>
        /// Builds the new-project DTO. SupervisorId fills both PracownikID and KierownikID. Unlike
        /// the process and service variants, ProjectName is sent and Description is not.
        /// </summary>
        public static Allaren.API.DTO.CRM.ProjektNowyDTO CreateProjectOrder(Order model) =>
            new Allaren.API.DTO.CRM.ProjektNowyDTO()
            {
                KlientID = model.ClientId,
                DataCzasRozpoczecia = model.StartDate,
                DataTerminZakonczenia = model.EndDate,
                NazwaProjektu = model.ProjectName,
                PracownikID = model.SupervisorId,
                KierownikID = model.SupervisorId,
                RodzajProjektuID = model.OrderKindId,
            };

        /// <summary>
        /// Builds the new-process DTO. SupervisorId is written to two employee fields and
        /// OrderKindId to both RodzajID and RodzajProcesuID, so each pair always carries the same
        /// value.
        /// </summary>
        public static Allaren.API.DTO.CRM.ProcesNowyDTO CreateProcessOrder(Order model) =>
            new Allaren.API.DTO.CRM.ProcesNowyDTO()
            {
                KlientID = model.ClientId,
                DataCzasRozpoczecia = model.StartDate,
                DataTerminZakonczenia = model.EndDate,
                Opis = model.Description,
                PracownikID = model.SupervisorId,
                OdpowiedzialnyID = model.SupervisorId,
                RodzajID = model.OrderKindId,
                RodzajProcesuID = model.OrderKindId
            };

        /// <summary>
        /// Builds the new service-order DTO. The client goes to ZlecajacyID, and ClosingDate, not
        /// EndDate, fills DataTerminZakonczenia. When ServiceOrderType is null the type defaults to
        /// ZlecenieSerwisoweTyp.Realizacja. Otherwise the int is cast to the enum with no range
        /// check, so a stored 2 becomes whichever member has the value 2.
        /// </summary>
        public static Allaren.API.DTO.Serwis.ZlecenieSerwisoweNoweDTO CreateServiceOrder(Order model) =>
            new ZlecenieSerwisoweNoweDTO()
            {
                ZlecajacyID = model.ClientId,
                DataRozpoczeciaRealizacji = model.StartDate,
                DataZakonczeniaRealizacji = model.EndDate,
                Opis = model.Description,
                ObiektID = model.ObjectId,
                ModelID = model.ModelId,
                DataTerminZakonczenia = model.ClosingDate,
                Miejsce = model.Place,
                Kontakt = model.Contact,
                TypZleceniaSerwisowego = (Utils.ZlecenieSerwisoweTyp) (model.ServiceOrderType ?? (int) Utils.ZlecenieSerwisoweTyp.Realizacja),
                OdpowiedzialnyID = model.SupervisorId,
                OpisKoncowy = model.FinalDescription,
                RodzajZleceniaID = model.OrderKindId
            };

        /// <summary>
        /// Builds the new production-order DTO. The client goes to OdbiorcaID, and, as in the other
        /// Create methods, supervisor and kind are each duplicated into two fields.
        /// </summary>
        public static Produkcja.ZlecenieProdukcyjneNoweDTO CreateProductionOrder(Order model) =>
            new Produkcja.ZlecenieProdukcyjneNoweDTO()
            {
                OdbiorcaID = model.ClientId,
                DataCzasRozpoczecia = model.StartDate,
                DataTerminZakonczenia = model.EndDate,
                Opis = model.Description,
                PracownikID = model.SupervisorId,
                OdpowiedzialnyID = model.SupervisorId,
                RodzajID = model.OrderKindId,
                RodzajZleceniaID = model.OrderKindId
            };

        /// <summary>
        /// Builds the project update DTO. model.Id.Value throws InvalidOperationException when Id
        /// is null, so the order must already have an Id. UserFields must be non-null because
        /// Select is called on it directly. Every field is sent, not only the editable ones that
        /// CreateUserFields would keep.
        /// </summary>
        public static Allaren.API.DTO.CRM.ProjektAktualizacjaDTO UpdateProjectOrder(Order model) =>
            new Allaren.API.DTO.CRM.ProjektAktualizacjaDTO()
            {
                ID = model.Id.Value,
                KlientID = model.ClientId,
                DataCzasRozpoczecia = model.StartDate,
                DataTerminZakonczenia = model.EndDate,
                NazwaProjektu = model.ProjectName,
                PracownikID = model.SupervisorId,
                KierownikID = model.SupervisorId,
                PolaUzytkownika = model.UserFields.Select(UpdateUserFieldValue).ToArray(),
                RodzajProjektuID = model.OrderKindId,
            };

        /// <summary>
        /// Follows the same rules as UpdateProjectOrder: Id must be set, and UserFields must be
        /// non-null and is sent unfiltered. Here OrderKindId goes only to RodzajProcesuID, while
        /// CreateProcessOrder also fills RodzajID.
        /// </summary>
        public static Allaren.API.DTO.CRM.ProcesAktualizacjaDTO UpdateProcessOrder(Order model) =>
            new Allaren.API.DTO.CRM.ProcesAktualizacjaDTO()
            {
                ID = model.Id.Value,
                KlientID = model.ClientId,
                DataCzasRozpoczecia = model.StartDate,
                DataTerminZakonczenia = model.EndDate,
                Opis = model.Description,
                PracownikID = model.SupervisorId,
                OdpowiedzialnyID = model.SupervisorId,
                PolaUzytkownika = model.UserFields.Select(UpdateUserFieldValue).ToArray(),
                RodzajProcesuID = model.OrderKindId
            };

        /// <summary>
        /// Builds the service-order update DTO; Id must be set. User fields pass through
        /// CreateUserFields, so a null or empty list sends null and only editable fields are
        /// included. FinalDescription fills both OpisKoncowy and OpisWykonania.
        /// </summary>
        public static Allaren.API.DTO.Serwis.ZlecenieSerwisoweAktualizacjaDTO UpdateServiceOrder(Order model) =>
            new Allaren.API.DTO.Serwis.ZlecenieSerwisoweAktualizacjaDTO()
            {
                ID = model.Id.Value,
                ZlecajacyID = model.ClientId,
                DataRozpoczeciaRealizacji = model.StartDate,
                DataZakonczeniaRealizacji = model.EndDate,
                Opis = model.Description,
                ObiektID = model.ObjectId,
                ModelID = model.ModelId,
                DataTerminZakonczenia = model.ClosingDate,
                Miejsce = model.Place,
                Kontakt = model.Contact,
                PolaUzytkownika = CreateUserFields(model.UserFields),
                PracownikID = model.SupervisorId,
                OdpowiedzialnyID = model.SupervisorId,
                OpisKoncowy = model.FinalDescription,
                OpisWykonania = model.FinalDescription,
                RodzajID = model.OrderKindId,
                RodzajZleceniaID = model.OrderKindId
            };

        /// <summary>
        /// Builds the production-order update DTO. It has the same Id precondition and the same
        /// CreateUserFields filtering as UpdateServiceOrder.
        /// </summary>
        public static Produkcja.ZlecenieProdukcyjneAktualizacjaDTO UpdateProductionOrder(Order model) =>
            new Produkcja.ZlecenieProdukcyjneAktualizacjaDTO()
            {
                ID = model.Id.Value,
                OdbiorcaID = model.ClientId,
                DataCzasRozpoczecia = model.StartDate,
                DataTerminZakonczenia = model.EndDate,
                Opis = model.Description,
                PolaUzytkownika = CreateUserFields(model.UserFields),
                PracownikID = model.SupervisorId,
                OdpowiedzialnyID = model.SupervisorId,
                RodzajID = model.OrderKindId,
                RodzajZleceniaID = model.OrderKindId
            };

        #endregion // Orders
        #region Resources

        /// <summary>
        /// Builds a short resource list row holding only ID, name and serial number.
        /// </summary>
        public static ModelResourceListItem ReadResourceListeItem(Allaren.API.DTO.Program.Zasoby.ZasobDTO dto) =>
            new Lite.Models.Orders.ResourceListItemModel() { Id = dto.ID, Name = dto.Nazwa, SerialNumber = dto.NumerSeryjny };

        /// <summary>
        /// Builds the full resource entity; RodzajID is stored as Kind without conversion.
        /// </summary>
        public static Resource ReadResource(Allaren.API.DTO.Program.Zasoby.ZasobDTO dto) =>
            new Resource()
            {
                Id = dto.ID, ClientID = dto.KlientID, Code = dto.Kod, Description = dto.Opis,
                Kind = dto.RodzajID, Name = dto.Nazwa, SerialNumber = dto.NumerSeryjny
            };

        #endregion // Resources
        #region Order Positions

        /// <summary>
        /// Builds a list row for an order position; a null Ilosc gives a Quantity of 0.
        /// </summary>
        public static OrderPositionListItemModel ReadOrderPositionListItemModel(Allaren.API.DTO.Bazowe.ZleceniePozycjaDTO model) =>
            new OrderPositionListItemModel()
            {
                Code = model.Kod,
                Name = model.Nazwa,
                Id = model.ID,
                OrderId = model.ZlecenieID,
                Quantity = model.Ilosc ?? 0,
                StructureOrderNumber = model.LPStruktury,
                ArticleCode = model.TowarKod,
                ArticleUnitId = model.TowarJednostkaID,
                Deadline = model.DataRealizacji
            };

        /// <summary>
        /// Builds a light entity: only Id, Code and Name are filled, and every other OrderPosition
        /// member stays at its default.
        /// </summary>
        public static OrderPosition ReadOrderPositionDisplay(Allaren.API.DTO.Bazowe.ZleceniePozycjaDTO dto) =>
            new OrderPosition() { Id = dto.ID, Code = dto.Kod, Name = dto.Nazwa };

        /// <summary>
        /// Builds the full position entity. TypZlecenia and RodzajPozycjiZlecenia are stored as
        /// plain ints. User fields are null when the DTO has none. Otherwise each value is read
        /// with the position's own ID and the PozycjaZlecenia record type, which ties it to this
        /// position.
        /// </summary>
        public static TalteZa.Entities.OrderPosition ReadOrderPosition(Allaren.API.DTO.Bazowe.ZleceniePozycjaDTO dto) =>
            new OrderPosition() 
            {
                OrderType = (int) dto.TypZlecenia, Code = dto.Kod, Id = dto.ID,
                Name = dto.Nazwa, ArticleId = dto.TowarID, 
                ConstructionStructureType = (int) dto.RodzajPozycjiZlecenia,
                Description = dto.Opis, ParentPositionConverter = dto.PrzelicznikDoPozycjiNadrzednej,
                Deadline = dto.DataRealizacji, SupervisorId = dto.OdpowiedzialnyID, 
                Quantity = dto.Ilosc, ArticleUnitId = dto.TowarJednostkaID,
                StructureOrderNumber = dto.LPStruktury, MaterialId = dto.MaterialGlownyID,
                DimensionX = dto.WymiarX, DimensionY = dto.WymiarY, DimensionZ = dto.WymiarZ,
                SurplusX = dto.NarzutX, SurplusY = dto.NarzutY, SurplusZ = dto.NarzutZ,
                ParentPositionId = dto.PozycjaNadrzednaID, OrderId = dto.ZlecenieID,
                ParentPositionCode = dto.PozycjaNadrzednaKod,
                UserFields = dto.PolaUzytkownika?.Select(x => ReadUserFieldValue(x, dto.ID, Allaren.API.DTO.TypDanychRekordu.PozycjaZlecenia)).ToArray()
            };

        /// <summary>
        /// Fills the fields shared by the new and update production-position DTOs; the new()
        /// constraint lets one initializer serve both types. ConstructionStructureType is cast from
        /// int back to the nullable enum, so null stays null. OrderType, ParentPositionCode,
        /// ArticleUnitId and StructureOrderNumber, which ReadOrderPosition fills, are not written
        /// back.
        /// </summary>
        public static TPozycjaZleceniaDTO CreateOrUpdateOrderPosition<TPozycjaZleceniaDTO>(TalteZa.Entities.OrderPosition entity) 
            where TPozycjaZleceniaDTO : Allaren.API.DTO.Bazowe.PozycjaZleceniaDTO, new() =>
            new TPozycjaZleceniaDTO()
            {
                // ID is copied as it is, so the new DTO also carries the entity's Id, including
                // null.
                ID = entity.Id,
                Nazwa = entity.Name,
                Kod = entity.Code,
                ZlecenieID = entity.OrderId,
                OdpowiedzialnyID = entity.SupervisorId,
                DataRealizacji = entity.Deadline,
                KlientID = entity.CustomerId,
                Opis = entity.Description,
                PrzelicznikDoPozycjiNadrzednej = entity.ParentPositionConverter,
                PozycjaNadrzedanaID = entity.ParentPositionId,
                RodzajPozycjiZlecenia = (Utils.StrukturaKonstrukcyjnaRodzaj?) entity.ConstructionStructureType,
                TowarID = entity.ArticleId,
                MaterialGlownyID = entity.MaterialId,
                Ilosc = entity.Quantity,
                WymiarX = entity.DimensionX,
                WymiarY = entity.DimensionY,
                WymiarZ = entity.DimensionZ,
                NarzutX = entity.SurplusX,
                NarzutY = entity.SurplusY,
                NarzutZ = entity.SurplusZ,
                PolaUzytkownika = CreateUserFields(entity.UserFields)
            };

        /// <summary>
        /// Update variant: fills the shared fields through CreateOrUpdateOrderPosition, then
        /// replaces ID.
        /// </summary>
        public static Allaren.API.DTO.Produkcja.PozycjaZleceniaProdukcyjnegoAktualizacjaDTO UpdateProductionOrderPosition(TalteZa.Entities.OrderPosition entity)
        {
            var dto = CreateOrUpdateOrderPosition<Allaren.API.DTO.Produkcja.PozycjaZleceniaProdukcyjnegoAktualizacjaDTO>(entity);
            // An entity without an Id yields ID 0 here.
            dto.ID = entity.Id.GetValueOrDefault();
            return dto;
        }

        /// <summary>
        /// Create variant: uses the shared mapping alone, with no extra fields.
        /// </summary>
        public static Allaren.API.DTO.Produkcja.PozycjaZleceniaProdukcyjnegoNowaDTO CreateProductionOrderPosition(TalteZa.Entities.OrderPosition entity) =>
            CreateOrUpdateOrderPosition<Allaren.API.DTO.Produkcja.PozycjaZleceniaProdukcyjnegoNowaDTO>(entity);

        #endregion // Order Positions

        /// <summary>
        /// Flattens a document kind into two positional arrays. Values are identified only by
        /// index, so reordering these entries changes which setting each index holds.
        /// LogicSettingsArray holds nine flags in the listed order. ValueSettingsArray holds three
        /// strings. The first is RealizacjaPrzez joined with commas, so elements 3 and 7 give
        /// "3,7"; it is null when RealizacjaPrzez is null or empty, because null?.Length &gt; 0 is
        /// false. The second is TrybCenIndywidualnych as a number, and the third is
        /// DomyslnaGrupaCenID as text.
        /// </summary>
        public static DocumentKind ReadDocumentKind(Allaren.API.DTO.Dokumenty.DokumentRodzajDTO dto) =>
            new DocumentKind()
            {
                Id = dto.ID, Code = dto.Kod, Name = dto.Nazwa,
                LogicSettingsArray = new bool[]
                {
                    dto.CzyMozeBycRealizowalny, 
                    dto.CzyUzywaCenIndywidualnych,
                    dto.CzyWielowalutowy,
                    dto.Klient2WedlugKlienta1,
                    dto.CzyWielomagazynowy,
                    dto.CzyCenyAutomatyczne,
                    dto.CzySprzedazowy,
                    dto.CzyKorzystaZCenyMinimalnej,
                    dto.CzyCenaBazowaJestCenaMinimalnaSprzedazy
                },
                ValueSettingsArray = new string[]
                { 
                    (dto.RealizacjaPrzez?.Length > 0) ? string.Join(",", dto.RealizacjaPrzez) : null,
                    ((int) dto.TrybCenIndywidualnych).ToString(),
                    dto.DomyslnaGrupaCenID.ToString()
                }
            };

        /// <summary>
        /// Copies the payment form's name and its seven flags one to one.
        /// </summary>
        public static TalteZa.Entities.PaymentForm ReadPaymentForm(Allaren.API.DTO.Dokumenty.FormaPlatnosciDTO dto) => 
            new TalteZa.Entities.PaymentForm()
            {
                Id = dto.ID,
                Name = dto.Nazwa,
                IsLikeCash = dto.OblugaJakGotowka,
                IsLikeWithdraw = dto.OblugaJakPobranie,
                IsLikePaymentCard = dto.OblugaJakKartaPlatnicza,
                IsPaymentDateAsDocumentDate = dto.DataPlatnosciJakDataDokumentu,
                IsBankRegister = dto.DlaRejestruBank,
                IsCashRegister = dto.DlaRejestruKasa,
                IsOtherRegister = dto.DlaRejestruInne
            };

    }
}
