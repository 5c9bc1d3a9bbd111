/*
 * Maps user-defined fields, chat, statuses, questionnaires, app shortcuts, universal-search
 * results, cash-register payments and settlements between API DTOs and models. Read methods copy
 * DTO fields into models, some written as extension methods on the DTO. Create and Update methods
 * build request DTOs from models. Several readers nest: chat list items wrap a full model built by
 * another Read method, and ReadQuestionnaire reuses the user-field definition, value and
 * dictionary readers. ReadConversation may read the current profile from ProfileManager.Instance,
 * so a profile must be loaded before it runs.
 */
using System;
using System.Linq;
using Allaren.API.DTO;
using Allaren.API.DTO.PolaUzytkownika;
using Allaren.API.DTO.Statusy;
using Allaren.API.DTO.WartosciDowolne;
using TalteZa.Entities;
using TalteZa.Modules.CashRegisters.ViewModels;
using TalteZa.Models.ApplicationShortcuts;
using TalteZa.Models.Chat;
using TalteZa.Models.CRM;
using ANKIETY = Allaren.API.DTO.CRM;
using Allaren.API.DTO.Pracownicy;
using Allaren.API.DTO.Program.TalteZa;
using Allaren.API.DTO.Platnosci;
using Allaren.Logic;
using TalteZa.Models.UniversalSearch;

namespace TalteZa.Data.Integration
{
    public static partial class VendoMapper
    {
        /// <summary>
        /// The tuple pairs one definition with all of its values. The result is null when the
        /// definition's type has no matching value type, so callers must expect null.
        /// </summary>
        public static UstawianaWartoscDowolnaDTO CreateUserField((UserFieldDefinition Definition, UserFieldValue[] Values) field)
        {
            // Several field types share a value type: Stawka and Slownikowa both map to
            // Dictionary, and Waluta maps to Decimal. Any type not listed yields null.
            static TypWartosciDowolnej? MapUserFieldType(PoleUzytkownikaTyp type) =>
                type switch
                {
                    PoleUzytkownikaTyp.Boolean => TypWartosciDowolnej.Boolean,
                    PoleUzytkownikaTyp.Procent => TypWartosciDowolnej.Percent,
                    PoleUzytkownikaTyp.Waluta => TypWartosciDowolnej.Decimal,
                    PoleUzytkownikaTyp.Stawka => TypWartosciDowolnej.Dictionary,
                    PoleUzytkownikaTyp.Data => TypWartosciDowolnej.Date,
                    PoleUzytkownikaTyp.Linkowana => TypWartosciDowolnej.Code,
                    PoleUzytkownikaTyp.Tekstowa => TypWartosciDowolnej.String,
                    PoleUzytkownikaTyp.Wielostronna => TypWartosciDowolnej.People,
                    PoleUzytkownikaTyp.KorektaKsiegowa => TypWartosciDowolnej.Text,
                    PoleUzytkownikaTyp.Slownikowa => TypWartosciDowolnej.Dictionary,
                    PoleUzytkownikaTyp.Rozmiarowa => TypWartosciDowolnej.Sizes,
                    _ => null
                };

            var type = MapUserFieldType(@field.Definition.EType);
            if (type == null) return null;
            // A linked (Code) field whose object type is NotatkaWDokumencie is sent as Integer
            // instead of Code.
            if (type == TypWartosciDowolnej.Code && @field.Definition.EObjectDataType == TypDanychRekordu.NotatkaWDokumencie)
                type = TypWartosciDowolnej.Integer;

            // Only each value's Value is sent, in the order given; index and description are
            // dropped. Values must not be null.
            return new UstawianaWartoscDowolnaDTO
            {
                DefinicjaID = @field.Definition.Id,
                Nazwa = @field.Definition.Name,
                Typ = type.Value,
                Wartosci = @field.Values.Select(x => x.Value).ToArray()
            };
        }

