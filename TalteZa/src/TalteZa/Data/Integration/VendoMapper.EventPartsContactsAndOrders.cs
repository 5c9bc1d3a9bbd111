/*
 * Maps Vendo API DTOs to and from TalteZa entities and list models for child events, event kinds,
 * mail, case procedures, event employees, event references, phone numbers, e-mail addresses,
 * orders and marketing campaign limits and members. Read methods build entities or list rows from
 * received DTOs, and Create and Update methods build the DTOs sent back. The four typed order
 * readers first run ReadOrder on the same DTO, which compiles because each typed DTO is a
 * ZlecenieDTO. They then overwrite or add the fields their order type carries. No method keeps
 * state or needs a call order.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Vendo.API.DTO;
using Vendo.API.DTO.Bazowe;
using Vendo.API.DTO.CRM;
using Vendo.API.DTO.Pliki;
using Vendo.API.DTO.PolaUzytkownika;
using Vendo.API.DTO.Produkcja;
using Vendo.API.DTO.Serwis;
using TalteZa.Entities;
using TalteZa.Models.CRM;
using TalteZa.Modules.CRM.Events.ViewModels;

namespace TalteZa.Data.Integration
{
    public static partial class VendoMapper
    {
        /// <summary>
        /// Builds a child-event row. The ordinal number and its prefix are kept apart, along with
        /// the parent event ID that ties the row to its parent.
        /// </summary>
        public static EventChildListItemModel ReadEventIChildListItem(ZdarzenieDTO dto)
        {
            return new EventChildListItemModel
            {
                Id = dto.ID,                
                Created = dto.DataCzasUtworzenia,
                EmployeeName = dto.WlascicielNazwa,
                Subject = dto.Temat,
                Description = dto.Opis,
                RealizationState = dto.StanRealizacji,
                OrdinalNumber = dto.LP,
                OrdinalNumberPrefix = dto.LpPrefix,
                ParentEventId = dto.ZdarzenieNadrzedneID
            };
        }

        /// <summary>
        /// The logic and value settings arrays are passed on as they are, without parsing.
        /// </summary>
        public static EventKind ReadEventKind(ZdarzenieRodzajDTO dto)
        {
            return new EventKind
            {
                Id = dto.ID,
                Code = dto.Kod,
                Name = dto.Nazwa,
                LogicSettingsArray = dto.UstawieniaLogiczne,
                ValueSettingsArray = dto.UstawieniaWartosciowe
            };
        }

        /// <summary>
        /// Reads a mail's header and HTML body. Addresses are written as "E (N)" when a name N
        /// exists, else as the bare e-mail E. This differs from ReadEvent, which writes "N
        /// &lt;E&gt;".
        /// </summary>
        public static Mail ReadMail(MailDTO dto)
        {
            var result = new Mail
            {
                Id = dto.ID,
                Topic = dto.Temat,
                HtmlContent = dto.TrescHtml
            };

            // Without a sender the From text stays null. Recipients have no such guard, so dto.Do
            // must not be null.
            if (dto.Od != null)
            {
                result.FromAddressName = !string.IsNullOrEmpty(dto.Od.Nazwa) ? dto.Od.Email + " (" + dto.Od.Nazwa + ")" : dto.Od.Email;
            }

            result.ToAddressName = string.Join(", ", dto.Do.Select(x => !string.IsNullOrEmpty(x.Nazwa) ? x.Email + " (" + x.Nazwa + ")" : x.Email));

            return result;
        }

        public static CaseProcedureModel ReadCaseProcedureListitem(ProceduraSprawyDTO dto)
        {
            return new CaseProcedureModel
            {
                Id = dto.ID,
                Code = dto.Kod,
                Name = dto.Nazwa
            };
        }

        /// <summary>
        /// Reads a sub-event assigned to an employee. ReadEventEmployeeListItemModel wraps this
        /// result for list use.
        /// </summary>
        public static EventEmployee ReadEventEmployee(PodzdarzenieZwracaneDTO dto)
        {
            return new EventEmployee
            {
                Id = dto.ID,
                Description = dto.Opis,
                Instruction = dto.Polecenie,
                EType = dto.Typ,
                ERealizationState = dto.StanRealizacji,
                EmployeeId = dto.PracownikID,
                EventId = dto.ZdarzenieID
            };
        }

        public static EventEmployeeListItemModel ReadEventEmployeeListItemModel(PodzdarzenieZwracaneDTO dto)
        {
            return new EventEmployeeListItemModel(ReadEventEmployee(dto));
        }

        /// <summary>
        /// A missing employee ID becomes 0. The realization state is sent only by
        /// UpdateEventEmployee, not here.
        /// </summary>
        public static PodzdarzenieNoweDTO CreateEventEmployee(EventEmployee model)
        {
            return new PodzdarzenieNoweDTO
            {
                PracownikID = model.EmployeeId.GetValueOrDefault(),
                ZdarzenieID = model.EventId,
                Opis = model.Description,
                Polecenie = model.Instruction,
                Typ = model.EType
            };
        }

        /// <summary>
        /// Same fields as CreateEventEmployee, plus the realization state.
        /// </summary>
        public static PodzdarzenieAktualizacjaDTO UpdateEventEmployee(EventEmployee model)
        {
            return new PodzdarzenieAktualizacjaDTO
            {
                PracownikID = model.EmployeeId.GetValueOrDefault(),
                ZdarzenieID = model.EventId,
                Opis = model.Description,
                Polecenie = model.Instruction,
                Typ = model.EType,
                StanRealizacji = model.ERealizationState
            };
        }

        /// <summary>
        /// Links an event to another object by that object's ID and reference type.
        /// </summary>
        public static ZdarzeniePowiazanieNoweDTO CreateEventReference(EventReference model)
        {
            return new ZdarzeniePowiazanieNoweDTO
            {
                ZdarzenieID = model.EventId,
                ObiektID = model.ReferenceId,
                ObiektTyp = model.EReferenceType
            };
        }

        /// <summary>
        /// Copies every phone field, including NormalizedNumber, which is only read: neither phone
        /// writer below sets it.
        /// </summary>
        public static PhoneNumber ReadPhoneNumber(TelefonDTO dto)
        {
            return new PhoneNumber
            {
                Id = dto.ID,
                ConnectedObjectID = dto.ObiektPowiazanyID,
                EConnectedObjectType = dto.ObiektPowiazanyDataTyp,
                AllowSendCommercialInformation = dto.ZgodaNaInformacjeHandlowe,
                AllowSendMessagesAndNewsletters = dto.ZgodaNaKomunikatyNewslettery,
                InternalNumber = dto.NumerWewnetrzny,
                IsCellPhone = dto.Komorkowy,
                IsFax = dto.Fax,
                IsPhone = dto.Stacjonarny,
                IsSms = dto.Sms,
                IsUnofficial = dto.Nieoficjalny,
                NormalizedNumber = dto.NumerZnormalizowany,
                Number = dto.Numer,
                Notes = dto.Uwagi
            };
        }

        public static PhoneNumberListItemModel ReadPhoneNumberListItem(TelefonDTO dto)
        {
            return new PhoneNumberListItemModel
            {
                Id = dto.ID,
                Number = dto.Numer
            };
        }

        /// <summary>
        /// Turns a phone search hit into a connected-object record, with the object-type and
        /// hit-type enums cast to nullable int.
        /// </summary>
        public static Repositories.PhoneNumberConnectedObject ReadPhoneNumberConnectedObject(TelefonSzukanyWynikDTO dto)
        {
            return new Repositories.PhoneNumberConnectedObject()
            {
                ConnectedObjectId = dto.ObiektPowiazanyId,
                ConnectedObjectName = dto.ObiektPowiazanyNazwa,
                ConnectedObjectType = (int?)dto.ObiektPowiazanyTyp,
                Id = dto.Id,
                Name = dto.Nazwa,
                Type = (int?)dto.Typ
            };
        }

        /// <summary>
        /// Carries the ID plus the editable fields. The connected object is left out here; only
        /// CreatePhoneNumber sets it.
        /// </summary>
        public static TelefonAktualizacjaDTO UpdatePhoneNumber(PhoneNumber model)
        {
            return new TelefonAktualizacjaDTO
            {
                ID = model.Id,
                Fax = model.IsFax,
                Komorkowy = model.IsCellPhone,
                Nieoficjalny = model.IsUnofficial,
                Stacjonarny = model.IsPhone,
                Sms = model.IsSms,
                ZgodaNaInformacjeHandlowe = model.AllowSendCommercialInformation,
                ZgodaNaKomunikatyNewslettery = model.AllowSendMessagesAndNewsletters,
                Numer = model.Number,
                Uwagi = model.Notes,
                NumerWewnetrzny = model.InternalNumber
            };
        }

        /// <summary>
        /// Same editable fields as the update, plus the connected object type and ID that tie the
        /// new number to its owner.
        /// </summary>
        public static TelefonPowiazanyNowyDTO CreatePhoneNumber(PhoneNumber model)
        {
            return new TelefonPowiazanyNowyDTO
            {
                Fax = model.IsFax,
                Komorkowy = model.IsCellPhone,
                Nieoficjalny = model.IsUnofficial,
                Stacjonarny = model.IsPhone,
                Sms = model.IsSms,
                ZgodaNaInformacjeHandlowe = model.AllowSendCommercialInformation,
                ZgodaNaKomunikatyNewslettery = model.AllowSendMessagesAndNewsletters,
                Numer = model.Number,
                Uwagi = model.Notes,
                NumerWewnetrzny = model.InternalNumber,
                ObiektPowiazanyDataTyp = model.EConnectedObjectType,
                ObiektPowiazanyID = model.ConnectedObjectID
            };
        }

        /// <summary>
        /// Copies an e-mail address record with its consent flags and owner.
        /// </summary>
        public static EmailAddress ReadEmailAddress(this AdresEmailDTO dto)
        {
            return new EmailAddress()
            {
                Id = dto.ID,
                ConnectedObjectID = dto.ObiektPowiazanyID,
                EConnectedObjectType = dto.ObiektPowiazanyDataTyp,
                Address = dto.Adres,
                AllowSendCommercialInformation = dto.ZgodaNaInformacjeHandlowe,
                AllowSendMessagesAndNewsletters = dto.ZgodaNaKomunikatyINewslettery,
                Notes = dto.Uwagi
            };
        }

        public static EmailAddressListItemModel ReadEmailAddressListItem(AdresEmailDTO dto)
        {
            return new EmailAddressListItemModel()
            {
                Id = dto.ID,
                Address = dto.Adres
            };
        }

        /// <summary>
        /// Like CreatePhoneNumber, this carries the owner type and ID, which UpdateEmailAddress
        /// leaves out.
        /// </summary>
        public static AdresEmailPowiazanyNowyDTO CreateEmailAddress(this EmailAddress model)
        {
            return new AdresEmailPowiazanyNowyDTO
            {
                Adres = model.Address,
                Uwagi = model.Notes,
                ZgodaNaInformacjeHandlowe = model.AllowSendCommercialInformation,
                ZgodaNaKomunikatyINewslettery = model.AllowSendMessagesAndNewsletters,
                ObiektPowiazanyDataTyp = model.EConnectedObjectType,
                ObiektPowiazanyID = model.ConnectedObjectID
            };
        }

        public static AdresEmailAktualizacjaDTO UpdateEmailAddress(this EmailAddress model)
        {
            return new AdresEmailAktualizacjaDTO
            {
                Adres = model.Address,
                ID = model.Id,
                Uwagi = model.Notes,
                ZgodaNaInformacjeHandlowe = model.AllowSendCommercialInformation,
                ZgodaNaKomunikatyINewslettery = model.AllowSendMessagesAndNewsletters
            };
        }

        /// <summary>
        /// Base order read shared by the typed readers. ProjectName comes from MiejsceWyk here and
        /// may be replaced later. User fields need dto.ID to have a value: .Value runs for each
        /// field when ToList enumerates, so a null ID with a non-null field list throws, while a
        /// null list yields null.
        /// </summary>
        public static Order ReadOrder(ZlecenieDTO dto)
        {
            return new Order
            {
                Id = dto.ID,
                Description = dto.Opis,
                ProjectName = dto.MiejsceWyk,
                OrderNumber = dto.ZlecenieNumer,
                StartDate = dto.DataCzasRozpoczecia,
                RealizationState = dto.StanRealizacji,
                StatusName = dto.StatusNazwa,
                UserFields = dto.PolaUzytkownika?.Select(x => ReadUserFieldValue(x, dto.ID.Value, TypDanychRekordu.Zlecenie)).ToList(),
                StatusId = dto.StatusID
            };
        }

        /// <summary>
        /// Starts from ReadOrder, then sets the process fields. A client ID of 0 becomes null, and
        /// EType is fixed to Process.
        /// </summary>
        public static Order ReadProcessOrder(ProcesDTO dto)
        {
            var result = ReadOrder(dto);
            result.SupervisorId = dto.OdpowiedzialnyID;
            result.ClientId = dto.KlientID == 0 ? null : dto.KlientID;
            result.StartDate = dto.DataCzasRozpoczecia;
            result.EndDate = dto.DataTerminZakonczenia;
            result.Description = dto.Opis;
            result.CreationDate = dto.DataUtworzenia;
            result.EType = EOrderType.Process;
            result.OrderKindId = dto.RodzajProcesuID;
            return result;
        }

        /// <summary>
        /// Same pattern for projects: the supervisor comes from KierownikID, and ProjectName is
        /// replaced by NazwaProjektu.
        /// </summary>
        public static Order ReadProjectOrder(ProjektDTO dto)
        {
            var result = ReadOrder(dto);
            result.SupervisorId = dto.KierownikID;
            result.ProjectName = dto.NazwaProjektu;
            result.ClientId = dto.KlientID == 0 ? null : dto.KlientID;
            result.StartDate = dto.DataCzasRozpoczecia;
            result.EndDate = dto.DataTerminZakonczenia;
            result.Description = dto.Opis;
            result.CreationDate = dto.DataUtworzenia;
            result.EType = EOrderType.Project;
            result.OrderKindId = dto.RodzajProjektuID;
            return result;
        }

        /// <summary>
        /// Service orders take the client from ZlecajacyID and the start and end from the
        /// realization dates. DataTerminZakonczenia goes to ClosingDate, whereas the other typed
        /// readers put it in EndDate. OdpowiedzialnyID fills both SupervisorId and ResponsibleId,
        /// and the nullable service order type is cast to int?.
        /// </summary>
        public static Order ReadServiceOrder(ZlecenieSerwisoweDTO dto)
        {
            var result = ReadOrder(dto);
            result.SupervisorId = dto.OdpowiedzialnyID;
            result.ClientId = dto.ZlecajacyID == 0 ? null : dto.ZlecajacyID;
            result.StartDate = dto.DataRozpoczeciaRealizacji;
            result.EndDate = dto.DataZakonczeniaRealizacji;
            result.Description = dto.Opis;
            result.EType = EOrderType.Service;
            result.ObjectId = dto.ObiektID;
            result.ResponsibleId = dto.OdpowiedzialnyID;
            result.Place = dto.Miejsce;
            result.Contact = dto.Kontakt;
            result.ModelId = dto.ModelID;
            result.ClosingDate = dto.DataTerminZakonczenia;
            result.CreationDate = dto.DataUtworzenia;
            result.ServiceOrderType = dto.TypZleceniaSerwisowego.HasValue ? (int?)dto.TypZleceniaSerwisowego.Value : null;
            result.FinalDescription = dto.OpisKoncowy;
            result.OrderKindId = dto.RodzajZleceniaID;
            result.Subject = dto.Temat;
            return result;
        }

        /// <summary>
        /// Production orders take the client from OdbiorcaID, with 0 stored as null.
        /// </summary>
        public static Order ReadProductionOrder(ZlecenieProdukcyjneDTO dto)
        {
            var result = ReadOrder(dto);
            result.SupervisorId = dto.OdpowiedzialnyID;
            result.StartDate = dto.DataCzasRozpoczecia;
            result.EndDate = dto.DataTerminZakonczenia;
            result.ClientId = dto.OdbiorcaID == 0 ? null : dto.OdbiorcaID;
            result.EType = EOrderType.Production;
            result.CreationDate = dto.DataUtworzenia;
            result.Description = dto.Opis;
            result.OrderKindId = dto.RodzajZleceniaID;
            return result;
        }

        /// <summary>
        /// Display version holding only the ID and order number.
        /// </summary>
        public static Order ReadOrderDisplay(ZlecenieDTO dto)
        {
            return new Order
            {
                Id = dto.ID,
                OrderNumber = dto.ZlecenieNumer,
            };
        }

        /// <summary>
        /// The maximum and current quantities are passed through without checks.
        /// </summary>
        public static MarketingCampaignArticleLimit ReadMarketingCampaignArticleLimit(AkcjaLimitTowaruDTO dto)
        {
            return new MarketingCampaignArticleLimit
            {
                Id = dto.ID,
                OrderId = dto.ZlecenieID,
                ArticleId = dto.TowarID,
                MaximumQuantity = dto.IloscMaksymalna,
                CurrentQuantity = dto.IloscObecna
            };
        }

        public static MarketingCampaignMember ReadMarketingCampaignMember(AkcjaUczestnikDTO dto)
        {
            return new MarketingCampaignMember
            {
                Id = dto.ID,
                OrderId = dto.ZlecenieID,
                ClientId = dto.KlientID,
            };
        }

        /// <summary>
        /// A null ID becomes 0. Unlike the typed list readers, this sets no supervisor ID or order
        /// kind.
        /// </summary>
        public static OrderListItemModel ReadOrderListItemModel(ZlecenieDTO dto)
        {
            return new OrderListItemModel
            {
                Id = dto.ID.GetValueOrDefault(),
                Number = dto.ZlecenieNumer,
                ClientName = dto.Klient1Nazwa,
                StartDate = dto.DataCzasRozpoczecia,
                Type = EOrderType.Process,
                RealizationState = dto.StanRealizacji,
                SupervisorName = dto.PracownikImieNazwisko,
                StatusName = dto.StatusNazwa
            };
        }

        /// <summary>
        /// As in the other typed list rows, a null ID becomes 0, and the kind ID comes from the
        /// type-specific field.
        /// </summary>
        public static OrderListItemModel ReadProcessOrderListItem(ProcesDTO dto)
        {
            return new OrderListItemModel
            {
                Id = dto.ID.GetValueOrDefault(),
                Number = dto.ZlecenieNumer,
                ClientName = dto.Klient1Nazwa,
                StartDate = dto.DataCzasRozpoczecia,
                Type = EOrderType.Process,
                SupervisorId = dto.OdpowiedzialnyID,
                SupervisorName = dto.PracownikImieNazwisko,
                RealizationState = dto.StanRealizacji,
                StatusName = dto.StatusNazwa,
                OrderKindId = dto.RodzajProcesuID
            };
        }

        public static OrderListItemModel ReadProjectOrderListItem(ProjektDTO dto)
        {
            return new OrderListItemModel
            {
                Id = dto.ID.GetValueOrDefault(),
                Number = dto.ZlecenieNumer,
                ClientName = dto.Klient1Nazwa,
                StartDate = dto.DataCzasRozpoczecia,
                Type = EOrderType.Project,
                SupervisorId = dto.KierownikID,
                SupervisorName = dto.PracownikImieNazwisko,
                RealizationState = dto.StanRealizacji,
                StatusName = dto.StatusNazwa,
                OrderKindId = dto.RodzajProjektuID
            };
        }

        /// <summary>
        /// The start date comes from DataRozpoczeciaRealizacji, matching ReadServiceOrder, and the
        /// subject is included only in this list row.
        /// </summary>
        public static OrderListItemModel ReadServiceOrderListItem(ZlecenieSerwisoweDTO dto)
        {
            return new OrderListItemModel
            {
                Id = dto.ID.GetValueOrDefault(),
                Number = dto.ZlecenieNumer,
                ClientName = dto.Klient1Nazwa,
                StartDate = dto.DataRozpoczeciaRealizacji,
                Type = EOrderType.Service,
                SupervisorId = dto.OdpowiedzialnyID,
                SupervisorName = dto.PracownikImieNazwisko,
                RealizationState = dto.StanRealizacji,
                StatusName = dto.StatusNazwa,
                OrderKindId = dto.RodzajZleceniaID,
                Subject = dto.Temat
            };
        }
    }
}
