/*
 * Converts between Vendo API transfer objects and the app's own settings and entity models, in
 * both directions, with no state shared between calls. ReadSettings flattens one large settings
 * DTO into a SettingsModel, building per-kind settings arrays first and deriving the plain kind
 * arrays from them. ReadBasicData and ReadEmployee reduce records to BasicData, while ReadClient
 * and ReadClientDisplay build Client entities from KlientDTO. CreateClient and UpdateClient go the
 * other way, turning a Client into the new-client and change-of-data DTOs. User-field conversion
 * is delegated to CreateUserFields and ReadUserFieldValue.
 */
namespace TalteZa.Data.Integration
{
    // System usings
    using System;
    using System.Linq;

    // API
    using DTO = Vendo.API.DTO;

    using DTO_CRM = Vendo.API.DTO.CRM;


    // Lite
    using LData = TalteZa.Data;
    using LEntities = TalteZa.Entities;


    public static partial class VendoMapper
    {
        /// <summary>
        /// Builds the settings model field by field from the DTO. dto.Pracownik.WartosciDomyslne
        /// and dto.Firma are dereferenced with no null check, so a DTO without them throws
        /// NullReferenceException here. Document, event and order settings share one pattern. When
        /// the detailed settings list is null, the plain kind list is used instead and only the
        /// kind is filled. When both lists are null, the settings array and its derived kind array
        /// are both null.
        /// </summary>
        public static LData.Settings.SettingsModel ReadSettings(Allaren.API.DTO.Program.TalteZa.TalteZaUstawieniaDTO dto)
        {
            // Dokumenty
            var supportedDocumentsSettings = dto.WspieraneRodzajeDokumentowUstawienia == null
                ? dto.RodzajeDokumentow?.Select(x => new LData.Settings.DocumentKindSettingsModel()
                {
                    Kind = (LEntities.EDocumentKind)x
                }).ToArray()
                : dto.WspieraneRodzajeDokumentowUstawienia.Select(x => new LData.Settings.DocumentKindSettingsModel()
                {
                    Kind = (LEntities.EDocumentKind)x.RodzajDokumentu,
                    DefaultWarehouse = x.DomyslnyMagazynID,
                    RequiresUsingSignaturePadOnClosing = x.UzywajKontrolkiPodpisuPrzyZamknieciuDokumentu
                }).ToArray();

            // Projecting from the settings array keeps SupportedDocuments in the same order and
            // length as SupportedDocumentsSettings. For example, a null detailed list with
            // RodzajeDokumentow [1, 3] gives two settings with only Kind set, leaving
            // DefaultWarehouse and RequiresUsingSignaturePadOnClosing at their defaults. That
            // yields SupportedDocuments [(EDocumentKind)1, (EDocumentKind)3].
            var supportedDocuments = supportedDocumentsSettings?.Select(x => x.Kind).ToArray();

            // Zdarzenia
            var supportedEventsSettings = dto.WspieraneRodzajeZdarzenUstawienia == null
                ? dto.RodzajeZdarzen?.Select(x => new LData.Settings.EventKindSettingsModel()
                {
                    EventKind = x
                }).ToArray()
                : dto.WspieraneRodzajeZdarzenUstawienia.Select(x => new LData.Settings.EventKindSettingsModel()
                {
                    EventKind = x.RodzajZdarzenia,
                    UseSignaturePad = x.UzywajKontrolkiPodpisu
                }).ToArray();


            // Unlike documents and orders, event kinds are copied without an enum cast. In the
            // fallback branch UseSignaturePad keeps its default because the plain list carries
            // only the kind. The derived array lines up one-to-one with the settings array.
            var supportedEvents = supportedEventsSettings?.Select(x => x.EventKind).ToArray();


            // Zlecenia
            var supportedOrdersSettings = dto.WspieraneRodzajeZlecenUstawienia == null
                ? dto.RodzajeZlecen?.Select(x => new LData.Settings.OrderTypeSettingsModel()
                {
                    Type = (LEntities.EOrderType)x
                }).ToArray()
                : dto.WspieraneRodzajeZlecenUstawienia.Select(x => new LData.Settings.OrderTypeSettingsModel()
                {
                    Type = (LEntities.EOrderType)x.RodzajZlecenia
                }).ToArray();

            // The detailed order list carries only the order type, so both branches produce models
            // of the same shape and differ only in which DTO list they read.
            var supportedOrders = supportedOrdersSettings?.Select(x => x.Type).ToArray();

            // This value is nullable and is converted below into a nullable OrderSortColumn. A
            // missing value stays null instead of becoming the enum's zero member.
            var orderSortColumn = dto.ZleceniaListaSortowanieKolumna;

            // Maile
            var supportedEmailTypes = dto.TypyMaili?.Select(x => (LEntities.EMailType)x).ToArray();

            // Rodzaje płatności
            var supportedPaymentForms = dto.FormyPlatnosci;


            // Numeric enum casts here do not validate, so a number outside the target enum still
            // gets through as an undefined member. Each "Ignoruj…" flag is negated into an
            // "Enable…" flag, so false on the DTO means the feature is on. A list limit of 0
            // becomes null and any other value passes through, so KlienciLimitowanieListy 0 gives
            // ClientsListLimit null and 50 gives 50. Each Android FCM field prefers its
            // Android-specific DTO value and falls back to the generic FCM value through ??. The
            // iOS fields have no such fallback.
            return new LData.Settings.SettingsModel()
            {
                AllarenDatabaseHash = dto.AllarenDatabaseHash,
                ClientDbHash = dto.ClientDbHash,

                BranchId = dto.Pracownik.WartosciDomyslne.OddzialID,
                WarehouseId = dto.Pracownik.WartosciDomyslne.MagazynID,
                AgentId = dto.Pracownik.WartosciDomyslne.AgentID,
                DocumentSerie = dto.Pracownik.WartosciDomyslne.Seria,
                MaximumDiscount = dto.Pracownik.WartosciDomyslne.MaksymalnyRabat,

                Permissions = dto.Uprawnienia,

                SupportedDocuments = supportedDocuments,
                SupportedDocumentsSettings = supportedDocumentsSettings,

                SupportedPaymentForms = supportedPaymentForms,

                SupportedEvents = supportedEvents,
                SupportedEventsSettings = supportedEventsSettings,

                SupportedOrders = supportedOrders,
                SupportedOrdersSettings = supportedOrdersSettings,

                OrdersListSortColumn = orderSortColumn.HasValue ? (TalteZa.Data.Settings.OrderSortColumn?)orderSortColumn.Value : null,
                OrdersListSortDescending = dto.ZleceniaListaSortowanieMalejaco,

                SupportedEmailTypes = supportedEmailTypes,

                ClientsListLimit = dto.KlienciLimitowanieListy == 0 ? (int?)null : dto.KlienciLimitowanieListy,
                EnableClientsEdition = !dto.KlienciIgnorujEdycje,

                ClientDeliveryPlaceLimitedUse = dto.KlientMiejsceDostawyOgraniczoneUzycie,

                DefaultRecipientsAmongDeliveryPlaces = dto.WyborDomyslnegoOdbiorcyWsrodMiejscDostaw,

                ArticlesListLimit = dto.TowaryLimitowanieListy == 0 ? (int?)null : dto.TowaryLimitowanieListy,
                EnableArticlesEdition = !dto.TowaryIgnorujEdycje,

                ForeignOrdersWithReservation = dto.ZamownieObcePrzyjmowaneZRezerwacja,
                ForeignOrdersRealizationBy = dto.ZamownieObceRealizowanePrzez,
                ForeignOrdersSynchronizationDefaultStatus = dto.ZamowienieObceSynchronizacjaDomyslnyStatus,

                DocumentsListShowNetValue = dto.DokumentyListaPokazujWartoscNetto,
                DocumentsOfflineNumeration = dto.DokumentyOfflineNumeracja,
                DocumentsOfflineNumerationInfix = dto.DokumentyOfflineNumeracjaInfix,

                Draft = dto.Brudnopis,

                ArticlesListPriceGroup = dto.TowaryListaGrupaCen,
                ArticlesListGrossPrice = dto.TowaryListaCenaBrutto,
                ArticlesListMagazineState = (LData.Settings.TalteZaArticlesListMagazineState)dto.TowaryListaStanyMagazynowe,
                ArticlesListMagazineStateValue = (LData.Settings.TalteZaArticlesListMagazineStateValues)dto.TowaryListaStanyMagazynoweWartosci,

                EnableChat = dto.Chat,
                EnableCollector = !dto.IgnorujKolektor,
                EnableArticles = !dto.IgnorujTowary,
                EnableClients = !dto.IgnorujKlienci,
                EnableEvents = !dto.IgnorujZdarzenia,
                EnableMail = !dto.IgnorujMail,
                EnableOrders = !dto.IgnorujZlecenia,
                EnablePurchaseDocuments = !dto.IgnorujDokumentyZakup,
                EnableSaleDocuments = !dto.IgnorujDokumentySprzedaz,
                EnableWarehouseDocuments = !dto.IgnorujDokumentyMagazyn,
                EnableReports = !dto.IgnorujRaporty,

                PushNotificationsAndroidType = dto.PowiadomieniaPushAndroidTyp,
                PushNotificationsFcmAndroidSenderId = dto.PowiadomieniaPushFcmAndroidSenderId ?? dto.PowiadomieniaPushFcmSenderId,
                PushNotificationsFcmAndroidApplicationId = dto.PowiadomieniaPushFcmAndroidApplicationId ?? dto.PowiadomieniaPushFcmApplicationId,
                PushNotificationsFcmAndroidApiKey = dto.PowiadomieniaPushFcmAndroidApiKey ?? dto.PowiadomieniaPushFcmApiKey,
                PushNotificationsFcmAndroidDatabaseUrl = dto.PowiadomieniaPushFcmAndroidDatabaseUrl ?? dto.PowiadomieniaPushFcmDatabaseUrl,
                PushNotificationsFcmAndroidStorageBucket = dto.PowiadomieniaPushFcmAndroidStorageBucket ?? dto.PowiadomieniaPushFcmStorageBucket,

                PushNotificationsIosType = dto.PowiadomieniaPushIosTyp,
                PushNotificationsFcmIosApiKey = dto.PowiadomieniaPushFcmIosApiKey,
                PushNotificationsFcmIosClientId = dto.PowiadomieniaPushFcmIosClientId,
                PushNotificationsFcmIosProjectId = dto.PowiadomieniaPushFcmIosProjectId,
                PushNotificationsFcmIosDatabaseUrl = dto.PowiadomieniaPushFcmIosDatabaseUrl,
                PushNotificationsFcmIosGcmSenderId = dto.PowiadomieniaPushFcmIosGcmSenderId,
                PushNotificationsFcmIosGoogleAppId = dto.PowiadomieniaPushFcmIosGoogleAppId,
                PushNotificationsFcmIosStorageBucket = dto.PowiadomieniaPushFcmIosStorageBucket,
                PushNotificationsFcmIosBundleId = dto.PowiadomieniaPushFcmIosBundleId,

                ArticlesListEnableEan = !dto.TowaryListaIgrnoujEan,

                UserFieldsEnableShowing = !dto.WartosciDowolneIgnorujWyswietlanie,
                UserFieldsIgnoreShowingForDataTypes = dto.WartosciDowolneIgnorujDlaTypowDanych?.Select(x => (Allaren.API.DTO.TypDanychRekordu)x).ToArray(),
                ArticlesUserFieldsEnableOnlyWithWwwFlag = dto.TowaryWartosciDowolneWymianaWww,
                CustomViewDefinition = dto.DefinicjeWidokow,
                ArticleDimensionsDecimalPlaces = dto.KartaTowaruUslugiFormatowanieWymiarowElementow,
                GoogleMapsApiKey = dto.GoogleMapsKluczApi,
                QuestionnariesSupport = dto.AnkietyWsparcie,
                DefaultView = dto.WidokDomyslny,

                EnableCashRegister = !dto.IgnorujKasa,
                CashRegisterVisibility = (LData.Settings.CashRegisterVisibility)dto.WidocznoscRejestrowKasowoBankowych,
                CashRegisterOfflineNumeration = dto.KasaOfflineNumeracja,
                CashRegisterOfflineNumerationInfix = dto.KasaOfflineNumeracjaInfix,

                DefaultCashRegister = dto.Pracownik.WartosciDomyslne.KasaID,
                DefaultDifferentRegister = dto.Pracownik.WartosciDomyslne.InneID,
                DefaultBank = dto.Pracownik.WartosciDomyslne.BankID,

                DocumentsRequireUsingSignaturePadOnClosing = dto.DokumentyUzywajKontrolkiPodpisuPrzyZamknieciu,

                EventCardShowWorkDuration = !dto.ZdarzenieKartaNiePokazujRbh,
                EventsUseSignaturePad = dto.ZdarzeniaUzywajKontrolkiPodpisu,

                CompanyDefaultPriceGroup = dto.Firma.DomyslnaGrupaCen,

                MinimumSalesMargin = dto.MinimalnaMarzaSprzedazy,
                MinimumSalesMarginPriceGroupId = dto.MinimalnaMarzaSprzedazyGrupaCen,
                MarginForPriceThreshold = dto.MarzaDlaProguCeny,
                MarginThresholdPriceCalculatedFrom = dto.MarzaDlaProguCenyLiczonaOd,

                DocumentNumberOfDecimalPlaces = dto.DokumentLiczbaMiejscPoPrzecinku,
                ListNumberOfDecimalPlaces = dto.ListaLiczbaMiejscPoPrzecinku,

                WZInWarehousePrices = dto.WZCenyMag
            };

        }