        /// <summary>
        /// The raw Typ number is cast straight into PoleUzytkownikaTyp. Because the method is an
        /// extension, it can serve as the method group used by ReadQuestionnaire.
        /// </summary>
        public static UserFieldDefinition ReadUserFieldDefinition(this PoleUzytkownikaDefinicjaDTO dto) => new UserFieldDefinition
        {
            Id = dto.ID,
            EType = (PoleUzytkownikaTyp)dto.Typ,
            EObjectDataType = dto.TypObiektu,
            EOwnerDataType = dto.WlascicielTypDanych,
            OwnerKind = dto.WlascicielRodzaj,
            Name = dto.Nazwa,
            InternalName = dto.NazwaWewnetrzna,
            DictionaryId = dto.SlownikID,
            DictionarySizesId = dto.SlownikRozmiarowkiID,
            DefaultValue = dto.WartoscDomyslna,
            NumberDecimalPlaces = dto.LiczbaMiejscPoPrzecinku,
            IsMultiple = dto.Wielokrotna,
            ContainsDescription = dto.CzyPosiadaOpis,
            IsDefaultShown = dto.CzyDomyslniePokazywana,
            IsEditable = dto.CzyEdytowalna,
            OwnerExcludedKinds = dto.WlascicielWykluczoneRodzaje,
            DefaultValues = dto.WartosciDomyslne
        };

        /// <summary>
        /// Elementy is not null-checked, so a dictionary DTO without an element list throws here.
        /// </summary>
        public static UserDictionary ReadUserFieldDictionary(SlownikUzytkownikaDTO dto) => new UserDictionary
        {
            Id = dto.ID,
            Name = dto.Nazwa,
            Items = dto.Elementy.Select(ReadUserFieldDictionaryElement).ToArray()
        };

        public static UserDictionaryElement ReadUserFieldDictionaryElement(SlownikUzytkownikaElementDTO dto) => new UserDictionaryElement
        {
            Id = dto.ElementID,
            DictionaryId = dto.SlownikID,
            Text = dto.Tekst,
            ArticleId = dto.TowarID,
            Value = dto.Wartosc
        };

        /// <summary>
        /// The owner's id and data type are supplied by the caller because the value DTO lacks
        /// them. For example, ReadDocument passes the document id with TypDanychRekordu.Dokument.
        /// </summary>
        public static UserFieldValue ReadUserFieldValue(PoleUzytkownikaWartoscDTO dto, int ownerID, TypDanychRekordu ownerDataType) => new UserFieldValue
        {
            Id = dto.ID,
            Index = dto.Indeks,
            Value = dto.Wartosc,
            Description = dto.Opis,
            OwnerId = ownerID,
            EOwnerDataType = ownerDataType
        };

        /// <summary>
        /// This is the reverse of ReadUserFieldValue without the owner information;
        /// UpdateDocumentPosition uses it for editable fields.
        /// </summary>
        public static PoleUzytkownikaWartoscDTO UpdateUserFieldValue(UserFieldValue model) => new PoleUzytkownikaWartoscDTO
        {
            ID = model.Id,
            Indeks = model.Index,
            Wartosc = model.Value,
            Opis = model.Description
        };

        /// <summary>
        /// The last read message prefers the DTO's own value. When that is null, it falls back to
        /// the participant whose ID equals the current profile's AllarenUserID. The result is null
        /// when there are no participants or none match, and the fallback requires a loaded
        /// profile.
        /// </summary>
        public static Conversation ReadConversation(ChatKonwersacjaDTO dto) =>
            new Conversation
            {
                Id = dto.ID,
                FirstMessageId = dto.PierwszaWiadomoscID,
                LastMessageId = dto.OstatniaWiadomoscID,
                Members = dto.Uczestnicy?.Select(ReadConversationMember).ToArray(),
                LastReadMessageIdByCurrentUser = dto.OstatniaOdczytanaPrzezUzytkownika
                    ?? dto.Uczestnicy?.FirstOrDefault(x => x.ID == ProfileManager.Instance.Profile.AllarenUserID)?.OstatniaOdczytanaWiadomoscID,
                Title = dto.Tytul
            };

        public static ConversationMember ReadConversationMember(ChatKonwersacjaUczestnikDTO dto) => new ConversationMember
        {
            Id = dto.ID,
            ConversationId = dto.KonwersacjaID,
            LastReadMessageId = dto.OstatniaOdczytanaWiadomoscID,
            Type = dto.Typ
        };

