/*
 * Serves lookup lists such as currencies, units, employees, warehouses and statuses by sending
 * each list request through GetDictionary, which picks the online or offline source from
 * AppContext.IsOnline on every call. Single-item getters fetch the whole list and scan it for the
 * first matching Id, so they return null when the id is absent. The filtered variants and the
 * Allaren-facing overload take a list and keep only the items whose reflected properties match a
 * DataFilter, using RecordMatchesAllFilters. ClearCache calls Clear on both sources, and
 * departments are the one list read straight from the unit of work's repository.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Vendo.API.DTO;
using TalteZa.Entities;
using TalteZa.Data.Settings;

namespace TalteZa.Data
{
    /// <summary>
    /// Klasa zawiera metody do pobierania słowników z bazy. Słowniki trzymane są w lokalnym cachu.
    /// Można je odświeżyć czyszcząc cache.
    /// </summary>
    public static class DbDictionaries
    {
        /// <summary>
        /// Two sources kept for the life of the process; GetDictionary chooses between them on each
        /// call, and ClearCache clears both.
        /// </summary>
        private static readonly DictionariesSource s_online = new OnlineDictionariesSource();
        private static readonly DictionariesSource s_offline = new OfflineDictionariesSource();

        private static readonly Dictionary<DbDictionaryType, IList> s_dictionaries = new Dictionary<DbDictionaryType, IList>();

        #region misc_dictionaries
        /// <summary>
        /// Linear scan of the full currency list that returns null when no item has this id; every
        /// other id getter below follows the same pattern against its own list.
        /// </summary>
        public static ICurrency GetCurrency(int id)
        {
            return GetCurrencies().FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Each plural getter maps to one DbDictionaryType; several types (employees, groups,
        /// regions, countries, branches, price groups) share IBasicData as their item interface.
        /// </summary>
        public static IList<ICurrency> GetCurrencies()
        {
            return GetDictionary<ICurrency>(DbDictionaryType.Currency);
        }

        public static IUnit GetUnit(int id)
        {
            return GetUnits().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IUnit> GetUnits()
        {
            return GetDictionary<IUnit>(DbDictionaryType.Unit);
        }

        public static IBasicData GetEmployee(int id)
        {
            return GetEmployees().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IBasicData> GetEmployees()
        {
            return GetDictionary<IBasicData>(DbDictionaryType.Employee);
        }

        public static IBasicData GetEmployeeGroup(int id)
        {
            return GetEmployeeGroups().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IBasicData> GetEmployeeGroups()
        {
            return GetDictionary<IBasicData>(DbDictionaryType.EmployeeGroup);
        }        

        public static IBasicData GetRegion(int id)
        {
            return GetRegions().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IBasicData> GetRegions()
        {
            // Regions are read from the StateOrProvince dictionary.
            return GetDictionary<IBasicData>(DbDictionaryType.StateOrProvince);
        }

        public static IBasicData GetCountry(int id)
        {
            return GetCountries().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IBasicData> GetCountries()
        {
            return GetDictionary<IBasicData>(DbDictionaryType.Country);
        }        

        public static IBasicData GetClientPriceGroup(int id)
        {
            return GetClientPriceGroups().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IBasicData> GetClientPriceGroups()
        {
            return GetDictionary<IBasicData>(DbDictionaryType.ClientPriceGroup);
        }

        public static IBasicData GetDocumentPriceGroup(int id)
        {
            return GetDocumentPriceGroups().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IBasicData> GetDocumentPriceGroups()
        {
            return GetDictionary<IBasicData>(DbDictionaryType.DocumentPriceGroup);
        }        

        public static IPaymentForm GetPaymentForm(int id)
        {
            return GetPaymentForms().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IPaymentForm> GetPaymentForms()
        {
            return GetDictionary<IPaymentForm>(DbDictionaryType.PaymentForm);
        }

        public static IWarehouse GetWarehouse(int id)
        {
            return GetWarehouses().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IWarehouse> GetWarehouses()
        {
            return GetDictionary<IWarehouse>(DbDictionaryType.Warehouse);
        }

        public static IBasicData GetBranch(int id)
        {
            return GetBranches().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IBasicData> GetBranches()
        {
            return GetDictionary<IBasicData>(DbDictionaryType.Branch);
        }        

        public static IArticleGroup GetArticleGroupI(int id)
        {
            return GetArticleGroupsI().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IArticleGroup> GetArticleGroupsI()
        {
            return GetDictionary<IArticleGroup>(DbDictionaryType.ArticleGroupI);
        }        

        public static IArticleGroup GetArticleGroupII(int id)
        {
            return GetArticleGroupsII().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IArticleGroup> GetArticleGroupsII()
        {
            return GetDictionary<IArticleGroup>(DbDictionaryType.ArticleGroupII);
        }

        public static IClientGroup GetClientGroup(int id)
        {
            return GetClientGroups().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IClientGroup> GetClientGroups()
        {
            return GetDictionary<IClientGroup>(DbDictionaryType.ClientGroup);
        }        

        public static IEventKind GetEventKind(int id)
        {
            return GetEventKinds().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IEventKind> GetEventKinds()
        {
            return GetDictionary<IEventKind>(DbDictionaryType.EventKind);
        }

        public static IDocumentKind GetDocumentKind(int id)
        {
            return GetDocumentKinds().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IDocumentKind> GetDocumentKinds()
        {
            return GetDictionary<IDocumentKind>(DbDictionaryType.DocumentKind);
        }

        /// <summary>
        /// Looks the id up only within the status dictionary of the given data type, so a status
        /// that exists only under another data type is not found here.
        /// </summary>
        public static IStatus GetStatus(TypDanychRekordu dataType, int id)
        {
            return GetStatuses(dataType).FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Zwraca cały słownik statusów
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public static IList<IStatus> GetStatuses(TypDanychRekordu dataType)
        {
            // Each data type has its own status dictionary, keyed by a negative DbDictionaryType
            // value computed from the data type's integer: a data type whose value is 2 gives
            // -1100 - 2 = -1102.
            return GetDictionary<IStatus>((DbDictionaryType)(-1100 - (int)dataType));            
        }

        /// <summary>
        /// Zwraca wszystkie statusy dla rodzaju danych
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="kindId"></param>
        /// <returns></returns>
        public static IList<IStatus> GetStatuses(TypDanychRekordu dataType, int kindId)
        {
            // Returns a new list holding the statuses whose KindId equals kindId; it is empty when
            // none match.
            return GetStatuses(dataType).Where(x => x.KindId == kindId).ToList();
        }

        //Filtruje słownik według typu zamówienia
        public static IList<IOrderKind> GetOrderKinds(EOrderType? type)
        {
            // A null type returns the unfiltered dictionary; otherwise a kind is kept when its
            // OrderType equals the enum's integer value, e.g. an EOrderType member with value 1
            // keeps kinds whose OrderType is 1.
            if(type != null)
            {
                return GetOrderKinds().Where(x => x.OrderType == (int)type).ToList();
            }
            else
            {
                return GetOrderKinds();
            }
        }
        public static IOrderKind GetOrderKind(int id)
        {
            return GetOrderKinds().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IOrderKind> GetOrderKinds()
        {
            return GetDictionary<IOrderKind>(DbDictionaryType.OrderKind);
        }

        public static IBasicData GetArticleKind(int id)
        {
            return GetArticleKinds().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IBasicData> GetArticleKinds()
        {
            return GetDictionary<IBasicData>(DbDictionaryType.ArticleKind);
        }
        #endregion

        #region ogolne_metody
        public static IList<IDictionaryItem> GetDictionaryByType(DbDictionaryType dataType)
        {
            // Asks the source for items typed as IDictionaryItem rather than one of the specific
            // dictionary interfaces.
            return GetDictionary<IDictionaryItem>(dataType);
        }

        // The forms the Allaren half calls (VendoDictionaries/AllarenDictionaries are this class; VendoDictionaryType has DbDictionaryType's values).
        public static IList<IDictionaryItem> GetDictionaryByType(Allaren.Data.VendoDictionaryType dataType, int? kind = null, DataFilter filters = null)
        {
            // the production dictionaries come with the server's settings, which the settings model holds none of
            if (dataType == Allaren.Data.VendoDictionaryType.TechnologyGroups || dataType == Allaren.Data.VendoDictionaryType.TechnologyOperations || dataType == Allaren.Data.VendoDictionaryType.TechnologySequence)
                return new List<IDictionaryItem>();
            // so do the documents' series and exportabilities (the document generation's lookups)
            if (dataType == Allaren.Data.VendoDictionaryType.DocumentsSeries || dataType == Allaren.Data.VendoDictionaryType.DocumentExportability)
                return new List<IDictionaryItem>();

            // its price groups are the clients' here (the documents' and the branch default), its statuses the documents' and the orders'
            var items = dataType == Allaren.Data.VendoDictionaryType.PriceGroup ? GetDictionaryByType(DbDictionaryType.ClientPriceGroup)
                : dataType == Allaren.Data.VendoDictionaryType.Status ? GetDictionaryByType(DbDictionaryType.DocumentStatus).Concat(GetDictionaryByType(DbDictionaryType.OrderStatus))
                : GetDictionaryByType((DbDictionaryType)(int)dataType);
            // An item passes when every filter matches and, if kind is given, the item's runtime
            // KindId property boxes to a value Equals to kind; items with no KindId property yield
            // null there and are dropped whenever kind is set. ToList materialises the result,
            // including the concatenated document and order statuses.
            return items
                .Where(x => RecordMatchesAllFilters(x, filters) && (kind == null || Equals(x.GetType().GetProperty("KindId")?.GetValue(x), kind)))
                .ToList();
        }

        /// <summary>
        /// Same list as GetDocumentKinds(), narrowed by RecordMatchesAllFilters; a null or empty
        /// filter returns a copy of the full list.
        /// </summary>
        public static IList<IDocumentKind> GetDocumentKinds(DataFilter filters)
        {
            return GetDocumentKinds().Where(x => RecordMatchesAllFilters(x, filters)).ToList();
        }

        public static IList<IBasicData> GetArticleKinds(DataFilter filters)
        {
            return GetArticleKinds().Where(x => RecordMatchesAllFilters(x, filters)).ToList();
        }

        public static IList<BasicData> GetDepartments()
        {
            // Departments bypass the online/offline sources and the AppContext.IsOnline switch,
            // calling the repository's GetList on every call.
            return UnitOfWork.Instance.DepartmentRepository.GetList();
        }

        public static BasicData GetDepartment(int id)
        {
            // Fetches the whole department list for each lookup and returns null when the id is
            // absent.
            return GetDepartments().FirstOrDefault(x => x.Id == id);
        }

        /// <summary>The event kinds the settings enable (SupportedEventsSettings).</summary>
        public static IList<IEventKind> GetEnabledEventKinds()
        {
            // When the settings have no SupportedEventsSettings the enabled set is empty, so no
            // event kinds come back; ids listed in settings but missing from the dictionary are
            // simply not matched.
            var enabled = SettingsManager.Current.SupportedEventsSettings?.Select(x => x.EventKind).ToArray() ?? new int[0];
            return GetEventKinds().Where(x => enabled.Contains(x.Id)).ToList();
        }

        /// <summary>Whether the item's properties named by the filters hold the filters' values (no filters: true).</summary>
        internal static bool RecordMatchesAllFilters(object item, DataFilter filters)
        {
            // A null DataFilter, a null Filters collection or an empty one matches everything.
            if (filters?.Filters == null || filters.Filters.Count == 0)
                return true;

            foreach (var filter in filters.Filters)
            {
                // A null item, or a property name that the item's runtime type lacks (the lookup
                // is case-sensitive), makes the record fail rather than throw.
                var property = item?.GetType().GetProperty(filter.Key);
                if (property == null)
                    return false;
                var value = property.GetValue(item);
                // Nullable property types are unwrapped first so the filter value is converted to
                // the underlying type, e.g. an int? KindId holding 5 and a filter value "5" both
                // become a boxed int 5 and compare equal.
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                // A null filter value matches only a null property value; enum properties parse
                // the value's text, which accepts a member name or a number string, and a value
                // that cannot be converted makes Enum.Parse or Convert.ChangeType throw instead of
                // returning false.
                var expected = filter.Value == null ? null : type.IsEnum ? Enum.Parse(type, filter.Value.ToString()) : Convert.ChangeType(filter.Value, type);
                // Filters combine with AND, so the first mismatch ends the check.
                if (!Equals(value, expected))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Czyszczenie cache'u słowników
        /// </summary>
        public static void ClearCache()
        {
            // Both sources are cleared regardless of AppContext.IsOnline; departments, read
            // through the repository, are not touched by this call.
            s_online.Clear();
            s_offline.Clear();
        }

        private static IList<T> GetDictionary<T>(DbDictionaryType dataType)
        {
            // The source is chosen on each call, so changing AppContext.IsOnline redirects later
            // reads without clearing anything.
            var dictionarySource = AppContext.IsOnline ? s_online : s_offline;
            return dictionarySource.GetDictionary<T>(dataType);            
        }
        #endregion

    }
}