        /// <summary>
        /// Copies only ID, code and name. The record type comes from the caller, so the same DTO
        /// shape serves any kind of simple record.
        /// </summary>
        public static LEntities.BasicData ReadBasicData(DTO.RekordZNazwaDTO dto, TypDanychRekordu type)
            => new LEntities.BasicData()
            {
                Id = dto.ID,
                Code = dto.Kod,
                Name = dto.Nazwa,
                EDataType = type
            };

        /// <summary>
        /// Stores the login as the code and builds the name as surname, one space, then forename.
        /// For example, Nazwisko "X" and Imie "Y" give "X Y". Because C# string concatenation
        /// treats null as empty, a null forename leaves a trailing space, as in "X ".
        /// </summary>
        public static LEntities.BasicData ReadEmployee(DTO.Pracownicy.Pracownik2DTO dto)
            => new LEntities.BasicData()
            {
                Id = dto.ID,
                EDataType = Allaren.API.DTO.TypDanychRekordu.Pracownik,
                Code = dto.Login,
                Name = dto.Nazwisko + " " + dto.Imie
            };


        /// <summary>
        /// Extension that builds the DTO for creating a new client, so no ID is sent. Each
        /// referenced record (payment form, price group, both employees, country, region) is
        /// wrapped in a SzukanyRekordDTO carrying the model's ID, even when that ID is empty.
        /// Platnik is the only exception: it is null when PayerId is null. GPS Y goes to the
        /// longitude field and X to the latitude field.
        /// </summary>
        public static DTO_CRM.KlientNowyDTO CreateClient(this LEntities.Client model)
            => new DTO_CRM.KlientNowyDTO()
            {
                Kod = model.Code,
                Nazwa = model.Name,
                Imie = model.Forename,
                Nazwisko = model.Surname,
                Nip = model.Nip,
                Upust = model.Discount,
                LimitKredytowy = model.CreditLimit,
                Opis = model.Description,
                StatusKlienta = model.ETyp,

                Email = model.EmailAddress,
                StronaWWW = model.WebsiteAddress,

                FormaPlatnosci = new DTO.SzukanyRekordDTO()
                {
                    ID = model.PaymentFormId
                },
                GrupaCen = new DTO.SzukanyRekordDTO()
                {
                    ID = model.PriceGroupId
                },
                PracownikOpiekun = new DTO.SzukanyRekordDTO()
                {
                    ID = model.EmployeeAttendantId
                },
                PracownikZnalazl = new DTO.SzukanyRekordDTO()
                {
                    ID = model.EmployeeFoundId
                },
                Platnik = model.PayerId == null
                    ? null
                    : new DTO.SzukanyRekordDTO()
                    {
                        ID = model.PayerId
                    },

                Adres = new DTO_CRM.AdresNowyDTO()
                {
                    KodPocztowy = model.AddressZipOrPostalCode,
                    Miejscowosc = model.AddressCity,
                    NrDomu = model.AddressBuildingNumber,
                    NrLokalu = model.AddressApartmentNumber,
                    Ulica = model.AddressStreet,
                    Kraj = new DTO.SzukanyRekordDTO()
                    {
                        ID = model.AddressCountryId
                    },
                    Region = new DTO.SzukanyRekordDTO()
                    {
                        ID = model.AddressStateOrProvinceId
                    }
                },

                LokalizacjaGpsDlugosc = model.GpsLocalizationY,
                LokalizacjaGpsSzerokosc = model.GpsLocalizationX
            };