        /// <summary>
        /// A full conversation model is built alongside the list item. A missing last-message date
        /// becomes the default value of its type.
        /// </summary>
        public static ConversationListItemModel ReadConversationListItem(ChatKonwersacjaDTO dto) =>
            new ConversationListItemModel
            {
                Id = dto.ID,
                Model = ReadConversation(dto),
                LastMessageDate = dto.DataOstatniejWiadomosci ?? default,
            };

        public static ChatMessage ReadChatMessage(ChatWiadomoscDTO dto) => new ChatMessage
        {
            Id = dto.ID,
            ConversationId = dto.KonwersacjaID,
            SenderId = dto.NadawcaID,
            SendingDate = dto.DataWyslania,
            Content = dto.Tresc
        };

        /// <summary>
        /// The list item repeats the message's id, date, sender and content, and also carries the
        /// full ChatMessage built from the same DTO.
        /// </summary>
        public static MessageListItemModel ReadChatMessageListItemModel(ChatWiadomoscDTO dto) =>
            new MessageListItemModel
            {
                Id = dto.ID,
                SendingDate = dto.DataWyslania,
                SenderId = dto.NadawcaID,
                Content = dto.Tresc,
                Model = ReadChatMessage(dto)
            };

        /// <summary>
        /// IsActive reflects whether the user is currently logged in to the phone app.
        /// </summary>
        public static ChatUserListItemModel ReadChatUserListItemModel(ChatUzytkownikDTO dto) => new ChatUserListItemModel
        {
            Id = dto.ID,
            Name = dto.NazwiskoImie,
            IsActive = dto.AktualnieZalogowanyAllarenPhone
        };

        /// <summary>
        /// The status DTO does not carry its data type, so the caller supplies it.
        /// </summary>
        public static Status ReadStatus(this StatusDlaTypuDanychDTO dto, TypDanychRekordu dataType) => new Status
        {
            Id = dto.ID,
            EDataType = dataType,
            KindId = dto.RodzajID,
            Lp = dto.Lp,
            Name = dto.Nazwa
        };

        /// <summary>
        /// Status must be present. Both Id and StatusId take Status.ID, and the employee id is null
        /// when there is no employee.
        /// </summary>
        public static ObjectStatus ReadObjectStatus(this StatusObiektuDTO dto) => new ObjectStatus
        {                                   
            ObjectDataType = dto.TypDanych,
            ObjectId = dto.ObiektID,
            StatusId = dto.Status.ID,
            CreatedAt = dto.Status.DataStatusu,
            EmployeeId = dto.Status.Pracownik?.ID,
            Description = dto.Status.Opis,
            Id = dto.Status.ID,
            IsCurrent = dto.Status.Aktualny,
            Name = dto.Status.Nazwa
        };

        /// <summary>
        /// The template's name is preferred over the questionnaire's own name. Each question
        /// collection is null when the DTO omits it, and question values are owned by this
        /// questionnaire's id with the Ankieta type.
        /// </summary>
        public static Questionnaire ReadQuestionnaire(ANKIETY.AnkietaDTO dto) => new Questionnaire
        {
            Id = dto.ID,
            Name = dto.SzablonNazwa ?? dto.Nazwa,
            CreatedAt = dto.DataUtworzenia,
            EmployeeId = dto.PracownikID,
            EventId = dto.ZdarzenieID,
            TemplateId = dto.SzablonID,
            QuestionsDefinitions = dto.PytaniaDefinicje?.Select(ReadUserFieldDefinition).ToArray(),
            QuestionsValues = dto.PytaniaWartosci?.Select(x => ReadUserFieldValue(x, dto.ID, TypDanychRekordu.Ankieta)).ToArray(),
            QuestionsDictionaries = dto.PytaniaSlowniki?.Select(ReadUserFieldDictionary).ToArray()
        };

        /// <summary>
        /// The list item carries only the questionnaire's id, name and template id.
        /// </summary>
        public static QuestionnaireListItemModel ReadQuestionnaireListItemModel(ANKIETY.AnkietaDanePodstawoweDTO dto) => new QuestionnaireListItemModel
        {
            Id = dto.ID,
            Name = dto.Nazwa,
            TemplateId = dto.SzablonID
        };

