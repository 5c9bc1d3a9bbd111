/*
 * Builds request DTOs for the Vendo API. Each public static method returns a newly created query
 * object, such as KlientZapytanieDTO, ZdarzenieZapytanieDTO, DokumentZapytanieDTO or
 * TowarZapytanieDTO, filled with record IDs, filters, sorting and the ZwracanePola list of field
 * names to return. Most record types follow one pattern: a private base method sets the ID or
 * owner filters, and the list, card, display and offline variants add their own field lists on
 * top. Card queries pass their field list through two private extension methods that add
 * user-field names, depending on SettingsManager.Current and UserFieldsLookupManager.NeedsReload.
 * Several methods read SettingsManager.Current, ProfileManager, DbDictionaries or the clock when
 * called, so a built query reflects the state at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX;
using ELMEVEX.Utils;
using Zalledor.Internal.Enums;
using Ankiety2Plugin.API.DTO;
using Vendo.API.DB.Common;
using Vendo.API.DTO;
using Vendo.API.DTO.Bazowe;
using Vendo.API.DTO.CRM;
using Vendo.API.DTO.Dokumenty;
using Vendo.API.DTO.Magazyn;
using Vendo.API.DTO.Media;
using Vendo.API.DTO.Platnosci;
using Vendo.API.DTO.Pracownicy;
using Vendo.API.DTO.Produkcja;
using Vendo.API.DTO.Program.TalteZa;
using Vendo.API.DTO.Program.Zasoby;
using Vendo.API.DTO.Serwis;
using Vendo.API.DTO.Statusy;
using TalteZa.Data.Settings;
using TalteZa.Entities;
using TalteZa.Models;
using TalteZa.Models.Articles;
using TalteZa.Models.CashRegisters;
using TalteZa.Models.CRM;
using TalteZa.Modules.UserFields;
using Allaren.Logic;

namespace TalteZa.Data.Integration
{
    /// <summary>
    /// Has no settable fields. The static readonly string arrays (ClientFields, EventFields,
    /// DocumentFields, ArticleFields and others) are single shared instances, and some methods
    /// assign them directly to ZwracanePola. Code that receives such a query must not change those
    /// arrays element by element, or every later query would see the change.
    /// </summary>
    public static class VendoQueryHelper
    {
        /// <summary>
        /// Only sets TypDanych; every other filter on WyliczRekordyDTO stays at its default.
        /// </summary>
        public static WyliczRekordyDTO GetBasicDataQuery(TypDanychRekordu dataType) => new WyliczRekordyDTO { TypDanych = dataType };

        /// <summary>
        /// Asks only for active employees and six fields, with Cursor switched off.
        /// </summary>
        public static PracownikZapytanie2DTO GetEmployeeQuery() => new PracownikZapytanie2DTO { ZwracanePola = new[] { "Aktywny", "ID", "Imie", "Nazwisko", "Login", "DzialID" }, Aktywny = true, Cursor = false };

        /// <summary>
        /// List query for clients searched online. It starts from the list form of
        /// GetClientQueryCore: no id, so active clients of the three listed KlientTyp values. It
        /// then adds the search text, the row limit from settings and sorting by Nazwa. Both filter
        /// and condition are optional and independent; either, both or neither may be given.
        /// </summary>
        public static KlientZapytanieDTO GetClientOnlineListQuery(string searchFilter = null, ClientListFilter filter = null, ClientListCondition condition = null)
        {
            KlientZapytanieDTO query = GetClientQueryCore();

            query.ZwracanePola = new[] { "ID", "Kod", "Nazwa", "Adres", "Nip", "Telefon" };
            query.FiltrUniwersalny = searchFilter;
            // Read from SettingsManager.Current on every call, so a changed ClientsListLimit
            // applies to the next query built.
            query.Limit = SettingsManager.Current.ClientsListLimit;
            query.Sortowanie = new[] { new KlientZapytanieSortowanieDTO { Pole = KlientZapytanieSortowanie.Nazwa } };
            if (filter != null)
            {
                if (filter.EmployeeAttendant != null)
                {
                    query.OpiekunID = filter.EmployeeAttendant;
                }
                if (filter.Potential)
                {
                    // Adds Potencjalny to the activities set by GetClientQueryCore. Example: the
                    // core sets [Aktywny], so with Potential true the query covers Aktywny and
                    // Potencjalny. The ?? fallback only matters if Aktywnosci were null here, and
                    // the list form of the core never leaves it null.
                    query.Aktywnosci = (query.Aktywnosci ?? new KlientAktywnosc[0]).ArrayCombine(KlientAktywnosc.Potencjalny);
                }
            }
            // A condition switches the query to a context mode. The type restriction from the core
            // is dropped and ContextType and ClientId are passed through, while the activity
            // filter and any filter settings above stay in place.
            if (condition != null)
            {
                query.Typy = null;
                query.KontekstTryb = condition.ContextType;
                query.KlientKontekstID = condition.ClientId;
            }
            return query;
        }

        /// <summary>
        /// Card query for one client. GetClientQueryCore(id) gives KlienciID = [id] and Limit 1.
        /// The field list is ClientFields, plus user-field definitions when NeedsReload reports the
        /// client lookups as needing a reload, plus user-field values when they are enabled for
        /// Klient.
        /// </summary>
        public static KlientZapytanieDTO GetClientOnlineCardQuery(int id)
        {
            KlientZapytanieDTO query = GetClientQueryCore(id);

            // ClientFields is assigned here and then replaced by the results of the two extension
            // calls. Each call works on the previous result, with definitions considered first and
            // values second.
            query.ZwracanePola = ClientFields;
            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldsDefinitionsIfNeeded(UserFieldsLookupManager.NeedsReload(TypDanychRekordu.Klient));
            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldValues(TypDanychRekordu.Klient);
            // ParametrWartosc is "1" when ClientsUserFieldsEnableOnlyWithWwwFlag is on and an
            // empty string otherwise. The parameter is attached to PolaUzytkownikaDefinicje
            // whether or not that field was added above.
            query.ZwracanePolaParametry = new ZwracanePoleParametrDTO[]
                            {
                                new ZwracanePoleParametrDTO { ZwracanePole = "PolaUzytkownikaDefinicje", ParametrNazwa = "WymianaWww", ParametrWartosc = SettingsManager.Current.ClientsUserFieldsEnableOnlyWithWwwFlag ? "1" : ""}
                            };
            query.Aktywnosci = null; //Zwracamy ich zawsze, bo przy odczycie lokalnym na potrzeby karty klienta musimy mieć je wszystkie
            return query;
        }

        /// <summary>
        /// Serves both a full offline download (id null) and a refresh of one client. With no id,
        /// the core restricts to active clients, and Typy is then cleared so every client type is
        /// fetched. With an id, the query is KlienciID = [id] with Limit 1. Telefony and
        /// AdresyEmail are combined with ClientFields for the offline copy.
        /// </summary>
        public static KlientZapytanieDTO GetClientOfflineQuery(int? id = null)
        {
            KlientZapytanieDTO query = GetClientQueryCore(id);

            query.Typy = null;
            query.ZwracanePola = CollectionHelper.Combine(ClientFields, new[] { "Telefony", "AdresyEmail" }).ToArray();

            return query;
        }

        /// <summary>
        /// Single-client query limited to the client's own pricing and payment fields and the
        /// Platnik* and Odbiorca* groups.
        /// </summary>
        public static KlientZapytanieDTO GetClientPaymentInfoQuery(int id)
        {
            KlientZapytanieDTO query = GetClientQueryCore(id);

            query.ZwracanePola = new[]
            {
                "ID", "Nazwa", "GrupaCenID", "FormaPlatnosciID", "OkresSplaty", "DomyslnaWalutaID", "Certyfikowany", "Adres",
                "PlatnikID", "PlatnikNazwa", "PlatnikNip", "PlatnikAdres", "PlatnikMiasto", "PlatnikKodPocztowy", "PlatnikGrupaCenID", "PlatnikFormaPlatnosciID", "PlatnikOkresSplaty", "PlatnikDomyslnaWalutaID", "PlatnikUpust", "PlatnikRodzajKlientaID",
                "OdbiorcaID", "OdbiorcaKod", "OdbiorcaNazwa", "OdbiorcaNip", "OdbiorcaAdres",
                "OdbiorcaMiasto", "OdbiorcaKodPocztowy",
            };

            return query;
        }

        /// <summary>
        /// Lightweight lookup returning ID, Nazwa and Kod for several clients. Unlike the other
        /// client queries it does not use GetClientQueryCore, so no activity, type or limit filter
        /// is set.
        /// </summary>
        public static KlientZapytanieDTO GetClientDisplayQuery(int[] ids)
        {
            var query = new KlientZapytanieDTO();

            query.KlienciID = ids;
            query.ZwracanePola = new[] { "ID", "Nazwa", "Kod" };

            return query;
        }

        /// <summary>
        /// Returns a KlientGrupaZapytanieDTO with every filter at the DTO's defaults.
        /// </summary>
        public static KlientGrupaZapytanieDTO GetClientGroupQuery()
        {
            var query = new KlientGrupaZapytanieDTO();

            return query;
        }

        /// <summary>
        /// Base client field list shared by the card and offline queries. GetClientOnlineCardQuery
        /// assigns this very instance to ZwracanePola before the extension calls.
        /// </summary>
        static readonly string[] ClientFields = new[]
            {
                "ID", "Kod", "Nazwa", "Imie", "Nazwisko", "Nip", "Regon", "Telefon", "Email", "Upust", "LimitKredytowy", "Opis", "StatusKlienta", "DokumentTozsamosci", "FormaPlatnosciID", "GrupaCenID", "OkresSplaty", "RodzajKlientaID", "Zadluzenie", "Adres", "StronaWWW",
                "DomyslnaEksportowosc", "DomyslnaWalutaID", "PracownikOpiekunID", "PracownikZnalazlID", "Certyfikowany", "LimitDoWykorzystania",
                "PlatnikID", "PlatnikNazwa", "PlatnikNip", "PlatnikAdres", "PlatnikMiasto", "PlatnikKodPocztowy", "PlatnikGrupaCenID", "PlatnikFormaPlatnosciID", "PlatnikOkresSplaty", "PlatnikDomyslnaWalutaID", "PlatnikUpust", "PlatnikRodzajKlientaID",
                "OdbiorcaID", "OdbiorcaKod", "OdbiorcaNazwa", "OdbiorcaNip", "OdbiorcaAdres",
                "OdbiorcaMiasto", "OdbiorcaKodPocztowy"
            };

        /// <summary>
        /// Works in two modes decided by id. Null gives list mode: active clients only, only the
        /// Nieokreślony, Potencjalny and Oznaczony types, and no limit set here. A value gives
        /// single-record mode: KlienciID = [id] and Limit 1, with no activity or type filter.
        /// Callers that need all types set Typy to null afterwards.
        /// </summary>
        private static KlientZapytanieDTO GetClientQueryCore(int? id = null)
        {
            var query = new KlientZapytanieDTO();
            if (id == null)
            {
                query.Aktywnosci = new[] { KlientAktywnosc.Aktywny };
                query.Typy = new[] { KlientTyp.Nieokreślony, KlientTyp.Potencjalny, KlientTyp.Oznaczony };
            }
            else
            {
                query.KlienciID = new[] { id.Value };
                query.Limit = 1;
            }

            return query;
        }

        /// <summary>
        /// People of one client for an online list. The client is passed as KlientDomyslnyID, not
        /// as KlienciID. Results are sorted by DomyslnyKlient first and Nazwisko second.
        /// </summary>
        public static OsobaKlientaZapytanieDTO GetClientPersonOnlineListQuery(int clientId, ClientPeopleListFilter filter = null)
        {
            var condition = GetClientPersonQueryCore(defaultClient: clientId);

            condition.Sortowanie = new[]
                                   {
                                       new OsobaKlientaZapytanieSortowanieDTO {Pole = OsobaKlientaZapytanieSortowanie.DomyslnyKlient},
                                       new OsobaKlientaZapytanieSortowanieDTO {Pole = OsobaKlientaZapytanieSortowanie.Nazwisko},
                                   };
            condition.ZwracanePola = new[] { "ID", "Imie", "Nazwisko", "Powiazania" };
            // The == true comparison covers both a null filter and a null-propagated result. When
            // ActiveOnly is false or no filter is given, Aktywni keeps the DTO default.
            if (filter?.ActiveOnly == true)
            {
                condition.Aktywni = true;
            }

            return condition;
        }

        /// <summary>
        /// Display lookup by several IDs returning just ID, Imie and Nazwisko; it does not go
        /// through GetClientPersonQueryCore.
        /// </summary>
        public static OsobaKlientaZapytanieDTO GetClientPersonDisplay(int[] ids)
        {
            var query = new OsobaKlientaZapytanieDTO();

            query.OsobyKlientaID = ids;
            query.ZwracanePola = new[] { "ID", "Imie", "Nazwisko" };

            return query;
        }

        /// <summary>
        /// Card for one person: OsobyKlientaID = [id] and the ClientPersonFields list combined with
        /// Powiazania.
        /// </summary>
        public static OsobaKlientaZapytanieDTO GetClientPersonOnlineCardQuery(int id)
        {
            var query = GetClientPersonQueryCore(id);

            query.ZwracanePola = CollectionHelper.Combine(ClientPersonFields, new[] { "Powiazania" }).ToArray();

            return query;
        }

        /// <summary>
        /// Offline variant that can filter by one person id, by a set of clients via KlienciID, by
        /// both, or by neither when both arguments are null. The field list is the same as the card
        /// query's.
        /// </summary>
        public static OsobaKlientaZapytanieDTO GetClientPersonOfflineQuery(int? id = null, int[] clientsIds = null)
        {
            var query = GetClientPersonQueryCore(id, clientsIds);

            query.ZwracanePola = CollectionHelper.Combine(ClientPersonFields, new[] { "Powiazania" }).ToArray();

            return query;
        }

        static readonly string[] ClientPersonFields = new[] { "ID", "KlientDomyslnyID", "Imie", "Nazwisko", "Opis", "CzyAktywna", "Emaile", "Telefony" };

        /// <summary>
        /// Maps each optional argument to its own filter. A null id gives a null OsobyKlientaID
        /// rather than an empty array, so that filter is left unset.
        /// </summary>
        private static OsobaKlientaZapytanieDTO GetClientPersonQueryCore(int? id = null, int[] clientIds = null, int? defaultClient = null)
        {
            var query = new OsobaKlientaZapytanieDTO();

            query.OsobyKlientaID = id != null ? new[] { id.Value } : null;
            query.KlienciID = clientIds;
            query.KlientDomyslnyID = defaultClient;

            return query;
        }

        static readonly string[] RodoAggrementsFields = new[] { "ID", "PolaUzytkownika" };

        /// <summary>
        /// Filters by the linked object's type and single ID, with TylkoOstatnia set to true, and
        /// returns only the two fields in RodoAggrementsFields.
        /// </summary>
        public static ZgodaRodoZapytanieDTO GetRodoAggrementsOnlineListQuery(TypDanychRekordu connectedObjectDataType, int connectedObjectId)
        {
            var query = new ZgodaRodoZapytanieDTO();
            query.ObiektPowiazanyID = new int[] { connectedObjectId };
            query.ObiektPowiazanyDataTyp = connectedObjectDataType;
            query.TylkoOstatnia = true;
            query.ZwracanePola = RodoAggrementsFields;

            return query;
        }

        /// <summary>
        /// The kinds come straight from SettingsManager.Current.SupportedEvents; whatever that
        /// setting holds, including null, is assigned unchanged.
        /// </summary>
        public static ZdarzenieRodzajeZapytanieDTO GetEventKindQuery()
        {
            var query = new ZdarzenieRodzajeZapytanieDTO();

            query.RodzajeID = SettingsManager.Current.SupportedEvents;

            return query;
        }

        public static MailZapytanieDTO GetMailQuery(int id)
        {
            var query = new MailZapytanieDTO();
            query.ZwracanePola = new[] { "ID", "CzyWiadomoscOdczytana", "CzyWyslanoOdpowiedz", "Do", "KopiaDo", "Temat", "Tresc", "TrescHtml", "Od", "Typ", "UkrytaKopiaDo" };
            query.MaileID = new[] { id };

            return query;
        }


        /// <summary>
        /// Builds the online event list. The base query gets no ids, plus the client, order and
        /// interval filters and the FiltrSpraw type. Kinds, sorting and the employee and status
        /// flags are then chosen from the interval, the filter, and whether a client or order was
        /// given.
        /// </summary>
        public static ZdarzenieZapytanieDTO GetEventOnlineListQuery(int? userId, int? clientId, int? orderId, DateTimeInterval? interval = null, string searchFilter = null, EventListFilter filter = null, ListaZdarzenFiltrSpraw type = ListaZdarzenFiltrSpraw.ZProcedurami)
        {
            var eventsQuery = GetEventBaseQuery(null, clientId, orderId, interval, type);
            // A Kind in the filter narrows the list to that one kind. Otherwise every kind from
            // DbDictionaries is taken except the Email kind and the kind with Id 9, so the result
            // depends on the dictionary loaded at call time.
            eventsQuery.RodzajeID = filter?.Kind?.ToSingletonArray() ?? DbDictionaries.GetEventKinds().Where(x => x.Id != (int)ZadarzenieRodzaj.Email && x.Id != 9)
                .Select(x => x.Id).ToArray();

            eventsQuery.FiltrUniwersalny = searchFilter;

            eventsQuery.ZwracanePola = new[]
            {
                "ID", "DataCzasRozpoczecia", "DataCzasZakonczenia", "DataCzasTerminZakonczenia", "Wlasciciel", "Temat", "Opis", "Priorytet",
                "SprawaID", "KlientID", "KlientNazwa", "KlientKod", "StanRealizacji", "WlascicielNazwa"
            };

            // Sorting depends on the case. With an interval, the extra sort fields are used:
            // creation time for commissioned events, otherwise start time then priority. Without
            // an interval but with a client or order, start time descending puts the latest start
            // first. Otherwise the sort is by creation date.
            if (interval.HasValue)
            {
                if (filter?.Commissioned == true)
                {
                    eventsQuery.SortowanieDodatkowe = new[] { new ZdarzenieZapytanieSortowanieDTO() { Pole = ZdarzenieZapytanieSortowanie.DataCzasUtworzenia } };
                }
                else
                {
                    eventsQuery.SortowanieDodatkowe = new[]
                                                         {
                                                             new ZdarzenieZapytanieSortowanieDTO() { Pole = ZdarzenieZapytanieSortowanie.DataCzasRozpoczecia },
                                                             new ZdarzenieZapytanieSortowanieDTO() { Pole = ZdarzenieZapytanieSortowanie.Priorytet },
                                                         };
                }
            }
            else if (orderId != null || clientId != null)
            {
                eventsQuery.Sortowanie = ZdarzenieZapytanieSortowanie.DataCzasRozpoczecia;
                eventsQuery.SortowanieMalejaco = true;
            }
            else
            {
                eventsQuery.Sortowanie = ZdarzenieZapytanieSortowanie.DataUtworzenia;
            }

            if (filter != null)
            {
                // Example: with EmployeeId 5 and both Commissioned and IsCalendarView true, the
                // query asks for events entered by employee 5 (WpisujacyID) with
                // BezZdarzenWpisujacego set. With either flag false, it filters on PracownikID 5
                // instead.
                if (filter.EmployeeId != null)
                {
                    if (filter.Commissioned && filter.IsCalendarView)
                    {
                        eventsQuery.WpisujacyID = filter.EmployeeId;
                        eventsQuery.BezZdarzenWpisujacego = true;
                    }
                    else
                    {
                        eventsQuery.PracownikID = filter.EmployeeId.Value;
                    }
                }

                // Only the calendar view uses the three status flags, each inverted into a Bez*
                // exclusion. Example: InRealization true, Canceled false and Executed true give
                // BezWRealizacji false, BezAnulowanych true and BezWykonanych false. Other views
                // always include in-realization events and drop cancelled and executed ones.
                if (filter.IsCalendarView)
                {
                    eventsQuery.BezWRealizacji = !filter.InRealization;
                    eventsQuery.BezAnulowanych = !filter.Canceled;
                    eventsQuery.BezWykonanych = !filter.Executed;
                }
                else
                {
                    eventsQuery.BezWRealizacji = false;
                    eventsQuery.BezAnulowanych = true;
                    eventsQuery.BezWykonanych = true;
                }
            }
            else
            {
                // Without a filter, the list is scoped to the signed-in profile's VendoUserID.
                // When that is null, the employee filter becomes 0 rather than staying unset.
                eventsQuery.PracownikID = ProfileManager.Instance.Profile.VendoUserID ?? 0;
                eventsQuery.BezAnulowanych = true;
                eventsQuery.BezWykonanych = true;
            }

            return eventsQuery;
        }

        /// <summary>
        /// Display lookup for several events returning only ID and Numer; the FiltrSpraw type
        /// defaults to BezSpraw, as in the base query.
        /// </summary>
        public static ZdarzenieZapytanieDTO GetEventDisplayQuery(int[] ids, ListaZdarzenFiltrSpraw type = ListaZdarzenFiltrSpraw.BezSpraw)
        {
            var query = GetEventBaseQuery(ids: ids, type: type);
            query.ZwracanePola = new[] { "ID", "Numer" };

            return query;
        }

        /// <summary>
        /// Card for one event: EventFields plus four card-only fields. The getUserFieldsDefinitions
        /// flag lets a caller skip definitions even when NeedsReload asks for them. Values are
        /// still added whenever user fields are enabled for Zdarzenie.
        /// </summary>
        public static ZdarzenieZapytanieDTO GetEventOnlineCardQuery(int id, ListaZdarzenFiltrSpraw type = ListaZdarzenFiltrSpraw.BezSpraw, bool getUserFieldsDefinitions = true)
        {
            var query = GetEventBaseQuery(ids: new[] { id }, type: type);

            query.ZwracanePola = CollectionHelper.Combine(EventFields, new[]
                                                     {
                                                         "KlientNazwa", "ZdarzenieWystepujeWStrukturzeZlecenia", "PlanowanyCzasTrwaniaWMinutach", "RbhZdarzeniaDziesietnie"
                                                     }).ToArray();

            // Values are added before definitions here, the reverse of the client card; each call
            // builds on the result of the one before.
            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldValues(TypDanychRekordu.Zdarzenie);
            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldsDefinitionsIfNeeded(UserFieldsLookupManager.NeedsReload(TypDanychRekordu.Zdarzenie) && getUserFieldsDefinitions);

            return query;
        }

        /// <summary>
        /// Offline download of the signed-in user's events, or of one event when id is given. The
        /// (int[])null cast gives both branches of the conditional the same int[] type.
        /// </summary>
        public static ZdarzenieZapytanieDTO GetEventOfflineQuery(int? id = null)
        {
            var query = GetEventBaseQuery(ids: id == null ? (int[])null : new[] { id.Value });
            // Unlike the online list, only the Email kind is excluded here.
            query.RodzajeID = DbDictionaries.GetEventKinds().Where(x => x.Id != (int)ZadarzenieRodzaj.Email).Select(x => x.Id).ToArray();

            // VendoUserID.Value throws InvalidOperationException when the profile has no Vendo
            // user, so this query can only be built for a linked profile. The owner filter is that
            // user, and cancelled and executed events are left out.
            query.Wlasciciel = new PracownikLubGrupa { PracownikID = ProfileManager.Instance.Profile.VendoUserID.Value };
            query.BezAnulowanych = true;
            query.BezWykonanych = true;
            query.ZwracanePola = EventFields;

            return query;
        }

        /// <summary>
        /// Events in a date range, optionally for one employee. The three booleans say what to
        /// include and are inverted into the Bez* flags. With the defaults (true, false, false),
        /// BezWRealizacji is false, BezAnulowanych true and BezWykonanych true, so in-realization
        /// events are kept and cancelled and executed ones excluded.
        /// </summary>
        public static ZdarzenieZapytanieDTO GetEventListRangeQuery(DateTimeInterval interval, int? employeeId, bool inRealization = true, bool canceled = false, bool executed = false)
        {
            var query = GetEventBaseQuery(interval: interval);
            query.RodzajeID = DbDictionaries.GetEventKinds().Where(x => x.Id != (int)ZadarzenieRodzaj.Email).Select(x => x.Id).ToArray();
            query.BezWRealizacji = !inRealization;
            query.BezAnulowanych = !canceled;
            query.BezWykonanych = !executed;
            // Without an employee, this method sets no PracownikID value and the DTO default
            // stays.
            if (employeeId != null)
            {
                query.PracownikID = employeeId.Value;
            }

            query.ZwracanePola = EventFields;

            return query;
        }

        /// <summary>
        /// Mail list query: only the Email event kind, active, outside cases, sorted by creation
        /// time with the newest first.
        /// </summary>
        public static ZdarzenieZapytanieDTO GetEventMailQuery(EMailType type,  string searchFilter = null, EmailListFilter filter = null)
        {
            var query = new ZdarzenieZapytanieDTO();
            query.FiltrSpraw = ListaZdarzenFiltrSpraw.BezSpraw;
            query.Aktywne = true;
            // Keeps the dictionary entry whose Id equals the Email kind. RodzajeID therefore holds
            // that one id, or is empty if the loaded dictionary lacks it.
            query.RodzajeID = DbDictionaries.GetEventKinds().Where(x => x.Id == (int)ZadarzenieRodzaj.Email).Select(x => x.Id).ToArray();
            query.FiltrUniwersalny = searchFilter;
            query.ZwracanePola = new[] {"ID", "DataCzasRozpoczecia", "Wlasciciel", "Temat", "Numer", "KlientNazwa", "MailCzyWiadomoscOdczytana" };
            query.Sortowanie = ZdarzenieZapytanieSortowanie.DataCzasUtworzenia;
            query.SortowanieMalejaco = true;
            // Converts EMailType to MailTyp by numeric value, so the members of the two enums have
            // to line up number for number.
            query.MailTyp = (MailTyp)type;
            // A filter adds the date range and the three status flags, inverted the same way as in
            // the event lists. Without a filter, DataOd, DataDo and the Bez* flags keep the DTO
            // defaults.
            if (filter != null)
            {
                query.DataOd = filter.Start;
                query.DataDo = filter.End;
                query.BezWRealizacji = !filter.InRealization;
                query.BezAnulowanych = !filter.Canceled;
                query.BezWykonanych = !filter.Executed;
            }
            return query;
        }

        /// <summary>
        /// Core event field list used by the card, offline, range and case queries. The offline,
        /// range and case queries assign this instance directly.
        /// </summary>
        static readonly string[] EventFields = new[]
        {
            "ID", "DataCzasRozpoczecia", "DataCzasTerminZakonczenia", "DataCzasZakonczenia", "KlientID", "OsobaKlientaID", "ZlecenieID", "ZlecenieNumer", "ZlecenieTyp", "Temat", "Opis", "Miejsce", "Numer", "Dynamiczne", "WpisujacyID",
            "Wlasciciel", "RodzajID", "Priorytet", "StanRealizacji", "SprawaID", "ZdarzenieNadrzedneID", "MailID"
        };


        /// <summary>
        /// Loads cases themselves: the given IDs are passed as ZdarzeniaID with FiltrSpraw set to
        /// Sprawy.
        /// </summary>
        public static ZdarzenieZapytanieDTO GetEventCaseOfflineQuery(int[] caseIds)
        {
            var query = GetEventBaseQuery(ids: caseIds, type: ListaZdarzenFiltrSpraw.Sprawy);
            query.ZwracanePola = EventFields;
            return query;
        }

        /// <summary>
        /// Child items of one event, in ascending creation order, with ZdarzenieNadrzedneID
        /// combined into the base field list.
        /// </summary>
        public static ZdarzenieZapytanieDTO GetChildEventsList(int eventId)
        {
            var query = GetChildEventsListBase();
            query.PozycjePodrzedneDlaPozycjiID = eventId;
            query.ZwracanePola = CollectionHelper.Combine(query.ZwracanePola, new[] { "ZdarzenieNadrzedneID" }).ToArray();
            return query;
        }

        /// <summary>
        /// Events of one case, filtered by SprawaID, with the same fields and ordering as the child
        /// list.
        /// </summary>
        public static ZdarzenieZapytanieDTO GetEventInCase(int caseId)
        {
            var query = GetChildEventsListBase();
            query.SprawaID = caseId;
            return query;
        }

        /// <summary>
        /// Returns a ProceduraSprawyZapytanieDTO with every filter at its default.
        /// </summary>
        public static ProceduraSprawyZapytanieDTO GetCaseProcedureQuery()
        {
            var query = new ProceduraSprawyZapytanieDTO();

            return query;
        }

        /// <summary>
        /// Shared starting point for most event queries. FiltrSpraw and Aktywne are always set, and
        /// each other argument maps to one filter. A null interval leaves DataOd and DataDo null
        /// through the ?. operator, so this method applies no date range.
        /// </summary>
        private static ZdarzenieZapytanieDTO GetEventBaseQuery(int[] ids = null, int? clientId = null, int? orderId = null, DateTimeInterval? interval = null, ListaZdarzenFiltrSpraw type = ListaZdarzenFiltrSpraw.BezSpraw)
        {
            var query = new ZdarzenieZapytanieDTO
            {
                FiltrSpraw = type,
                Aktywne = true,
                ZdarzeniaID = ids,
                KlientID = clientId,
                ZlecenieID = orderId,
                DataOd = interval?.Start,
                DataDo = interval?.End,
            };

            return query;
        }

        /// <summary>
        /// Starts from a new DTO rather than GetEventBaseQuery, so FiltrSpraw and Aktywne keep the
        /// DTO defaults. Ascending creation time puts the oldest items first.
        /// </summary>
        private static ZdarzenieZapytanieDTO GetChildEventsListBase()
        {
            var query = new ZdarzenieZapytanieDTO();

            query.ZwracanePola = new[] { "DataCzasUtworzenia", "WlascicielNazwa", "Temat", "Opis", "StanRealizacji", "ZdarzenieNadrzedneID", "LP", "LpPrefix" };
            query.Sortowanie = ZdarzenieZapytanieSortowanie.DataCzasUtworzenia;
            query.SortowanieMalejaco = false;
            return query;
        }

        /// <summary>
        /// Extra fields requested by GetUniversalSearchQuery near the end of the class.
        /// </summary>
        static readonly string[] UniversalSearchFields = new[] { "Grupa", "Tytul", "Opis", "Link" };

        /// <summary>
        /// Phone numbers of the given linked objects. The IDs array is passed in normal form, so
        /// ObiektPowiazanyID is exactly the caller's array, null included.
        /// </summary>
        public static TelefonZapytanieDTO GetPhoneNumberListOnlineQuery(TypDanychRekordu connectedObjectType, int[] connectedObjectIDs)
        {
            var query = GetPhoneNumberBaseQuery(null, connectedObjectType, connectedObjectIDs);
            query.ZwracanePola = new[] { "ID", "Numer", "NumerZnormalizowany" };

            return query;
        }

        /// <summary>
        /// Card for one phone number. The call passes no objectId argument, so C# fills the params
        /// array with an empty array rather than null: ObiektPowiazanyID is int[0] while
        /// ObiektPowiazanyDataTyp is null.
        /// </summary>
        public static TelefonZapytanieDTO GetPhoneNumberCardQuery(int id)
        {
            var query = GetPhoneNumberBaseQuery(new[] { id }, null);
            query.ZwracanePola = new[] { "ID", "ObiektPowiazanyID", "ObiektPowiazanyDataTyp", "ZgodaNaInformacjeHandlowe", "ZgodaNaKomunikatyNewslettery", "NumerWewnetrzny", "Komorkowy", "Fax", "Stacjonarny", "Sms", "Nieoficjalny", "NumerZnormalizowany", "Numer", "Uwagi" };

            return query;
        }

        /// <summary>
        /// objectId is a params array, so callers may pass IDs one by one, pass an existing array,
        /// or pass nothing, which yields an empty array.
        /// </summary>
        private static TelefonZapytanieDTO GetPhoneNumberBaseQuery(int[] ids = null, TypDanychRekordu? objectType = null, params int[] objectId)
        {
            return new TelefonZapytanieDTO
            {
                ID = ids,
                ObiektPowiazanyDataTyp = objectType,
                ObiektPowiazanyID = objectId
            };
        }

        /// <summary>
        /// E-mail addresses of the given linked objects, returning only ID and Adres.
        /// </summary>
        public static AdresEmailZapytanieDTO GetEmailAddressListOnlineQuery(TypDanychRekordu connectedObjectType, int[] connectedObjectIDs)
        {
            var query = GetEmailAddressBaseQuery(null, connectedObjectType, connectedObjectIDs);
            query.ZwracanePola = new[] { "ID", "Adres" };

            return query;
        }

        /// <summary>
        /// Card for one address. Unlike the phone card, the linked-object filter stays null,
        /// because GetEmailAddressBaseQuery takes a plain array with a null default.
        /// </summary>
        public static AdresEmailZapytanieDTO GetEmailAddressCardQuery(int id)
        {
            var query = GetEmailAddressBaseQuery(new[] { id });
            query.ZwracanePola = new[] { "ID", "ObiektPowiazanyID", "ObiektPowiazanyDataTyp", "Adres", "ZgodaNaInformacjeHandlowe", "ZgodaNaKomunikatyINewslettery", "Uwagi" };

            return query;
        }

        private static AdresEmailZapytanieDTO GetEmailAddressBaseQuery(int[] ids = null, TypDanychRekordu? connectedObjectType = null, int[] connectedObjectIDs = null) => new AdresEmailZapytanieDTO
        {
            ID = ids,
            ObiektPowiazanyDataTyp = connectedObjectType,
            ObiektPowiazanyID = connectedObjectIDs
        };


        /// <summary>
        /// Fetches only the Typ field of one order, selected by its ID.
        /// </summary>
        public static ZlecenieZapytanieDTO GetOrderTypeInfoQuery(int orderId)
        {
            var query = new ZlecenieZapytanieDTO();

            query.ZleceniaID = new[] { orderId };
            query.ZwracanePola = new[] { "Typ" };

            return query;
        }

        /// <summary>
        /// Generic, so the same base serves ZlecenieZapytanieDTO and its derived query types; the
        /// new() constraint lets it create the DTO. With no IDs passed, as in GetOrderListQuery,
        /// ZleceniaID becomes an empty array rather than null.
        /// </summary>
        public static TZlecenieZapytanieDTO GetOrderBaseQuery<TZlecenieZapytanieDTO>(params int[] processesIds) where TZlecenieZapytanieDTO : ZlecenieZapytanieDTO, new()
        {
            var query = new TZlecenieZapytanieDTO();

            query.ZleceniaID = processesIds;

            return query;
        }

        /// <summary>
        /// List of orders for any derived query type. The filter is copied field by field, with the
        /// four status flags inverted into Bez* exclusions, so Suspended false gives
        /// BezPrzedplanowanych true. ClientId, SupervisorId and KindId are assigned as they are,
        /// null included.
        /// </summary>
        public static TZlecenieZapytanieDTO GetOrderListQuery<TZlecenieZapytanieDTO>(
            string searchFilter = null, OrderListFilter filter = null,
            (OrderSortColumn sortColumn, bool isDescending)? sortSettings = null)
            where TZlecenieZapytanieDTO : ZlecenieZapytanieDTO, new()
        {
            var query = GetOrderBaseQuery<TZlecenieZapytanieDTO>();

            query.ZwracanePola = new[]
            {
                "ID", "ZlecenieNumer", "Klient1Nazwa", "DataCzasRozpoczecia", "PracownikID", "PracownikImieNazwisko", "StanRealizacji", "StatusNazwa", "Temat"
            };

            query.FiltrUniwersalny = searchFilter;
            if (filter != null)
            {
                query.BezPrzedplanowanych = !filter.Suspended;
                query.BezPlanowanych = !filter.InRealization;
                query.BezAnulowanych = !filter.Cancelled;
                query.BezWykonanych = !filter.Executed;
                query.DataOd = filter.Start;
                query.DataDo = filter.End;
                query.KlientID = filter.ClientId;
                query.PracownikOdpowiedzialnyID = filter.SupervisorId;
                query.RodzajID = filter.KindId;
            }

            // An explicit sort converts OrderSortColumn to ZlecenieZapytanieSortowanie by numeric
            // value, so the two enums must match. Without one, the newest orders by DataUtworzenia
            // come first.
            if (sortSettings.HasValue)
            {
                query.Sortowanie = new[] { new ZlecenieZapytanieSortowanieDTO { Pole = (ZlecenieZapytanieSortowanie)sortSettings.Value.sortColumn, Malejaco = sortSettings.Value.isDescending } };
            }
            else
            {
                query.Sortowanie = new[] { new ZlecenieZapytanieSortowanieDTO { Pole = ZlecenieZapytanieSortowanie.DataUtworzenia, Malejaco = true}};
            }

            return query;
        }

        /// <summary>
        /// Reuses the list query so the same search text and filter apply. It then sets
        /// TylkoPodsumowanie and asks only for the three counters. The default sort from the list
        /// query stays on the DTO.
        /// </summary>
        public static TZlecenieZapytanieDTO GetOrderSummaryQuery<TZlecenieZapytanieDTO>(
            string searchFilter = null, OrderListFilter filter = null)
            where TZlecenieZapytanieDTO : ZlecenieZapytanieDTO, new()
        {
            var query = GetOrderListQuery<TZlecenieZapytanieDTO>(searchFilter, filter);
            query.TylkoPodsumowanie = true;
            query.ZwracanePola = new[]
            {
                "LiczbaWRealizacji", "LiczbaWykonanych", "LiczbaAnulowanych"
            };
            return query;
        }

        /// <summary>
        /// Card for one order of the base type, with user-field values and definitions for Zlecenie
        /// added after the fixed field list.
        /// </summary>
        public static ZlecenieZapytanieDTO GetOrderCardQuery(int orderId)
        {
            var query = GetOrderBaseQuery<ZlecenieZapytanieDTO>(orderId);

            query.ZwracanePola = new[]
            {
                "ID", "ZlecenieNumer", "RodzajID", "RodzajProjektuID", "DataCzasRozpoczecia", "DataCzasZakonczenia", "DataTerminZakonczenia",
                "Klient1ID", "Klient1Nazwa", "Opis", "Typ", "OpisWykonania", "OpisKoncowy", "Nazwa",
                "NazwaProjektu", "KierownikID", "PracownikID", "MiejsceWyk", "StanRealizacji", "StatusNazwa", "DataUtworzenia"
            };

            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldValues(TypDanychRekordu.Zlecenie);
            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldsDefinitionsIfNeeded(UserFieldsLookupManager.NeedsReload(TypDanychRekordu.Zlecenie));

            return query;
        }

        /// <summary>
        /// Process card. The field name comes from nameof(Zlecenie.Typ), which the compiler turns
        /// into the string Typ, so renaming that property also changes the requested field.
        /// </summary>
        public static ProcesZapytanieDTO GetProcessCardQuery(int processId)
        {
            const string typ = nameof(Zlecenie.Typ);

            var query = GetProcessBaseQuery(processId);

            query.ZwracanePola = new[]
            {
                "ID", "ZlecenieNumer", "RodzajID", "RodzajProcesuID", "DataCzasRozpoczecia", "DataCzasZakonczenia", "DataTerminZakonczenia",
                "Klient1ID", "Klient1Nazwa", "Opis", typ, "StanRealizacji", "StatusNazwa", "DataUtworzenia",
                "OdpowiedzialnyID", "PracownikID", "StatusID"
            };

            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldValues(TypDanychRekordu.Zlecenie);
            // User-field values depend on the setting for TypDanychRekordu.Zlecenie, while the
            // definitions check passes the numeric key to NeedsReload; the two decisions are made
            // separately.
            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldsDefinitionsIfNeeded(UserFieldsLookupManager.NeedsReload(1034));

            return query;
        }

        /// <summary>
        /// Display lookup returning ID and ZlecenieNumer for any order query type.
        /// </summary>
        public static TOrderQuery GetOrderDisplayQuery<TOrderQuery>(int[] ids) where TOrderQuery : ZlecenieZapytanieDTO, new()
        {
            var query = new TOrderQuery();

            query.ZleceniaID = ids;
            query.ZwracanePola = new[] { "ID", "ZlecenieNumer" };

            return query;
        }

        private static ProcesZapytanieDTO GetProcessBaseQuery(params int[] processesIds) => new ProcesZapytanieDTO { ZleceniaID = processesIds };

        /// <summary>
        /// Project card. Four field names come from nameof on Zlecenie properties and the rest are
        /// literals. User fields follow the same two-step pattern as the process card, with a
        /// different numeric key for NeedsReload.
        /// </summary>
        public static ProjektZapytanieDTO GetProjectCardQuery(int projectId)
        {
            const string rodzajProjektuID = nameof(Zlecenie.RodzajProjektuID);
            const string nazwaProjektu = nameof(Zlecenie.NazwaProjektu);
            const string kierownikID = nameof(Zlecenie.KierownikID);
            const string typ = nameof(Zlecenie.Typ);

            var query = GetProjectsBaseQuery(projectId);

            query.ZwracanePola = new[]
            {
                "ID", "ZlecenieNumer", "RodzajID", rodzajProjektuID, "DataCzasRozpoczecia", "DataCzasZakonczenia", "DataTerminZakonczenia",
                "Klient1ID", "Klient1Nazwa", "Opis", typ, "OpisWykonania", "OpisKoncowy", "Nazwa",
                nazwaProjektu, kierownikID, "PracownikID", "MiejsceWyk", "StanRealizacji", "StatusNazwa", "DataUtworzenia", "StatusID"
            };

            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldValues(TypDanychRekordu.Zlecenie);
            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldsDefinitionsIfNeeded(UserFieldsLookupManager.NeedsReload(1037));

            return query;
        }

        private static ProjektZapytanieDTO GetProjectsBaseQuery(params int[] projectIds) => new ProjektZapytanieDTO { ZleceniaID = projectIds };

        /// <summary>
        /// Service order card, built on ZlecenieSerwisoweZapytanieDTO with its own field list and
        /// its own numeric NeedsReload key.
        /// </summary>
        public static ZlecenieSerwisoweZapytanieDTO GetServiceOrderCardQuery(int serviceId)
        {
            var query = GetServiceOrdersBaseQuery(serviceId);

            query.ZwracanePola = new[]
            {
                "ID", "ZlecenieNumer", "RodzajID", "RodzajZleceniaID", "DataCzasRozpoczecia", "DataCzasZakonczenia", "DataTerminZakonczenia",
                "Klient1ID", "Klient1Nazwa", "Opis", "Typ", "ObiektID", "StanRealizacji", "StatusNazwa",
                "NazwiskoKod", "MiejsceWyk", "TowarID", "TowarNazwa", "DataRozpoczeciaRealizacji", "DataZakonczeniaRealizacji",
                "ModelID", "DataCzasZakonczenia2", "DataTerminZakonczenia", "DataUtworzenia", "TypZleceniaSerwisowego", "OdpowiedzialnyID",
                "PracownikID", "OpisKoncowy", "OpisWykonania", "StatusID"
            };

            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldValues(TypDanychRekordu.Zlecenie);
            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldsDefinitionsIfNeeded(UserFieldsLookupManager.NeedsReload(1032));

            return query;
        }

        private static ZlecenieSerwisoweZapytanieDTO GetServiceOrdersBaseQuery(params int[] ids) => new ZlecenieSerwisoweZapytanieDTO { ZleceniaID = ids };

        /// <summary>
        /// Production order list: the generic list query with no sort settings, so it sorts by
        /// DataUtworzenia descending.
        /// </summary>
        public static ZlecenieProdukcyjneZapytanieDTO GetProductionOrdersListQuery(string searchFilter = null, OrderListFilter filter = null) => GetOrderListQuery<ZlecenieProdukcyjneZapytanieDTO>(searchFilter, filter);

        /// <summary>
        /// Production order card. As in the other order cards, values depend on the Zlecenie
        /// setting and definitions depend on the numeric key.
        /// </summary>
        public static ZlecenieProdukcyjneZapytanieDTO GetProductionOrderCardQuery(int productionOrderId)
        {
            var query = GetProductionOrderBasesQuery(productionOrderId);

            query.ZwracanePola = new[]
            {
                "ID", "ZlecenieNumer", "RodzajID", "RodzajZleceniaID", "DataCzasRozpoczecia", "DataCzasZakonczenia", "DataTerminZakonczenia",
                "Klient1ID", "Klient1Nazwa", "Opis", "Typ", "StanRealizacji", "StatusNazwa",
                "DataUtworzenia", "OdpowiedzialnyID", "PracownikID", "StatusID"
            };

            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldValues(TypDanychRekordu.Zlecenie);
            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldsDefinitionsIfNeeded(UserFieldsLookupManager.NeedsReload(1033));

            return query;
        }

        private static ZlecenieProdukcyjneZapytanieDTO GetProductionOrderBasesQuery(params int[] processesIds) => new ZlecenieProdukcyjneZapytanieDTO { ZleceniaID = processesIds };

        /// <summary>
        /// Positions of one order, children of one position, or both. A null orderId leaves
        /// ZleceniaID null rather than an empty array.
        /// </summary>
        public static ZleceniePozycjeZapytanieDTO GetOrderPositionsListQuery(int? orderId, int? parentOrderPositionId, string searchFilter)
        {
            var query = new ZleceniePozycjeZapytanieDTO();
            query.ZleceniaID = orderId != null ? new[] { orderId.Value } : null;
            query.PozycjePodrzedneDlaPozycjiID = parentOrderPositionId;
            query.FiltrUniwersalny = searchFilter;
            query.ZwracanePola = new[] { "ID", "Kod", "Nazwa", "ZlecenieID", "Ilosc", "LPStruktury", "TowarKod", "TowarJednostkaID", "DataRealizacji" };

            return query;
        }

        /// <summary>
        /// Display lookup by position IDs returning ID, Kod and Nazwa.
        /// </summary>
        public static ZleceniePozycjeZapytanieDTO GetOrderPositionDisplayQuery(int[] orderPositionsIds)
        {
            var query = new ZleceniePozycjeZapytanieDTO();
            query.ZleceniePozycjeID = orderPositionsIds;
            query.ZwracanePola = new[] { "ID", "Kod", "Nazwa" };

            return query;
        }

        /// <summary>
        /// Full card for the given positions, with user fields for ZlecenieProdukcyjnePozycje.
        /// </summary>
        public static ZleceniePozycjeZapytanieDTO GetOrderPositionCardQuery(int[] orderPositionsIds)
        {
            var query = new ZleceniePozycjeZapytanieDTO();
            query.ZleceniePozycjeID = orderPositionsIds;
            query.ZwracanePola = new[]
            {
                "ID", "Kod", "Nazwa", "ZlecenieID", "Ilosc", "LPStruktury", "TowarKod", "TypZlecenia", "TowarID", "RodzajPozycjiZlecenia",
                "Opis", "PrzelicznikDoPozycjiNadrzednej", "DataRealizacji", "OdpowiedzialnyID", "TowarJednostkaID", "LPStruktury", "MaterialGlownyID",
                "WymiarX", "WymiarY", "WymiarZ", "NarzutX", "NarzutY", "NarzutZ",
                "PozycjaNadrzednaID", "PozycjaNadrzednaKod"
            };

            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldValues(TypDanychRekordu.ZlecenieProdukcyjnePozycje);
            // The enum is cast to int here, so NeedsReload receives the same numeric form as in
            // the process and project cards.
            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldsDefinitionsIfNeeded(UserFieldsLookupManager.NeedsReload((int)TypDanychRekordu.ZlecenieProdukcyjnePozycje));

            return query;
        }

        /// <summary>
        /// Limits for the given articles; all other filters keep their defaults.
        /// </summary>
        public static AkcjaLimitTowaruZapytanieDTO GetMarketingCampaignArticleLimitQuery(int[] articleIds) => new AkcjaLimitTowaruZapytanieDTO { TowaryID = articleIds };

        public static AkcjaUczestnikZapytanieDTO GetMarketingCampaignMemberQuery(int[] clientIds) => new AkcjaUczestnikZapytanieDTO { KlienciID = clientIds };

        public static DokumentRodzajZapytanieDTO GetDocumentKindQuery()
        {
            var query = new DokumentRodzajZapytanieDTO();

            return query;
        }

        /// <summary>
        /// Payment forms restricted to SettingsManager.Current.SupportedPaymentForms, read when the
        /// query is built.
        /// </summary>
        public static FormaPlatnosciZapytanieDTO GetPaymentFormQuery()
        {
            var query = new FormaPlatnosciZapytanieDTO();
            query.FormyPlatnosciID = SettingsManager.Current.SupportedPaymentForms;

            return query;
        }

        /// <summary>
        /// Online document list. Kinds, buyer, order and event go through GetDocumentQuery, which
        /// already sorts by Data1 descending and then by Numer descending. The search text, field
        /// list and optional filter are added on top.
        /// </summary>
        public static DokumentZapytanieDTO GetDocumentOnlineListQuery(EDocumentKind[] kinds = null, int? buyerClient = null, int? orderId = null, int? eventId = null, string searchFilter = null, DocumentListFilter filter = null)
        {
            // A kind in the filter replaces the kinds argument entirely. Example: kinds [A, B]
            // with filter kind C gives [C]. With no filter, or a filter without a kind, [A, B] is
            // kept.
            kinds = filter?.EDocumentKind?.ToSingletonArray() ?? kinds;
            var query = GetDocumentQuery(kinds: kinds, buyerClient: buyerClient, orderId: orderId, eventId: eventId);

            query.FiltrUniwersalny = searchFilter;
            query.ZwracanePola = new[]
            {
                "ID", "RodzajID", "NumerPelny", "Data1", "WartoscNetto", "WartoscBrutto",
                "WalutaKod", "Klient1Nazwa", "Zamkniety", "Zaplacono", "RodzajID"
            };

            if (orderId != null || buyerClient != null) // jak szukamy po zleceniu lub kliencie, to sortujemy po dacie gdyż chcemy wyświetlić najnowsze
            {
                query.Sortowanie = DokumentZapytanieSortowanie.Data1;
                query.SortowanieRosnaco = false;
            }

            if (filter != null)
            {
                query.DataOd = filter.Start;
                query.DataDo = filter.End;
                query.DataTyp = DokumentZapytanieDataTyp.Standard;
                // Three-way open/closed choice. Both flags set gives null, so no restriction; only
                // Opened gives false; only Closed gives true. Neither set also gives true, because
                // Closed || !Opened is then true.
                query.Zamkniete = filter.Opened && filter.Closed ? (bool?)null : (bool?)(filter.Closed || !filter.Opened);
                // A client in the filter overwrites the Klienci1ID set from buyerClient by
                // GetDocumentQuery.
                if (filter.ClientId != null) query.Klienci1ID = new[] {filter.ClientId.Value};
                if (filter.PaymentFormId != null) query.FormyPlatnosciID = new[] {filter.PaymentFormId.Value};
                if (filter.PaymentStatus != null)
                {
                    // Paid maps to Caly, NotPaid to Nieplatny, and any other value clears
                    // StanPlatnosci.
                    switch (filter.PaymentStatus)
                    {
                        case TalteZa.Modules.Documents.ViewModels.ePaymentStatus.Paid:
                            {
                                query.StanPlatnosci = DokumentZapytanieStanPlatnosci.Caly;
                                break;
                            }
                        case TalteZa.Modules.Documents.ViewModels.ePaymentStatus.NotPaid:
                            {
                                query.StanPlatnosci = DokumentZapytanieStanPlatnosci.Nieplatny;
                                break;
                            }
                        default:
                            {
                                query.StanPlatnosci = null;
                                break;
                            }
                    }
                }
            }

            return query;
        }

        /// <summary>
        /// Offline documents by ID only. Guard.ArgumentNotNullOrEmpty checks ids before the query
        /// is built, and no sort or field list is set.
        /// </summary>
        public static DokumentZapytanieDTO GetDocumentOfflineListQuery(int[] ids)
        {
            Guard.ArgumentNotNullOrEmpty(ids, nameof(ids));
            var query = new DokumentZapytanieDTO { DokumentyID = ids };

            return query;
        }

        /// <summary>
        /// Card for one document: DocumentFields plus the client names and two VAT-related fields,
        /// then user fields for Dokument.
        /// </summary>
        public static DokumentZapytanieDTO GetDocumentOnlineCardQuery(int id)
        {
            var query = GetDocumentQuery(ids: new[] { id });

            query.Limit = 1;// widzimy tylko jeden naraz
            query.ZwracanePola = CollectionHelper.Combine(DocumentFields, new[] { "Klient1Nazwa", "Klient2Nazwa", "LiczenieVatProstaSuma", "WystawionyOdBrutto" }).ToArray();

            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldValues(TypDanychRekordu.Dokument);
            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldsDefinitionsIfNeeded(UserFieldsLookupManager.NeedsReload(TypDanychRekordu.Dokument));

            return query;
        }

        /// <summary>
        /// Offline card: DocumentFields plus Pozycje, with no user fields.
        /// </summary>
        public static DokumentZapytanieDTO GetDocumentOfflineCardQuery(int id)
        {
            var query = GetDocumentQuery(ids: new[] { id });

            query.Limit = 1;// widzimy tylko jeden naraz
            query.ZwracanePola = CollectionHelper.Combine(DocumentFields, new[] { "Pozycje" }).ToArray();

            return query;
        }

        /// <summary>
        /// Display lookup returning ID, Numer and NumerPelny, with no sorting set.
        /// </summary>
        public static DokumentZapytanieDTO GetDocumentDisplayQuery(int[] ids)
        {
            var query = new DokumentZapytanieDTO();

            query.DokumentyID = ids;
            query.ZwracanePola = new[] { "ID", "Numer", "NumerPelny" };

            return query;
        }

        /// <summary>
        /// Common document query. Kinds are cast to their int values for RodzajeID, and a buyer
        /// becomes a one-element Klienci1ID array. ZleceniaID and ZdarzeniaID take single nullable
        /// ints. Sorting is always Data1 descending, then Numer descending.
        /// </summary>
        private static DokumentZapytanieDTO GetDocumentQuery(int[] ids = null, EDocumentKind[] kinds = null, int? buyerClient = null, int? orderId = null, int? eventId = null)
        {
            return new DokumentZapytanieDTO()
            {
                DokumentyID = ids,
                RodzajeID = kinds?.Select(x => (int)x).ToArray(),
                Klienci1ID = buyerClient?.ToSingletonArray(),
                ZleceniaID = orderId,
                ZdarzeniaID = eventId,
                Sortowanie = DokumentZapytanieSortowanie.Data1,
                SortowanieRosnaco = false,
                SortowanieDodatkowe = new[] { new DokumentZapytanieSortowanieDTO { Malejaco = true, Pole = DokumentZapytanieSortowanie.Numer } },
            };
        }

        /// <summary>
        /// Base document fields shared by the online and offline cards.
        /// </summary>
        static readonly string[] DocumentFields = new[]
        {
           "ID", "RodzajID", "Zamkniety", "MagazynID", "Magazyn2ID", "OddzialID", "NumerPelny", "Numer", "Seria", "Prefix", "Rok", "Data1", "Data2", "Data3",
            "Klient1ID", "Klient1Nazwa", "Klient1Nip", "Klient1Adres", "Klient2ID", "Klient2Nazwa", "Klient2Nip", "Klient2Adres", "HandlowiecID",
            "WartoscNetto", "WartoscBrutto", "WartoscVat", "WalutaID", "WystawionyOdBrutto",
            "FormaPlatnosciID", "DataPlatnosci", "GrupaCenID",
            "Zaplacono", "NumerZamowienia", "NumerObcy", "Opis", "RealizacjaPrzez", "StatusID"
        };


        /// <summary>
        /// Positions of one document for an online list.
        /// </summary>
        public static DokumentPozycjaZapytanieDTO GetDocumentPositionOnlineListQuery(int documentId)
        {
            var query = GetDocumentPositionBaseQuery(documentId);

            query.ZwracanePola = new[]
            {
                "ElementID", "Nazwa", "Towar", "Ilosc", "Jednostka", "CenaNettoWalutaPoz", "CenaWyjsciowa",
                "CenaBruttoWalutaPoz", "WalutaPozycji", "Typ", "StawkaVAT"
            };

            return query;
        }

        /// <summary>
        /// Card for one position, found through PozycjeID; user-field values use
        /// TypDanychRekordu.WartoscSeryjna.
        /// </summary>
        public static DokumentPozycjaZapytanieDTO GetDocumentPositionCardQuery(int id)
        {
            var query = GetDocumentPositionBaseQuery(positionId: id);


            query.ZwracanePola = new[]
            {
                "ElementID", "DokumentID", "Towar", "Nazwa", "Jednostka", "Ilosc", "CenaNettoWalutaDok", "CenaBruttoWalutaDok",
                "WalutaPozycji", "CenaNettoWalutaPoz", "Upust", "StawkaVAT", "CenaWyjsciowa", "CenaNettoWalutaPoz", "CenaBruttoWalutaPoz",
                "NumerSeryjny", "NumerZamowienia", "DataWaznosci", "DataRealizacji", "Status","Zrodlo","Cecha"
            };

            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldValues(TypDanychRekordu.WartoscSeryjna);
            return query;
        }

        public static DokumentPozycjaZapytanieDTO GetDocumentPositionDisplayQuery(int[] ids)
        {
            var query = new DokumentPozycjaZapytanieDTO();
            query.PozycjeID = ids;
            query.ZwracanePola = new[] { "ElementID", "Nazwa", "NumerSeryjny" };

            return query;
        }

        /// <summary>
        /// Each argument becomes a one-element array or stays null, so passing only positionId
        /// leaves the document filter unset.
        /// </summary>
        private static DokumentPozycjaZapytanieDTO GetDocumentPositionBaseQuery(int? documentId = null, int? positionId = null)
        {
            var query = new DokumentPozycjaZapytanieDTO()
            {
                DokumentyID = documentId == null ? null : new[] { documentId.Value },
                PozycjeID = positionId == null ? null : new[] { positionId.Value },
            };

            return query;
        }

        public static JednostkaZapytanieDTO GetUnitQuery() => new JednostkaZapytanieDTO();

        /// <summary>
        /// Groups of one kind, with BezPustych set to true.
        /// </summary>
        public static GrupaTowarowZapytanieDTO GetArticleGroupQuery(GrupaTowarowRodzaj kind) => new GrupaTowarowZapytanieDTO { Rodzaj = kind, BezPustych = true };

        public static MagazynZapytanieDTO GetWarehouseQuery() => new MagazynZapytanieDTO();

        /// <summary>
        /// Alternative units for the given articles, with Licznik and Mianownik among the returned
        /// fields.
        /// </summary>
        public static TowarJednostkaAlternatywnaZapytanieDTO GetAlternativeUnitQuery(int[] articleIds)
        {
            var query = new TowarJednostkaAlternatywnaZapytanieDTO();
            query.Towary = articleIds;
            query.ZwracanePola = new[] { "ID", "JednostkaID", "TowarID", "Licznik", "Mianownik" };

            return query;
        }

        public static GrupaCenZapytanieDTO GetArticlePriceGroupQuery()
        {
            var query = new GrupaCenZapytanieDTO { Aktywna = true };

            return query;
        }

        /// <summary>
        /// Sales prices with DataOd = DateTime.Now, taken when the query is built. A query kept and
        /// reused later still carries the earlier time.
        /// </summary>
        public static CenaIndywidualnaZapytanieDTO GetIndividualPriceQuery()
        {
            var query = new CenaIndywidualnaZapytanieDTO();

            query.DlaSprzedazy = true;
            query.DataOd = DateTime.Now;
            query.ZwracanePola = new[] { "ID", "TowarID", "KlientID", "RodzajKlientaID", "Grupa1", "DlaSprzedazy", "UpustKwota", "UpustProcent", "Waluta", "CzasOd", "CzasDo", "AkcjaID", "GrupaCenID", "JednostkaID", "JednostkaAlternatywnaOpakowaniaID", "FormaPlatnosciID", "Poziom", "DataUtworzenia","Rodzaj","OdIlosci","Typ","CzyPromocja","CzyTylkoDlaKlientowAkcjiMarketingowej", "TypSprzedazyZakupu", "TypAplikacji" };

            return query;
        }

        public static TowarCharakterystykaKlientaZapytanieDTO GetArticleClientCharacteristicQuery(int[] articles, int[] clients)
        {
            return new TowarCharakterystykaKlientaZapytanieDTO { TowaryID = articles, KlienciID = clients };
        }

        /// <summary>
        /// Stock per warehouse for one article, for an online list.
        /// </summary>
        public static TowarStanZapytanieDTO GetArticleStateOnlineListQuery(int articleId)
        {
            var query = GetArticleStateBaseQuery(articleId);
            query.ZwracanePola = new[] { "ID", "MagazynNazwa", "StanHandlowy", "StanRzeczywisty", "JednostkaKod" };

            return query;
        }

        /// <summary>
        /// Builds the same request as GetArticleStateOfflineCardQuery: ArticleStateFields and Limit
        /// 1.
        /// </summary>
        public static TowarStanZapytanieDTO GetArticleStateOnlineCardQuery(int articleId)
        {
            var query = GetArticleStateBaseQuery(articleId);
            query.ZwracanePola = ArticleStateFields;
            query.Limit = 1;

            return query;
        }

        /// <summary>
        /// Offline stock for many articles, with PominKompletyBezStanu set and no limit.
        /// </summary>
        public static TowarStanZapytanieDTO GetArticleStateOfflineListQuery(int[] articleIds)
        {
            var query = GetArticleStateBaseQuery(articleIds);
            query.PominKompletyBezStanu = true;
            query.ZwracanePola = ArticleStateFields;

            return query;
        }

        public static TowarStanZapytanieDTO GetArticleStateOfflineCardQuery(int articleId)
        {
            var query = GetArticleStateBaseQuery(articleId);
            query.ZwracanePola = ArticleStateFields;
            query.Limit = 1;

            return query;
        }

        /// <summary>
        /// The params array wraps a single ID into a one-element array and passes an array argument
        /// through unchanged.
        /// </summary>
        private static TowarStanZapytanieDTO GetArticleStateBaseQuery(params int[] articleId) => new TowarStanZapytanieDTO { Towary = articleId };

        /// <summary>
        /// Two overloads exist. An int[] argument selects this one, with five fields. A single int
        /// selects the next one, which uses ArticlePriceFields.
        /// </summary>
        public static TowarCenaZapytanieDTO GetArticlePriceOnlineListQuery(int[] articleIds)
        {
            TowarCenaZapytanieDTO query = GetArticlePriceBaseQuery(articleIds);
            query.ZwracanePola = new[] { "ID", "GrupaCenKod", "CenaNetto", "CenaBrutto", "WalutaKod" };

            return query;
        }

        public static TowarCenaZapytanieDTO GetArticlePriceOnlineListQuery(int articleId)
        {
            TowarCenaZapytanieDTO query = GetArticlePriceBaseQuery(articleId);
            query.ZwracanePola = ArticlePriceFields;

            return query;
        }


        public static TowarCenaZapytanieDTO GetArticlePriceOfflineCardQuery(int articleId)
        {
            TowarCenaZapytanieDTO query = GetArticlePriceBaseQuery(articleId);
            query.ZwracanePola = ArticlePriceFields;

            return query;
        }

        /// <summary>
        /// Every price query built here is restricted with Aktywne = true.
        /// </summary>
        private static TowarCenaZapytanieDTO GetArticlePriceBaseQuery(params int[] articleId) => new TowarCenaZapytanieDTO { Towary = articleId, Aktywne = true };

        /// <summary>
        /// Online article list. The base query restricts to active articles of supported kinds. The
        /// filter, the search text, an ID-style search and the document or client context then
        /// refine it. The price fields depend on whether a document or client is known.
        /// </summary>
        public static TowarZapytanieDTO GetArticleOnlineListQuery(
            (int documentId, EDocumentKind documentKind)? document = null, int? clientId = null, int? warehouseId = null, int? destinationWarehouse2 = null, string searchFilter = null, ArticleListFilter filter = null)
        {
            var query = GetArticleBaseQuery();

            query.FiltrUniwersalny = searchFilter;
            // When filter is null, none of this runs. Rodzaje1 keeps the base kinds rather than
            // those for the document kind, MagazynID is not set even if warehouseId is given, and
            // the zero-stock settings keep the DTO defaults.
            if (filter != null)
            {
                if(filter.Group1 != null)
                {
                    query.Grupy1ID = new[] { filter.Group1.Value };
                }
                if (filter.Group2 != null)
                {
                    query.Grupy2ID = new[] { filter.Group2.Value };
                }
                query.ZPodgrupami = true;
                if (filter.Kind != null)
                {
                    query.Rodzaje1 = new[] { (TowarRodzaj)filter.Kind.Value };
                }
                else
                {
                    // Without an explicit kind, the kinds supported for the document's kind are
                    // used; with no document, null is passed as the kind.
                    query.Rodzaje1 = TalteZa.Modules.Articles.ArticleHelper.GetSupportedKinds(document?.documentKind);
                }

                if (!filter.ShowZeroStates)
                {
                    query.BezStanowZerowych = true;
                }

                // The warehouse filter is applied only when no destinationWarehouse2 is given.
                if (destinationWarehouse2 == null)
                {
                    query.MagazynID = warehouseId;
                }
                // Zero-stock filtering uses StanRzeczywisty when the setting is Real and
                // StanHandlowy for any other value.
                query.BezStanowZerowychWzgledem = SettingsManager.Current.ArticlesListMagazineStateValue == TalteZaArticlesListMagazineStateValues.Real ? BezStanowZerowychWzgledem.StanRzeczywisty : BezStanowZerowychWzgledem.StanHandlowy;
            }

            var fieldsToSearch = new List<string> { "Kod", "Nazwa" };
            var fieldsToReturn = new List<string> { "ID", "Kod", "Nazwa", "Rodzaj1", "JednostkaKod", "Stany" };

            // EAN is both searched and returned only when ArticlesListEnableEan is on.
            if (SettingsManager.Current.ArticlesListEnableEan)
            {
                fieldsToSearch.Add("EAN");
                fieldsToReturn.Add("EAN");
            }
            // If TryParseTidex succeeds with a first value equal to ClientDbHash and a type of
            // Towar, the text search is cleared and the query targets that one article ID. Failing
            // that, a TryParseTid result of type Towar does the same. Any other text stays a
            // normal search over fieldsToSearch.
            if (Allaren.Helpers.TidHelper.TryParseTidex(searchFilter, out int tidy, out TypDanychRekordu tidType, out int tidId) && tidy == SettingsManager.Current.ClientDbHash && tidType == TypDanychRekordu.Towar)
            {
                query.FiltrUniwersalny = string.Empty;
                query.TowaryID = new[] { tidId };
            }
            else if (Allaren.Helpers.TidHelper.TryParseTid(searchFilter, out tidType, out tidId) && tidType == TypDanychRekordu.Towar)
            {
                query.FiltrUniwersalny = string.Empty;
                query.TowaryID = new[] { tidId };
            }
            // Assigned after the ID branch, so the search field list is set even when
            // FiltrUniwersalny has been cleared.
            query.FiltrUniwersalnyPola = fieldsToSearch.ToArray();
            query.ZwracanePola = fieldsToReturn.ToArray();
            query.ZwracanePolaDodatkowe = new[] { nameof(Towar.Stany) };
            query.DokumentID = document?.documentId;
            query.KlientID = clientId;
            // With a document, the resulting prices are requested for that document. With only a
            // client, they are for a sale to that client on today's date (DateTime.Now.Date, local
            // midnight). Without either, the price group from settings is used instead and Ceny is
            // added rather than CenyWynikowe.
            if (document != null || clientId != null)
            {
                query.CenyWynikoweZapytanie = document == null ? new TowarCenyWynikoweZapytanieDTO { KlientID = clientId, DlaSprzedazy = true, NaDzien = DateTime.Now.Date } : new TowarCenyWynikoweZapytanieDTO { DokumentID = document.Value.documentId };
                query.ZwracanePola = CollectionHelper.Combine(query.ZwracanePola, new[] { nameof(Towar.CenyWynikowe) }).ToArray();
            }
            else
            {
                query.GrupyCen = new[] { SettingsManager.Current.ArticlesListPriceGroup };
                query.ZwracanePola = CollectionHelper.Combine(query.ZwracanePola, new[] { nameof(Towar.Ceny) }).ToArray();
            }
            // Limit comes from ArticlesListLimit and sorting is by Kod.
            query.Limit = SettingsManager.Current.ArticlesListLimit;
            query.Sortowanie = new[] { new TowarZapytanieSortowanieDTO { Pole = TowarZapytanieSortowanie.Kod } };

            return query;
        }

        /// <summary>
        /// All active articles of supported kinds, or one by id, for offline storage.
        /// </summary>
        public static TowarZapytanieDTO GetArticleOfflineQuery(int? id = null)
        {
            TowarZapytanieDTO query = GetArticleBaseQuery(id);

            // Despite the variable name, these price-related fields are combined into
            // ZwracanePola, so they are requested along with ArticleFields.
            var ignoredFields = new[]
            {
                nameof(Towar.CenaKgoNetto), nameof(Towar.CenaSrednia), nameof(Towar.OstatniaCenaZakupu), nameof(Towar.OstatniaCenaZakupuWalutaID), nameof(Towar.OstatniaCenaNabycia),
                nameof(Towar.CenaDomyslna), nameof(Towar.CenaDomyslnaWalutaID), nameof(Towar.CenaBazowa), nameof(Towar.CenaBazowaWalutaID)
            };
            query.ZwracanePola = CollectionHelper.Combine(ArticleFields, ignoredFields).ToArray();

            return query;
        }

        /// <summary>
        /// Article card found by id, by EAN, or by both through GetArticleBaseQuery. PKWiU is
        /// combined with ArticleFields, followed by user-field values and definitions for Towar.
        /// </summary>
        public static TowarZapytanieDTO GetArticleOnlineCardQuery(int? id = null, string ean = null, bool getUserFieldsDefinitions = false)
        {
            var query = GetArticleBaseQuery(id, ean);
            query.ZwracanePola = ArticleFields;
            query.ZwracanePola = ArticleFields.ArrayCombine("PKWiU");
            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldValues(TypDanychRekordu.Towar);
            query.ZwracanePola = query.ZwracanePola.IncludeUserFieldsDefinitionsIfNeeded(UserFieldsLookupManager.NeedsReload(TypDanychRekordu.Towar));
            // Same WymianaWww parameter as the client card, driven by
            // ArticlesUserFieldsEnableOnlyWithWwwFlag: "1" when on, an empty string otherwise.
            query.ZwracanePolaParametry = new ZwracanePoleParametrDTO[]
                            {
                                new ZwracanePoleParametrDTO { ZwracanePole = "PolaUzytkownikaDefinicje", ParametrNazwa = "WymianaWww", ParametrWartosc = SettingsManager.Current.ArticlesUserFieldsEnableOnlyWithWwwFlag ? "1" : ""}
                            };
            return query;
        }

        /// <summary>
        /// Display lookup returning ID, Nazwa and Kod, without the active and kind restrictions of
        /// the base query.
        /// </summary>
        public static TowarZapytanieDTO GetArticleDisplayQuery(int[] ids)
        {
            var query = new TowarZapytanieDTO();
            query.TowaryID = ids;
            query.ZwracanePola = new[] { "ID", "Nazwa", "Kod" };

            return query;
        }

        /// <summary>
        /// Active articles of all Nadindeks kinds and of the kinds from GetSupportedKinds(). The id
        /// becomes a one-element TowaryID or null, and ean is assigned as is.
        /// </summary>
        private static TowarZapytanieDTO GetArticleBaseQuery(int? id = null, string ean = null)
        {
            TowarZapytanieDTO query = new TowarZapytanieDTO
            {
                Aktywnosci = new[] { TowarAktywnosc.Aktywny },
                NadindeksRodzaj = TowarNadindeksRodzaj.Wszystkie,
                Rodzaje1 = TalteZa.Modules.Articles.ArticleHelper.GetSupportedKinds(),
                TowaryID = id?.ToSingletonArray(),
                EAN = ean,
            };

            return query;
        }

        /// <summary>
        /// Base article fields for the offline and card queries.
        /// </summary>
        static readonly string[] ArticleFields = new[]
        {
            "ID", "Nazwa", "Kod", "NazwaUDostawcy", "KodUDostawcy", "EAN", "Grupa1ID",
            "Grupa2ID", "Nadindeks", "VATSprzedaz", "VATZakup", "Rodzaj1", "JednostkaID", "Opis", "Certyfikowany", "ZawieraExcelaProdukcyjnego"
        };


        /// <summary>
        /// Adds PolaUzytkownikaDefinicje and PolaUzytkownikaSlowniki when isNeeded is true;
        /// otherwise returns the same array instance it received.
        /// </summary>
        private static string[] IncludeUserFieldsDefinitionsIfNeeded(this string[] fields, bool isNeeded)
        {
            if (isNeeded)
            {
                return fields.ArrayCombine("PolaUzytkownikaDefinicje", "PolaUzytkownikaSlowniki");
            }

            return fields;
        }

        /// <summary>
        /// Adds the user-field values field only when SettingsManager.Current has user fields
        /// enabled for this record type; otherwise the input array comes back unchanged. Every call
        /// in this class leaves userFieldsPropertyName null, with nameof(Klient.PolaUzytkownika) as
        /// the fallback name.
        /// </summary>
        private static string[] IncludeUserFieldValues(this string[] fields, TypDanychRekordu type, string userFieldsPropertyName = null)
        {
            if (SettingsManager.Current.UserFieldsEnabled(type))
            {
                return fields.ArrayCombine(DataHelper.FirstNotNullOrEmpty(userFieldsPropertyName, nameof(Klient.PolaUzytkownika)));
            }

            return fields;
        }


        /// <summary>
        /// Shared by the online card and both offline stock queries.
        /// </summary>
        static readonly string[] ArticleStateFields = new[] { "ID", "TowarID", "MagazynID", "StanRzeczywisty", "StanHandlowy", "Zapotrzebowanie", "Oczekiwane" };

        /// <summary>
        /// Shared by the single-article price queries.
        /// </summary>
        static readonly string[] ArticlePriceFields = new[] { "ID", "TowarID", "GrupaCenID", "CenaNetto", "CenaBrutto", "WalutaID", "Domyslny" };

        /// <summary>
        /// Attachments of one owner type for any number of owner IDs.
        /// </summary>
        public static ZalacznikZapytanieDTO GetAttachmentQuery(TypDanychRekordu ownerType, params int[] ownerIds)
        {
            var query = new ZalacznikZapytanieDTO();
            query.WlascicielTypDanych = ownerType;

            query.WlascicielID = ownerIds;

            return query;
        }

        /// <summary>
        /// An explicit meaning wins; otherwise the meaning is derived from the owner type, which
        /// gives a value only for documents.
        /// </summary>
        public static PlikObiektuZapytanieDTO GetObjectFilesListQuery(TypDanychRekordu ownerDataType, int ownerId, ZnaczeniePlikow? meaning = null)
        {
            var query = new PlikObiektuZapytanieDTO()
            {
                ObiektID = ownerId,
                ObiektTypDanych = ownerDataType,
                Znaczenie = meaning ?? GetFileMeaningForDataType(ownerDataType)
            };
            return query;
        }

        /// <summary>
        /// Only Dokument maps to ZalacznikDokumentu; every other type gives null, leaving Znaczenie
        /// unset.
        /// </summary>
        private static ZnaczeniePlikow? GetFileMeaningForDataType(TypDanychRekordu dataType)
        {
            switch (dataType)
            {
                case TypDanychRekordu.Dokument: return ZnaczeniePlikow.ZalacznikDokumentu;

                default: return null;
            }
        }

        /// <summary>
        /// Resources by ID; the params array lets callers pass IDs one by one.
        /// </summary>
        public static ZasobZapytanieDTO GetResourcesQuery(params int[] ids) => new ZasobZapytanieDTO { ID = ids };

        /// <summary>
        /// Statuses defined for one data type, active ones only.
        /// </summary>
        public static StatusDlaTypuDanychZapytanieDTO GetStatusQuery(TypDanychRekordu dataType)
        {
            StatusDlaTypuDanychZapytanieDTO query = new StatusDlaTypuDanychZapytanieDTO();
            query.TypDanych = dataType;
            query.TylkoAktywne = true;

            return query;
        }

        /// <summary>
        /// Statuses of one object, with TylkoAktualne explicitly false.
        /// </summary>
        public static StatusObiektuZapytanieDTO GetStatusesForObjectQuery(TypDanychRekordu objectDataType, int objectId)
        {
            StatusObiektuZapytanieDTO query = new StatusObiektuZapytanieDTO();
            query.TypDanych = objectDataType;
            query.ObiektyID = new[] { objectId };
            query.TylkoAktualne = false;

            return query;
        }

        /// <summary>
        /// Chat users matching the optional search text.
        /// </summary>
        public static ChatUzytkownikZapytanieDTO GetChatUserQuery(string searchFilter = null)
        {
            var query = new ChatUzytkownikZapytanieDTO();
            query.FiltrUniwersalny = searchFilter;

            return query;
        }

        /// <summary>
        /// Conversations of the signed-in user. VendoUserID.Value throws InvalidOperationException
        /// when the profile has none. The search text is matched against Uczestnicy and Tytul,
        /// whose names come from nameof.
        /// </summary>
        public static ChatKonwersacjeZapytanieDTO GetConversationsQuery(string searchFilter = null, int[] conversationsIds = null)
        {
            var query = new ChatKonwersacjeZapytanieDTO();
            query.UzytkownikID = ProfileManager.Instance.Profile.VendoUserID.Value;
            query.KonwersacjeID = conversationsIds;
            query.FiltrUniwersalny = searchFilter;
            query.FiltrUniwersalnyPola = new string[]
            {
                nameof(ChatKonwersacja.Uczestnicy),
                nameof(ChatKonwersacja.Tytul),
            };

            return query;
        }

        /// <summary>
        /// One conversation of the signed-in user through Limit 1, with no sort set here; the same
        /// VendoUserID requirement applies.
        /// </summary>
        public static ChatKonwersacjeZapytanieDTO GetLatestConversationQuery()
        {
            var query = new ChatKonwersacjeZapytanieDTO { UzytkownikID = ProfileManager.Instance.Profile.VendoUserID.Value };
            query.Limit = 1;

            return query;
        }

        /// <summary>
        /// Messages of one conversation. The two ID bounds are passed through, and a page is
        /// requested only when limit is given. Example: limit 50 gives Strona with Indeks 0 and
        /// LiczbaRekordow 50, while a null limit leaves Strona null.
        /// </summary>
        public static ChatWiadomosciZapytanieDTO GetChatMessagesQuery(int conversationId, int? limit = null, int? olderThanId = null, int? newerThanId = null)
        {
            var query = new ChatWiadomosciZapytanieDTO
            {
                Konwersacje = new[]
                {
                    new ChatKonwersacjaZapytanieDTO
                    {
                        ID = conversationId,
                    }
                },
                StarszeNizId = olderThanId,
                NowszeNizId = newerThanId,
                Strona = limit == null ? null : new PorcjaListyDTO { Indeks = 0, LiczbaRekordow = limit.Value }
            };

            return query;
        }

        /// <summary>
        /// Unread messages for an employee, optionally only those since fromDate.
        /// </summary>
        public static ChatWiadomosciNieodczytaneZapytanieDTO GetUnreadChatMessagesQuery(int employeeId, DateTime? fromDate = null)
        {
            var query = new ChatWiadomosciNieodczytaneZapytanieDTO(){ UzytkownikID = employeeId};
            query.OstatniaSynchronizacjaDataCzas = fromDate;

            return query;
        }

        /// <summary>
        /// Single payment record by its ID.
        /// </summary>
        public static PlatnoscZapytanieDTO GetCashRegisterQuery(int cashRegisterId)
        {
            var query = new PlatnoscZapytanieDTO();

            query.PlatnosciID = new[] { cashRegisterId };

            return query;
        }

        /// <summary>
        /// Payment list. When visibility comes from the employee profile, the default register is
        /// preset, and a RegistryId in the filter then overrides it. Example: default 3 with filter
        /// RegistryId 7 gives RejestrID 7, while a filter without a registry keeps 3. Start and End
        /// are copied only when set.
        /// </summary>
        public static PlatnoscZapytanieDTO GetCashRegisterListQuery(string searchFilter = null, CashRegisterListsFilter filter = null)
        {
            var query = new PlatnoscZapytanieDTO();
            if (SettingsManager.Current.CashRegisterVisibility == CashRegisterVisibility.TakenFromEmployeeProfile)
            {
                query.RejestrID = SettingsManager.Current.DefaultCashRegister;
            }

            if (filter != null)
            {
                if (filter.Start != null)
                {
                    query.OkresOd = filter.Start.Value;
                }
                if (filter.End != null)
                {
                    query.OkresDo = filter.End.Value;
                }
                if (filter.RegistryId != null)
                {
                    query.RejestrID = filter.RegistryId;
                }
            }
            query.FiltrUniwersalny = searchFilter;

            return query;
        }

        /// <summary>
        /// A document ID takes precedence. Otherwise cashRegisterID.Value is read, which throws
        /// InvalidOperationException when both arguments are null.
        /// </summary>
        public static RozliczenieZapytanieDTO GetSettlementListQuery(int? cashRegisterID, int? documentId = null, string searchFilter = null)
        {
            var query = new RozliczenieZapytanieDTO();
            if (documentId != null)
            {
                query.DokumentID = documentId.Value;
            }
            else
            {
                query.PlatnoscID = cashRegisterID.Value;
            }
            query.FiltrUniwersalny = searchFilter;

            return query;
        }


        /// <summary>
        /// Questionnaire by its ID.
        /// </summary>
        public static AnkietaZapytanieDTO GetQuestionnaireOnlineCardQuery(int questionnaireId)
        {
            var query = new AnkietaZapytanieDTO();
            query.AnkietaID = questionnaireId;

            return query;
        }

        /// <summary>
        /// Questionnaires, optionally of one event.
        /// </summary>
        public static AnkietaDanePodstawoweZapytanieDTO GetQuestionnaireOnlineListQuery(int? eventId = null)
        {
            var query = new AnkietaDanePodstawoweZapytanieDTO();
            query.ZdarzenieID = eventId;

            return query;
        }

        /// <summary>
        /// One template by ID, with Limit 1.
        /// </summary>
        public static AnkietaSzablonZapytanieDTO GetQuestionnaireTemplateOnlineCardQuery(int id)
        {
            AnkietaSzablonZapytanieDTO query = new AnkietaSzablonZapytanieDTO();
            query.ID = id;
            query.Limit = 1;

            return query;
        }

        /// <summary>
        /// Templates as of DateTime.Now at build time, minus the excluded IDs, returning three
        /// fields.
        /// </summary>
        public static AnkietaSzablonZapytanieDTO GetQuestionnaireTemplateOnlineListQuery(int[] excludedTemplatesIds = null)
        {
            AnkietaSzablonZapytanieDTO query = new AnkietaSzablonZapytanieDTO();
            query.Data = DateTime.Now;
            query.WykluczoneSzablonyID = excludedTemplatesIds;
            query.ZwracanePola = new[] { "ID", "DataUtworzenia", "Nazwa" };

            return query;
        }

        public static TalteZaSkrotAplikacjiZapytanieDTO GetApplicationShortcutOnlineCardQuery(int id)
        {
            TalteZaSkrotAplikacjiZapytanieDTO query = new TalteZaSkrotAplikacjiZapytanieDTO();
            query.ID = new int[] { id };
            query.Limit = 1;

            return query;
        }

        /// <summary>
        /// Shortcuts of one employee. An empty or null address leaves Adresy null, and limit is
        /// passed through, null included.
        /// </summary>
        public static TalteZaSkrotAplikacjiZapytanieDTO GetApplicationShortcutOnlineListQuery(int employeeId, string address = null, int? limit = null)
        {
            TalteZaSkrotAplikacjiZapytanieDTO query = new TalteZaSkrotAplikacjiZapytanieDTO();
            query.PracodnikID = new int[] { employeeId };
            query.Adresy = !string.IsNullOrEmpty(address) ? new string[] { address } : null;

            query.Limit = limit;

            return query;
        }

        public static TalteZaSkrotAplikacjiGrupaZapytanieDTO GetApplicationShortcutGroupOnlineCardQuery(int id)
        {
            TalteZaSkrotAplikacjiGrupaZapytanieDTO query = new TalteZaSkrotAplikacjiGrupaZapytanieDTO();
            query.ID = new int[] { id };
            query.Limit = 1;

            return query;
        }

        /// <summary>
        /// Shortcut groups of one employee.
        /// </summary>
        public static TalteZaSkrotAplikacjiGrupaZapytanieDTO GetApplicationShortcutGroupOnlineListQuery(int employeeId)
        {
            TalteZaSkrotAplikacjiGrupaZapytanieDTO query = new TalteZaSkrotAplikacjiGrupaZapytanieDTO();
            query.PracodnikID = new int[] { employeeId };

            return query;
        }

        /// <summary>
        /// Universal search for the given text, with the extra fields from UniversalSearchFields.
        /// </summary>
        public static WyszukiwarkaZapytanieDTO GetUniversalSearchQuery(string text) => new WyszukiwarkaZapytanieDTO { Zapytanie = text, ZwracanePolaDodatkowe = UniversalSearchFields };

        /// <summary>
        /// Print templates for one data type, or with TypDanych null when none is given.
        /// </summary>
        public static TalteZaMobilnySzablonWydrukuZapytanieDTO GetMobilePrintTemplatesQuery(TypDanychRekordu? dataType = null) => new TalteZaMobilnySzablonWydrukuZapytanieDTO { TypDanych = dataType };
    }
}