        /// <summary>
        /// Mirrors CreateClient, so a mapping change usually belongs in both. Differences: this one
        /// sends the client ID, puts the code in NowyKod, omits Email and the payer, and adds user
        /// fields through CreateUserFields. Every other reference, including country and region, is
        /// wrapped in SzukanyRekordDTO the same way as on create.
        /// </summary>
        public static DTO.ZmianaDanychKlientaDTO UpdateClient(this LEntities.Client model)
            => new DTO.ZmianaDanychKlientaDTO()
            {
                ID = model.Id,
                NowyKod = model.Code,
                Nazwa = model.Name,
                Imie = model.Forename,
                Nazwisko = model.Surname,
                Nip = model.Nip,
                Upust = model.Discount,
                LimitKredytowy = model.CreditLimit,
                Opis = model.Description,
                StatusKlienta = model.ETyp,

                StronaWWW = model.WebsiteAddress,

                FormaPlatnosci = new DTO.SzukanyRekordDTO()
                {
                    ID = model.PaymentFormId
                },
                GrupaCen = new DTO.SzukanyRekordDTO()
                {
                    ID = model.PriceGroupId
                },
                PracownikOpiekun = new DTO.SzukanyRekordDTO()
                {
                    ID = model.EmployeeAttendantId
                },
                PracownikZnalazl = new DTO.SzukanyRekordDTO()
                {
                    ID = model.EmployeeFoundId
                },

                Adres = new DTO_CRM.AdresNowyDTO()
                {
                    KodPocztowy = model.AddressZipOrPostalCode,
                    Miejscowosc = model.AddressCity,
                    NrDomu = model.AddressBuildingNumber,
                    NrLokalu = model.AddressApartmentNumber,
                    Ulica = model.AddressStreet,
                    Kraj = new DTO.SzukanyRekordDTO()
                    {
                        ID = model.AddressCountryId
                    },
                    Region = new DTO.SzukanyRekordDTO()
                    {
                        ID = model.AddressStateOrProvinceId
                    }
                },

                LokalizacjaGpsDlugosc = model.GpsLocalizationY,
                LokalizacjaGpsSzerokosc = model.GpsLocalizationX,

                PolaUzytkownika = CreateUserFields(model.UserFields)
            };