        public static QuestionnaireTemplate ReadQuestionnaireTemplate(ANKIETY.AnkietaSzablonDTO dto) => new QuestionnaireTemplate
        {
            Id = dto.ID,
            CreatedAt = dto.DataUtworzenia,
            Name = dto.Nazwa,
            ClientGroupId = dto.GrupaKlientaID,
            Description = dto.Opis,
            EndDate = dto.DataZakonczecia,
            StartDate = dto.DataRozpoczecia,
            EventKind = dto.ZdarzenieRodzaj,
            ModificationDate = dto.DataModyfikacji,
            TraderId = dto.HandlowiecID,
            UserFieldsSetId = dto.ZestawWartosciDowolnychID,
            MinimalAnswersCount = dto.MinimalnaLiczbaOdpowiedzi
        };

        public static QuestionnaireTemplateListItemModel ReadQuestionnaireTemplateListItemModel(ANKIETY.AnkietaSzablonDTO dto) => new QuestionnaireTemplateListItemModel
        {
            Id = dto.ID,
            CreatedAt = dto.DataUtworzenia,
            Name = dto.Nazwa,
            UserFieldsSetId = dto.ZestawWartosciDowolnychID
        };

        /// <summary>
        /// The question answers are sent through CreateUserFields, the same helper that documents
        /// use for user fields.
        /// </summary>
        public static ANKIETY.AnkietaNowaZapytanieDTO CreateQuestionnaire(Questionnaire entity) => new ANKIETY.AnkietaNowaZapytanieDTO
        {
            SzablonID = entity.TemplateId,
            ZdarzenieID = entity.EventId,
            Nazwa = entity.Name,
            PracownikID = entity.EmployeeId,
            PytaniaWartosci = CreateUserFields(entity.QuestionsValues)
        };

        /// <summary>
        /// An unsaved questionnaire has no id, so GetValueOrDefault sends 0.
        /// </summary>
        public static ANKIETY.AnkietaAktualizacjaZapytanieDTO UpdateQuestionnaire(Questionnaire entity) => new ANKIETY.AnkietaAktualizacjaZapytanieDTO
        {
            ID = entity.Id.GetValueOrDefault(),
            Nazwa = entity.Name,
            PytaniaWartosci = CreateUserFields(entity.QuestionsValues)
        };

        /// <summary>
        /// Copies a shortcut with its group id and group name, so the group does not need a
        /// separate lookup.
        /// </summary>
        public static ApplicationShortcut ReadShortcut(TalteZaSkrotAplikacjiDTO dto) => new ApplicationShortcut
        {
            Id = dto.ID,
            Name = dto.Nazwa,
            GroupId = dto.GrupaID,
            EmployeeId = dto.PracownikID,
            Address = dto.Adres,
            GroupName = dto.GrupaNazwa
        };

        public static ApplicationShortcutGroup ReadShortcutGroup(TalteZaSkrotAplikacjiGrupaDTO dto) => new ApplicationShortcutGroup
        {
            Id = dto.ID,
            Name = dto.Nazwa,
            EmployeeId = dto.PracownikID
        };

        public static ApplicationShortcutListItemModel ReadShortcutListItem(TalteZaSkrotAplikacjiDTO dto) => new ApplicationShortcutListItemModel
        {
            Id = dto.ID,
            GroupId = dto.GrupaID,
            Name = dto.Nazwa,
            GroupName = dto.GrupaNazwa,
            Address = dto.Adres
        };

        public static ApplicationShortcutGroupListItemModel ReadShortcutGroupListItem(TalteZaSkrotAplikacjiGrupaDTO dto) => new ApplicationShortcutGroupListItemModel
        {
            Id = dto.ID,
            Name = dto.Nazwa
        };

        public static TalteZaSkrotAplikacjiNowyDTO CreateShortcut(ApplicationShortcut entity) => new TalteZaSkrotAplikacjiNowyDTO
        {
            Nazwa = entity.Name,
            GrupaID = entity.GroupId,
            PracownikID = entity.EmployeeId,
            Adres = entity.Address
        };

