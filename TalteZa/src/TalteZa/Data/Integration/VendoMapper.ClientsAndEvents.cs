/*
 * Maps CRM records between Vendo API DTOs and TalteZa entities and list models: clients, client
 * groups, client people and their links to clients, RODO agreements, events and e-mail list rows.
 * Read methods turn received DTOs into entities or into lighter display and list models. Create
 * and Update methods turn entities back into the new and update DTOs the API takes. Both
 * client-person writers use UpdateClientPersonConnection to build their single link, while
 * ReadClientPerson uses ReadClientPersonConnection for the reverse. No method keeps state, so they
 * can be called in any order.
 */
namespace TalteZa.Data.Integration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;


    using ELMEVEX;
    using ELMEVEX.Data;

    using global::Vendo.API.DB.Common;
    using global::Vendo.API.DTO;
    using global::Vendo.API.DTO.Bazowe;
    using global::Vendo.API.DTO.CRM;
    using global::Vendo.API.DTO.PolaUzytkownika;
    using global::Vendo.API.DTO.Media;

    using global::TalteZa.Entities;
    using global::TalteZa.Logic.Models;

    using global::TalteZa.Models.CRM;


    using global::TalteZa.Models;

    public static partial class VendoMapper
    {
        #region Client

        /// <summary>
        /// Builds a client list row. Each address field is null when the DTO has no address,
        /// through the null-conditional reads.
        /// </summary>
        public static ClientListItemModel ReadClientListItem(KlientDTO dto)
        {
            var value = new ClientListItemModel
            {
                Id = dto.ID,
                Nip = dto.Nip,
                Code = dto.Kod,
                Name = dto.Nazwa,
                AddressCity = dto.Adres?.Miejscowosc,
                AddressStreet = dto.Adres?.Ulica,
                AddressBuildingNumber = dto.Adres?.NrDomu,
                AddressApartmentNumber = dto.Adres?.NrLokalu,
            };

            return value;
        }

        /// <summary>
        /// Both Code and Name take the group's Nazwa. ParentId keeps the DTO's parent link
        /// unchanged.
        /// </summary>
        public static ClientGroup ReadClientGroup(KlientGrupaDTO dto)
        {
            var value = new ClientGroup
            {
                Id = dto.ID,
                Code = dto.Nazwa,
                Name = dto.Nazwa,
                ParentId = dto.RodzicID
            };

            return value;
        }

        /// <summary>
        /// Collects the data a document needs about the client itself. A default currency ID of 0
        /// or less counts as no currency and is stored as null. The address line joins street and
        /// house number with a space, then joins that with the apartment number by a slash, so
        /// street S, house H and apartment A give "S H/A". With no address object the whole line is
        /// null.
        /// </summary>
        public static ClientDocumentInfo ReadClientPaymentInfo(this KlientDTO dto)
        {
            var client = new ClientDocumentInfo
            {
                ID = dto.ID,
                Name = dto.Nazwa,
                PriceGroupID = dto.GrupaCenID,
                PaymentFormID = dto.FormaPlatnosciID,
                PaymentPeriod = dto.OkresSplaty,
                CurrencyID = dto.DomyslnaWalutaID > 0 ? dto.DomyslnaWalutaID : (int?)null,
                IsCertificated = dto.Certyfikowany,
                Address = dto.Adres != null ? DataHelper.JoinWithoutNullOrEmpty("/", DataHelper.JoinWithoutNullOrEmpty(" ", dto.Adres.Ulica, dto.Adres.NrDomu), dto.Adres.NrLokalu) : null,
                AddressCity = dto.Adres?.Miejscowosc,
                AddressPostalCode = dto.Adres?.KodPocztowy,
            };

            return client;
        }

        /// <summary>
        /// Returns the payer's details, or null when PlatnikID is 0 or below. The nullable price
        /// group, payment form and payment period fall back to 0, while the currency ID stays
        /// nullable. The address arrives as one ready string rather than being built as in
        /// ReadClientPaymentInfo.
        /// </summary>
        public static ClientDocumentInfo ReadPayerClientPaymentInfo(this KlientDTO dto)
        {
            if (dto.PlatnikID <= 0)
            {
                return null;
            }

            var client = new ClientDocumentInfo
            {
                ID = dto.PlatnikID,
                Name = dto.PlatnikNazwa,
                PriceGroupID = dto.PlatnikGrupaCenID.GetValueOrDefault(),
                PaymentFormID = dto.PlatnikFormaPlatnosciID.GetValueOrDefault(),
                PaymentPeriod = dto.PlatnikOkresSplaty.GetValueOrDefault(),
                CurrencyID = dto.PlatnikDomyslnaWalutaID,
                Nip = dto.PlatnikNip,
                Address = dto.PlatnikAdres,
                AddressCity = dto.PlatnikMiasto,
                AddressPostalCode = dto.PlatnikKodPocztowy,
            };

            return client;
        }

        /// <summary>
        /// Returns the receiver's details, or null when OdbiorcaID is 0 or below. Only identity and
        /// address are filled; price group, payment form, period and currency keep the
        /// ClientDocumentInfo defaults.
        /// </summary>
        public static ClientDocumentInfo ReadReceiverClientPaymentInfo(this KlientDTO dto)
        {
            if (dto.OdbiorcaID <= 0)
            {
                return null;
            }

            var client = new ClientDocumentInfo
            {
                ID = dto.OdbiorcaID,
                Name = dto.OdbiorcaNazwa,
                Nip = dto.OdbiorcaNip,
                Address = dto.OdbiorcaAdres,
                AddressCity = dto.OdbiorcaMiasto,
                AddressPostalCode = dto.OdbiorcaKodPocztowy,
            };

            return client;
        }

        public static ClientPerson ReadClientPerson(this OsobaKlientaDTO dto)
        {
            // Picks the link between this person and their default client. This needs both a link
            // list and a default client ID, and it matches on the person's own ID and that client
            // ID. If either is missing or no link matches, Connection ends up null.
            var linkDto = 
                dto.Powiazania != null && dto.KlientDomyslnyID.HasValue 
                ? dto.Powiazania.FirstOrDefault(x => x.OsobaKlientaID == dto.ID && x.KlientID == dto.KlientDomyslnyID.Value)
                : null;

            // All e-mail addresses and all phone numbers are each flattened into one string
            // separated by comma and space. A null list gives null, and an empty list gives an
            // empty string.
            var value = new ClientPerson
            {
                Id = dto.ID,
                DefaultClientId = dto.KlientDomyslnyID,
                Forename = dto.Imie,
                Surname = dto.Nazwisko,
                Description = dto.Opis,
                IsActive = dto.CzyAktywna,

                EmailAddress = dto.Emaile != null ? string.Join(", ", dto.Emaile?.Select(x => x.Adres)) : null,
                PhoneNumber = dto.Telefony != null ? string.Join(", ", dto.Telefony?.Select(x => x.Numer)) : null,

                Connection = linkDto != null ? ReadClientPersonConnection(linkDto) : null,
            };

            return value;
        }

        /// <summary>
        /// Display version: only the ID and names are filled, and everything else keeps its
        /// default.
        /// </summary>
        public static ClientPerson ReadClientPersonDisplay(OsobaKlientaDTO dto)
        {
            var value = new ClientPerson
            {
                Id = dto.ID,
                Forename = dto.Imie,
                Surname = dto.Nazwisko,
            };

            return value;
        }

        /// <summary>
        /// Each link becomes a (KlientID, CzlowiekDomyslnyID) tuple. A person with no link list
        /// gets null, not an empty array.
        /// </summary>
        public static ClientPersonListItemModel ReadClientPersonListItem(OsobaKlientaDTO dto)
        {
            var value = new ClientPersonListItemModel
            {
                Id = dto.ID,
                Forename = dto.Imie,
                Surname = dto.Nazwisko,
                ClientsConnections = dto.Powiazania?.Select(x => (x.KlientID, x.CzlowiekDomyslnyID)).ToArray(),
            };

            return value;
        }

        /// <summary>
        /// Copies one person-to-client link; UpdateClientPersonConnection does the reverse mapping.
        /// </summary>
        public static ClientPersonConnection ReadClientPersonConnection(OsobaKlientaPowiazanieDTO dto)
        {
            var value = new ClientPersonConnection
            {
                ClientId = dto.KlientID,
                ClientPersonId = dto.OsobaKlientaID,
                Position = dto.Stanowisko,
                Title = dto.Tytul,
                IsActive = dto.CzyAktywne,
                InfluenceOnDecisionId = dto.WplywNaDecyzjeID,
            };

            return value;
        }

        /// <summary>
        /// The link array holds at most one entry, built from Connection, and is null when the
        /// person has no connection.
        /// </summary>
        public static OsobaKlientaNowaDTO CreateClientPerson(this ClientPerson entity)
        {
            var link = entity.Connection != null ? new[] { UpdateClientPersonConnection(entity.Connection) } : null;

            var value = new OsobaKlientaNowaDTO
            {
                Imie = entity.Forename,
                Nazwisko = entity.Surname,
                KlientDomyslnyID = entity.DefaultClientId,
                CzyAktywna = entity.IsActive,
                Powiazania = link,
            };

            return value;
        }

        /// <summary>
        /// A missing Id becomes 0. Links are built as on create, but here PowiazaniaTrybEdycji is
        /// also set to TablicaSposobAktualizacji.Zastap.
        /// </summary>
        public static OsobaKlientaAktualizacjaDTO UpdateClientPerson(this ClientPerson entity)
        {
            var link = entity.Connection != null ? new[] { UpdateClientPersonConnection(entity.Connection) } : null;

            var value = new OsobaKlientaAktualizacjaDTO
            {
                ID = entity.Id.GetValueOrDefault(),
                Imie = entity.Forename,
                Nazwisko = entity.Surname,
                KlientDomyslnyID = entity.DefaultClientId,
                CzyAktywna = entity.IsActive,
                Powiazania = link,
                PowiazaniaTrybEdycji = TablicaSposobAktualizacji.Zastap,
            };

            return value;
        }

        /// <summary>
        /// Used by both CreateClientPerson and UpdateClientPerson to turn the entity's single
        /// connection into the API link DTO.
        /// </summary>
        public static OsobaKlientaPowiazanieDTO UpdateClientPersonConnection(ClientPersonConnection entity)
        {
            var value = new OsobaKlientaPowiazanieDTO
            {
                KlientID = entity.ClientId,
                OsobaKlientaID = entity.ClientPersonId,
                CzyAktywne = entity.IsActive,
                WplywNaDecyzjeID = entity.InfluenceOnDecisionId,
                Stanowisko = entity.Position,
                Tytul = entity.Title,
            };

            return value;
        }

        #endregion

        #region Event // Sprawa // Wiadomość

        /// <summary>
        /// Only the ID and user fields are mapped. Each field is tagged with the agreement's ID and
        /// TypDanychRekordu.ZgodaRodo, and a missing field list gives null.
        /// </summary>
        public static RodoAgreement ReadRodoAgreement(this ZgodaRodoDTO dto)
        {
            var model = new RodoAgreement
            {
                Id = dto.ID,
                UserFields = dto.PolaUzytkownika?.Select(x => ReadUserFieldValue(x, dto.ID, TypDanychRekordu.ZgodaRodo)).ToArray(),
            };

            return model;
        }

        /// <summary>
        /// The owner is always sent as a single employee, so OwnerEmployeeId must have a value or
        /// .Value throws. A missing client person becomes 0, and KindId fills both TypZdarzeniaID
        /// and RodzajID. IgnorujSprawdzenieWymaganychPol is set to true on every event built here.
        /// </summary>
        public static ZdarzenieNoweDTO CreateEvent(this Event model)
        {
            var value = new ZdarzenieNoweDTO
            {
                IgnorujSprawdzenieWymaganychPol = true,

                DataCzasRozpoczecia = model.Start,
                DataCzasZakonczenia = model.Finish,
                Wlasciciel = new PracownikLubGrupa { PracownikID = model.OwnerEmployeeId.Value, Typ = PracownikLubGrupaTyp.Pracownik },
                KlientID = model.ClientId,
                OsobaKlientaID = model.ClientPersonId ?? 0,
                TypZdarzeniaID = model.KindId,
                Temat = model.Topic,
                Opis = model.Description,
                Miejsce = model.Place,
                Dynamiczne = model.IsDynamic,
                RodzajID = model.KindId,
                ZlecenieID = model.OrderId,
                PolaUzytkownika = CreateUserFields(model.UserFields),
            };

            return value;
        }

        /// <summary>
        /// Id must have a value. Unlike CreateEvent, this also sends the planned duration and sets
        /// the user-field edit mode to ZmienWartosci.
        /// </summary>
        public static ZdarzenieAktualizacjaDTO UpdateEvent(this Event model)
        {
            var value = new ZdarzenieAktualizacjaDTO
            {
                IgnorujSprawdzenieWymaganychPol = true,

                DataCzasRozpoczecia = model.Start,
                DataCzasZakonczenia = model.Finish,
                KlientID = model.ClientId,
                OsobaKlientaID = model.ClientPersonId ?? 0,
                ZlecenieID = model.OrderId,
                TypZdarzeniaID = model.KindId,
                Temat = model.Topic,
                Opis = model.Description,
                Miejsce = model.Place,
                Dynamiczne = model.IsDynamic,
                ID = model.Id.Value,
                PolaUzytkownika = CreateUserFields(model.UserFields),
                PolaUzytkownikaTrybEdycji = PoleUzytkownikaTrybEdycji.ZmienWartosci,
                PlanowanyCzasTrwaniaWMinutach = model.PlannedDurationInMinutes,
            };

            // The owner takes its type from OwnerType by a numeric cast. Role, department and
            // employee ID are each copied only when present, so absent ones keep the
            // PracownikLubGrupa defaults. The owner is attached after the initializer because it
            // is built conditionally.
            var owner = new PracownikLubGrupa
            {
                Typ = (PracownikLubGrupaTyp)model.OwnerType,

            };

            if (model.OwnerRoleId.HasValue)
            {
                owner.RolaID = model.OwnerRoleId.Value;
            }
            if (model.OwnerDepartmentId.HasValue)
            {
                owner.DzialID = model.OwnerDepartmentId.Value;
            }
            if (model.OwnerEmployeeId.HasValue)
            {
                owner.PracownikID = model.OwnerEmployeeId.Value;
            }

            value.Wlasciciel = owner;

            return value;
        }

        /// <summary>
        /// Reads an event, optionally together with its mail. dto.Wlasciciel must not be null,
        /// because its fields are read directly. A client ID of 0 becomes null.
        /// </summary>
        public static Event ReadEvent(this ZdarzenieDTO dto, MailDTO mail = null)
        {
            // Worked time arrives as decimal hours and is turned into whole minutes through
            // TimeSpan, and the int cast drops the fraction. For example, 1.5 hours gives 90,
            // while 0.3333 hours gives 19.998 and so 19.
            var value = new Event
            {
                Id = dto.ID,
                Start = dto.DataCzasRozpoczecia,
                Deadline = dto.DataCzasTerminZakonczenia,
                Finish = dto.DataCzasZakonczenia,
                ClientId = (dto.KlientID == 0) ? null : dto.KlientID,
                ClientPersonId = dto.OsobaKlientaID,
                OrderId = dto.ZlecenieID,
                OrderKind = (int?)dto.ZlecenieTyp,
                Topic = dto.Temat,
                Description = dto.Opis,
                Place = dto.Miejsce,
                Number = dto.Numer,
                IsDynamic = dto.Dynamiczne,
                CreatorId = dto.WpisujacyID,
                OwnerEmployeeId = dto.Wlasciciel.PracownikID,
                OwnerDepartmentId = dto.Wlasciciel.DzialID,
                OwnerRoleId = dto.Wlasciciel.RolaID,
                EOwnerType = dto.Wlasciciel.Typ,
                KindId = dto.RodzajID,
                Priority = dto.Priorytet,
                ERealizationState = dto.StanRealizacji,
                CaseId = dto.SprawaID,
                ParentId = dto.ZdarzenieNadrzedneID,
                MailId = dto.MailID,
                IsInOrderStructure = dto.ZdarzenieWystepujeWStrukturzeZlecenia,
                MailWasRead = dto.MailCzyWiadomoscOdczytana,
                PlannedDurationInMinutes = dto.PlanowanyCzasTrwaniaWMinutach,
                WorkedDurationInMinutes = dto.RbhZdarzeniaDziesietnie == null 
                ? (int?)null 
                : (int)TimeSpan.FromHours((double)dto.RbhZdarzeniaDziesietnie.Value).TotalMinutes,
                UserFields = dto.PolaUzytkownika?.Select(x => ReadUserFieldValue(x, dto.ID, TypDanychRekordu.Zdarzenie)).ToArray(),
            };

            // With a mail, its sender, recipients, topic, HTML body and attachments are copied.
            // mail.Od and mail.Do must not be null.
            if (mail != null)
            {
                // The sender is the e-mail, or the display name when the e-mail is null. Each
                // recipient is written as "N <E>" when it has a name N, else as the bare e-mail E,
                // and recipients are joined by comma and space.
                value.Mail = new Mail
                {
                    Id = mail.ID,
                    FromAddressName = mail.Od.Email ?? mail.Od.Nazwa,
                    ToAddressName = String.Join(", ", (mail.Do).Select((x => !String.IsNullOrEmpty(x.Nazwa) ? x.Nazwa + " <" + x.Email + ">" : x.Email)).ToArray()),
                    Topic = mail.Temat,
                    HtmlContent = mail.TrescHtml,
                    Attachments = mail.Zalaczniki?.Select(x =>
                    {
                        // A compressed attachment aborts the whole read with an exception. ToArray
                        // runs the projection at once, so this throws inside ReadEvent rather than
                        // later.
                        if (x.CzyZawartoscSkompresowana)
                        {
                            throw new Exception("zawartosc skompresowana");
                        }

                        // Each attachment is recorded as owned by this event, through the event's
                        // record type and ID.
                        return new Attachment
                        {
                            EType = ZalacznikTyp.Attachment,
                            Name = x.Nazwa,
                            Content = x.Zawartosc,
                            EOwnerDataType = TypDanychRekordu.Zdarzenie,
                            OwnerId = dto.ID,
                        };
                    }).ToArray(),
                };
            }

            return value;
        }

        /// <summary>
        /// Display version holding only the ID and number.
        /// </summary>
        public static Event ReadEventDisplay(ZdarzenieDTO dto)
        {
            var value = new Event
            {
                Id = dto.ID,
                Number = dto.Numer,
            };

            return value;
        }

        /// <summary>
        /// Missing dates become default(DateTime) and a missing priority becomes 0. AtSpecifiedHour
        /// is the inverse of Dynamiczne, so a dynamic event reads as not tied to a set hour.
        /// Wlasciciel must not be null.
        /// </summary>
        public static EventListItemModel ReadEventListItem(ZdarzenieDTO dto)
        {
            var value = new EventListItemModel
            {
                Id = dto.ID,
                Start = dto.DataCzasRozpoczecia.GetValueOrDefault(),
                End = dto.DataCzasZakonczenia.GetValueOrDefault(),
                Deadline = dto.DataCzasTerminZakonczenia.GetValueOrDefault(),
                Subject = dto.Temat,
                Description = dto.Opis,
                Priority = dto.Priorytet.GetValueOrDefault(),
                ClientId = dto.KlientID,
                ClientCode = dto.KlientKod,
                ClientName = dto.KlientNazwa,
                RealizationState = dto.StanRealizacji,
                OwnerName = dto.WlascicielNazwa,
                OwnerEmployeeId = dto.Wlasciciel.PracownikID,
                CreatedAt = dto.DataCzasUtworzenia.GetValueOrDefault(),
                Number = dto.Numer,
                KindId = dto.RodzajID,
                AtSpecifiedHour = !dto.Dynamiczne,
            };

            return value;
        }
        
        /// <summary>
        /// The mail type comes from the caller. A null read flag counts as unread, because only
        /// true sets WasRead.
        /// </summary>
        public static EmailListItemModel ReadEmailListItem(ZdarzenieDTO dto, EMailType type)
        {
            var value = new EmailListItemModel
            {
                Id = dto.ID,
                Number = dto.Numer,
                ClientName = dto.KlientNazwa,
                Start = dto.DataCzasRozpoczecia.GetValueOrDefault(),
                Subject = dto.Temat,
                WasRead = dto.MailCzyWiadomoscOdczytana == true,
                Type = type,
            };

            return value;
        }

        #endregion

    }
}