        /// <summary>
        /// Extension that builds a full Client from the API's client DTO. dto.Adres and
        /// dto.Adres.Region are dereferenced without null checks, while a null Kraj gives country
        /// ID 0. For DomyslnaWalutaID, PlatnikID and OdbiorcaID, 0 becomes null and any other value
        /// is kept. Phone and email replace every "É" with ", ", so "111É222" becomes "111, 222".
        /// User fields are read with this client's ID and the KartaKlienta record type, and a null
        /// list stays null.
        /// </summary>
        public static LEntities.Client ReadClient(this DTO.CRM.KlientDTO dto)
        {
            // Only an exact match with this constant turns CreditLimit into null; any other value,
            // including 0, is kept. For example, 999999999 gives null and 5000 gives 5000.
            const int creditLimitNoLimitValue = 999999999;

            // Identity-document fields use ?. so a client without a document gets null number,
            // issue date and issuer rather than an exception. Payer price group, payment form,
            // currency and kind IDs are copied as-is, with no zero-to-null conversion like the one
            // for PayerId.
            var model = new LEntities.Client()
            {
                Id = dto.ID,
                Code = dto.Kod,
                Name = dto.Nazwa,
                Forename = dto.Imie,
                Surname = dto.Nazwisko,
                Nip = dto.Nip,
                Regon = dto.Regon,
                PhoneNumber = dto.Telefon?.Replace("É", ", "),
                EmailAddress = dto.Email?.Replace("É", ", "),
                Discount = dto.Upust,
                CreditLimit = dto.LimitKredytowy == creditLimitNoLimitValue ? (decimal?)null : dto.LimitKredytowy,
                Description = dto.Opis,
                ETyp = dto.StatusKlienta,
                IdentityDocumentNumber = dto.DokumentTozsamosci?.Numer,
                IdentityDocumentIssueDate = dto.DokumentTozsamosci?.DataWydania,
                IdentityDocumentIssuer = dto.DokumentTozsamosci?.OrganWydajacy,

                PaymentFormId = dto.FormaPlatnosciID,
                PriceGroupId = dto.GrupaCenID,
                PaymentPeriod = dto.OkresSplaty,
                KindId = dto.RodzajKlientaID,
                Liabilities = dto.Zadluzenie,

                AddressZipOrPostalCode = dto.Adres.KodPocztowy,
                AddressCity = dto.Adres.Miejscowosc,
                AddressBuildingNumber = dto.Adres.NrDomu,
                AddressApartmentNumber = dto.Adres.NrLokalu,
                AddressStreet = dto.Adres.Ulica,
                AddressCountryId = dto.Adres.Kraj?.ID ?? 0,
                AddressStateOrProvinceId = dto.Adres.Region.ID,

                WebsiteAddress = dto.StronaWWW,

                EDefaultExportation = dto.DomyslnaEksportowosc,

                CurrencyId = dto.DomyslnaWalutaID == 0 ? (int?)null : dto.DomyslnaWalutaID,
                EmployeeAttendantId = dto.PracownikOpiekunID,
                EmployeeFoundId = dto.PracownikZnalazlID,

                PayerId = dto.PlatnikID == 0 ? (int?)null : dto.PlatnikID,
                PayerName = dto.PlatnikNazwa,
                PayerNip = dto.PlatnikNip,
                PayerAddress = dto.PlatnikAdres,
                PayerAddressCity = dto.PlatnikMiasto,
                PayerAddressPostalCode = dto.PlatnikKodPocztowy,
                PayerPriceGroupId = dto.PlatnikGrupaCenID,
                PayerPaymentFormId = dto.PlatnikFormaPlatnosciID,
                PayerPaymentPeriod = dto.PlatnikOkresSplaty,
                PayerCurrencyId = dto.PlatnikDomyslnaWalutaID,
                PayerDiscount = dto.PlatnikUpust,
                PayerKindId = dto.PlatnikRodzajKlientaID,

                ReceiverId = dto.OdbiorcaID == 0 ? (int?)null : dto.OdbiorcaID,
                ReceiverName = dto.OdbiorcaNazwa,
                ReceiverNip = dto.OdbiorcaNip,
                ReceiverAddress = dto.OdbiorcaAdres,
                ReceiverAddressCity = dto.OdbiorcaMiasto,
                ReceiverAddressPostalCode = dto.OdbiorcaKodPocztowy,

                IsCertificated = dto.Certyfikowany,
                CreditLimitToUse = dto.LimitDoWykorzystania,

                UserFields = dto.PolaUzytkownika?.Select(x => ReadUserFieldValue(x, dto.ID, TypDanychRekordu.KartaKlienta)).ToArray()
            };

            return model;
        }

        /// <summary>
        /// Lightweight mapping for display lists. Unlike ReadClient it is not an extension method
        /// and copies only ID, name and code, so every other Client property keeps its default.
        /// </summary>
        public static LEntities.Client ReadClientDisplay(DTO.CRM.KlientDTO dto)
        {
            return new LEntities.Client()
            {
                Id = dto.ID,
                Name = dto.Nazwa,
                Code = dto.Kod
            };
        }

    }
}