        /// <summary>
        /// As with questionnaires, a missing id is sent as 0.
        /// </summary>
        public static TalteZaSkrotAplikacjiEdycjaDTO UpdateShortcut(ApplicationShortcut entity) => new TalteZaSkrotAplikacjiEdycjaDTO
        {
            ID = entity.Id.GetValueOrDefault(),
            Nazwa = entity.Name,
            PracownikID = entity.EmployeeId,
            GrupaID = entity.GroupId,
            Adres = entity.Address
        };

        public static TalteZaSkrotAplikacjiGrupaNowaDTO CreateShortcutGroup(ApplicationShortcutGroup entity) => new TalteZaSkrotAplikacjiGrupaNowaDTO
        {
            Nazwa = entity.Name,
            PracownikID = entity.EmployeeId,
        };

        /// <summary>
        /// A group without an id is likewise sent with ID 0.
        /// </summary>
        public static TalteZaSkrotAplikacjiGrupaEdycjaDTO UpdateShortcutGroup(ApplicationShortcutGroup entity) => new TalteZaSkrotAplikacjiGrupaEdycjaDTO
        {
            ID = entity.Id.GetValueOrDefault(),
            Nazwa = entity.Name,
            PracownikID = entity.EmployeeId
        };

        /// <summary>
        /// Copies a search hit's group, title, description and link.
        /// </summary>
        public static UniversalSearchListItemModel ReadUniversalSearchListItem(WyszukiwarkaWynikDTO dto) => new UniversalSearchListItemModel
        {
            Group = dto.Grupa,
            Title = dto.Tytul,
            Description = dto.Opis,
            Link = dto.Link
        };

        /// <summary>
        /// Strona takes the numeric value of model.Type through a direct enum cast, so the two
        /// enums must keep matching values.
        /// </summary>
        public static PlatnoscNowaDTO CreateCashRegister(CashRegister model)
        {
            var dto = new PlatnoscNowaDTO
            {
                Rejestr = new RejestrKasowoBankowySzukanyDTO { ID = model.RegistryId },
                Kwota = model.Amount,
                Waluta = new SzukanyRekordDTO { ID = model.CurrencyID },
                DataOperacji = model.EntryDate,
                FormaPlatnosci = new SzukanyRekordDTO { ID = model.PaymentFormId },
                Opis = model.Description,
                Strona = (EStrona)model.Type
            };

            // The infix and the number are set only when present; otherwise the DTO's defaults are
            // left in place.
            if (!string.IsNullOrEmpty(model.Infix))
                dto.NumerInfix = model.Infix;

            if (model.ShortNumber != null)
                dto.Numer = model.ShortNumber.Value;

            // Each settlement pays the full remaining amount of its document. Rozliczenia is null
            // when the model has no settlement list.
            dto.Rozliczenia = model.Settlements?.Select(x => new PlatnoscRozliczenieDTO
            {
                Dokument = new SzukanyRekordDTO { ID = x.DocumentId },
                Kwota = x.Remained
            }).ToArray();

            // A client lookup is attached only when a client id is set.
            if (model.ClientId != null)
                dto.Klient = new KlientSzukanyZRachunkiemBankowymDTO { ID = model.ClientId };

            return dto;
        }

        /// <summary>
        /// Only the first settlement id is kept, and it is null when the DTO has no settlement
        /// list.
        /// </summary>
        public static CashRegisterListItemModel ReadCashRegisterListItem(PlatnoscDTO dto) => new CashRegisterListItemModel
        {
            SettlementID = dto.RozrachunkiID?.FirstOrDefault(),
            Id = dto.ID,
            Currency = dto.WalutaKod,
            Amount = dto.Kwota,
            Contractor = dto.KlientNazwa,
            Date = dto.DataOperacji,
            Description = dto.Opis,
            PaymentForm = dto.FormaPlatnosciKod,
            Number = dto.Numer,
            State = dto.Stan,
            Type = dto.Typ
        };

        /// <summary>
        /// The settlement is labelled with its document number, or with the payment number when the
        /// document number is null.
        /// </summary>
        public static SettlementListItemModel ReadSettlementListItem(RozliczenieDTO dto) => new SettlementListItemModel
        {
            Id = dto.ID,
            Amount = dto.WartoscWal,
            Date = dto.DataRozliczenia,
            SettlementWith = dto.Numer ?? dto.NumerPlatnosci,
            Currency = dto.WalutaKod
        };
    }
}
