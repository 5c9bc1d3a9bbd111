/*
 * Serves cached lookup lists, such as currencies, units, warehouses, statuses and price groups, to
 * the rest of the program, each one identified by a VendoDictionaryType. Every public getter
 * funnels into GetDictionary, which picks the online or offline source from
 * VendoAppContext.IsOnline and takes a fresh typed copy of that source's cached list. When a
 * DataFilter is given, it keeps only records whose named properties equal the filter values. Both
 * sources build their lists through the shared ReloadDictionary, mostly from
 * VendoSettingsManager.Current.Dictionaries. The online source expires entries after five minutes,
 * while the offline one keeps them until ClearCache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Vendo.API.DTO;
using Allaren.Data.Entities;
using Allaren.Modules.CashRegisters.Data.Entities;
using Allaren.Modules.CRM.Clients.Data.Entities;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Orders.Data.Entities;
using Allaren.Modules.Orders.Data.Services;
using Allaren.Modules.UserFields.Data.Entities;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.Modules.Warehouses.Logic;
using Allaren.Utils;

namespace Allaren.Data
{
    /// <summary>
    /// Its only state is the static fields below, so every thread in the process sees the same
    /// caches. The by-id getters all scan the full list with FirstOrDefault: they return null when
    /// no record has that id, and the first match when ids repeat.
    /// </summary>
    public static class VendoDictionaries
    {
        /// <summary>
        /// Used while VendoAppContext.IsOnline is true. There is one instance for the whole
        /// process, and it locks its own cache map.
        /// </summary>
        private static readonly DictionariesSource s_online = new OnlineDictionariesSource();
        private static readonly Dictionary<VendoDictionaryType, IList> s_dictionaries = new Dictionary<VendoDictionaryType, IList>();
        /// <summary>
        /// Memoised predicates keyed by property name, runtime record type and raw filter value, so
        /// the reflection and value conversion in RecordMatchesAllFilters run once per key. It is
        /// read and written only under s_locker.
        /// </summary>
        private static IDictionary<(string FilterName, Type Type, object Value), Func<object, bool>> s_recordFilters = new Dictionary<(string FilterName, Type Type, object Value), Func<object, bool>>();
        /// <summary>
        /// Guards s_recordFilters. GetDictionary takes it around the whole filtering pass, and
        /// RecordMatchesAllFilters takes it again for each filter entry; this works because C#
        /// locks are re-entrant for the same thread.
        /// </summary>
        private static object s_locker = new object();
        /// <summary>
        /// Used while VendoAppContext.IsOnline is false; its cache never expires on its own.
        /// </summary>
        private static readonly DictionariesSource s_offline = new OfflineDictionariesSource();


        #region Dictionaries

        #region Currencies

        public static Entities.ICurrency GetCurrency(int id)
        {
            return
                GetCurrencies().FirstOrDefault(x => x.Id == id);
        }

        public static IList<Entities.ICurrency> GetCurrencies()
        {
            return GetDictionary<Entities.ICurrency>(VendoDictionaryType.Currency);
        }

        #endregion

        #region Units

        public static IUnit GetUnit(int id)
        {
            return
                GetUnits().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IUnit> GetUnits()
        {
            return GetDictionary<IUnit>(VendoDictionaryType.Unit);
        }

        #endregion

        #region Employees

        public static IEmployeeBasicData GetEmployee(int id)
        {
            return
                GetEmployees().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IEmployeeBasicData> GetEmployees()
        {
            return GetDictionary<IEmployeeBasicData>(VendoDictionaryType.Employee);
        }
        #endregion

        #region EmployeesGroups

        public static EmployeeGroup GetEmployeeGroup(int id)
        {
            return
                GetEmployeeGroups().FirstOrDefault(x => x.Id == id);
        }

        public static IList<EmployeeGroup> GetEmployeeGroups()
        {
            return GetDictionary<EmployeeGroup>(VendoDictionaryType.EmployeeGroup);
        }
        #endregion

        #region Regions

        public static IBasicData GetRegion(int id)
        {
            return
                GetRegions().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IBasicData> GetRegions()
        {
            // Regions are stored under the StateOrProvince dictionary type.
            return GetDictionary<IBasicData>(VendoDictionaryType.StateOrProvince);
        }

        #endregion

        #region Countries

        public static IBasicData GetCountry(int id)
        {
            return GetCountries().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IBasicData> GetCountries()
        {
            return GetDictionary<IBasicData>(VendoDictionaryType.Country);
        }
        #endregion

        #region ClientPriceGroups

        public static IBasicData GetClientPriceGroup(int id)
        {
            return GetClientPriceGroups().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IBasicData> GetClientPriceGroups()
        {
            // The PriceGroup list holds both client and document groups (see ReloadDictionary), so
            // PredefinedFilters.PriceGroups.ForClients narrows the combined list.
            return GetDictionary<IBasicData>(VendoDictionaryType.PriceGroup, PredefinedFilters.PriceGroups.ForClients);
        }
        #endregion

        #region DocumentPriceGroups

        public static IBasicData GetDocumentPriceGroup(int id)
        {
            return GetDocumentPriceGroups().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IBasicData> GetDocumentPriceGroups()
        {
            // Same combined PriceGroup list as GetClientPriceGroups, narrowed here by the document
            // filter instead.
            return GetDictionary<IBasicData>(VendoDictionaryType.PriceGroup, PredefinedFilters.PriceGroups.ForDocuments);
        }
        #endregion

        #region PaymentForms

        public static IPaymentForm GetPaymentForm(int id)
        {
            return GetPaymentForms().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IPaymentForm> GetPaymentForms()
        {
            return GetDictionary<IPaymentForm>(VendoDictionaryType.PaymentForm);
        }
        #endregion


        #region Warehouses

        public static IWarehouse GetWarehouse(int id)
        {
            return GetWarehouses().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IWarehouse> GetWarehouses()
        {
            return GetDictionary<IWarehouse>(VendoDictionaryType.Warehouse);
        }
        #endregion

        #region Branches

        public static IBasicData GetBranch(int id)
        {
            return GetBranches().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IBasicData> GetBranches()
        {
            return GetDictionary<IBasicData>(VendoDictionaryType.Branch);
        }

        #endregion

        #region ArticleGroups

        public static IArticleGroup GetArticleGroupI(int id)
        {
            return GetArticleGroupsI().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IArticleGroup> GetArticleGroupsI()
        {
            return GetDictionary<IArticleGroup>(VendoDictionaryType.ArticleGroupI);
        }

        public static IArticleGroup GetArticleGroupII(int id)
        {
            return GetArticleGroupsII().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IArticleGroup> GetArticleGroupsII()
        {
            return GetDictionary<IArticleGroup>(VendoDictionaryType.ArticleGroupII);
        }
        #endregion

        #region ClientGroups

        public static IClientGroup GetClientGroup(int id)
        {
            return GetClientGroups().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IClientGroup> GetClientGroups()
        {
            return GetDictionary<IClientGroup>(VendoDictionaryType.ClientGroup);
        }

        #endregion

        #region EventKinds

        public static IEventKind GetEventKind(int id)
        {
            return
                GetEventKinds().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IEventKind> GetEventKinds()
        {
            return GetDictionary<IEventKind>(VendoDictionaryType.EventKind);
        }

        #endregion

        #region DocumentKinds

        public static IDocumentKind GetDocumentKind(EDocumentKind kind)
        {
            // The cast passes the enum's numeric value straight to the id lookup, so this finds a
            // kind only when its Id equals that number.
            return GetDocumentKind((int)kind);
        }

        public static IDocumentKind GetDocumentKind(int id)
        {
            return
                GetDocumentKinds().FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// A null or empty filter returns the whole list, including the extra Id -1 kind that the
        /// source's document kind helper appends.
        /// </summary>
        public static IList<IDocumentKind> GetDocumentKinds(global::DataFilter filters = null)
        {
            return GetDictionary<IDocumentKind>(VendoDictionaryType.DocumentKind, filters);
        }

        #endregion

        #region Statuses

        public static IStatus GetStatus(TypDanychRekordu dataType, int id)
        {
            return GetStatuses(dataType).FirstOrDefault(x => x.Id == id);
        }

        public static IList<IStatus> GetStatuses(TypDanychRekordu dataType)
        {
            // Builds a one-entry DataFilter. The key must name a property on the runtime status
            // record, and its value is compared with the enum's int value after conversion to that
            // property's type. Document and order statuses share one cached list, and this filter
            // keeps those whose DataType equals dataType.
            return GetDictionary<IStatus>(VendoDictionaryType.Status, new() { { "DataType", (int)dataType } });
        }

        public static IList<IStatus> GetStatuses(TypDanychRekordu dataType, int kindId)
        {
            // The kind narrowing happens in memory on the already filtered copy; an unknown kindId
            // yields an empty list.
            return GetStatuses(dataType).Where(x => x.KindId == kindId).ToList();
        }

        #endregion

        #region OrderTypes

        public static IOrderType GetOrderType(EOrderType type)
        {
            return GetOrderType((int)type);
        }

        public static IOrderType GetOrderType(int id)
        {
            return GetOrderTypes().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IOrderType> GetOrderTypes()
        {
            return GetDictionary<IOrderType>(VendoDictionaryType.OrderType);
        }

        #endregion

        #region OrderKinds
        public static IOrderKind GetOrderKind(int id)
        {
            return GetOrderKinds().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IOrderKind> GetOrderKinds()
        {
            return GetDictionary<IOrderKind>(VendoDictionaryType.OrderKind);
        }

        public static IList<IOrderKind> GetOrderKinds(EOrderType? type)
        {
            // A null type returns the unfiltered list. Otherwise kinds are kept when OrderType
            // equals the enum's int value.
            if (type != null)
                return GetOrderKinds().Where(x => x.OrderType == (int)type).ToList();

            return GetOrderKinds();
        }
        #endregion

        #region ArticleKinds

        public static IArticleKind GetArticleKind(EArticleKind kind)
        {
            return GetArticleKind((int)kind);
        }

        public static IArticleKind GetArticleKind(int id)
        {
            return GetArticleKinds().FirstOrDefault(x => x.Id == id);
        }

        public static IList<IArticleKind> GetArticleKinds(global::DataFilter filter = null)
        {
            // Article kinds come from EArticleKind itself, one per enum value, rather than from
            // settings.
            return GetDictionary<IArticleKind>(VendoDictionaryType.ArticleKind, filter);
        }
        #endregion

        #region Department
        public static IList<Department> GetDepartments()
        {
            return GetDictionary<Department>(VendoDictionaryType.Departments);
        }
        public static Department GetDepartment(int id)
        {
            return GetDepartments().FirstOrDefault(x => x.Id == id);
        }
        #endregion
        #region UserDictionaries

        public static IList<UserDictionary> GetUserDictionaries()
        {
            return GetDictionary<UserDictionary>(VendoDictionaryType.UserDictionaries);
        }

        public static UserDictionary GetUserDictionary(int id)
        {
            return GetUserDictionaries().FirstOrDefault(x => x.Id == id);
        }

        public static UserDictionary GetUserDictionary(string name)
        {
            // Compared with ==, so the match is case-sensitive and ordinal; a null name matches
            // only a dictionary whose Name is null.
            return GetUserDictionaries().FirstOrDefault(x => x.Name == name);
        }

        #endregion

        #region ReportPages

        public static IList<ReportPage> GetReportPages()
        {
            return GetDictionary<ReportPage>(VendoDictionaryType.ReportPages);
        }

        #endregion

        #region EmailAccounts

        public static IList<EmailAccount> GetEmailAccounts()
        {
            return GetDictionary<EmailAccount>(VendoDictionaryType.EmailAccount);
        }

        public static EmailAccount GetEmailAccount(int id)
        {
            return GetEmailAccounts().FirstOrDefault(x => x.Id == id);
        }

        #endregion

        #region GetDictionaryByType
        /// <summary>
        /// Generic access for callers that only know the dictionary type at runtime. Every record
        /// in the chosen list must implement IDictionaryItem, or the Cast inside the source throws
        /// InvalidCastException.
        /// </summary>
        public static IList<IDictionaryItem> GetDictionaryByType(VendoDictionaryType dataType, int? kind = null, global::DataFilter recordFillters = null)
        {
            var result = GetDictionary<IDictionaryItem>(dataType, recordFillters);

            if (kind != null)
            {
                // With a kind, each record must implement IDictionaryItemWithKind and match on
                // KindId. ToList forces the Where at once, so a dictionary without kinds throws
                // here rather than later during enumeration.
                result = result.Where(x =>
                {
                    if (x is IDictionaryItemWithKind ident == false)
                        throw new Exception(string.Format("Dictionary {0} doesn't support kind", dataType));
                    else
                        return ident.KindId == kind;
                }).ToList();
            }

            return result;
        }
        #endregion
        #region DocumentSeries

        public static IList<IBasicData> GetDocumentSeries()
        {
            return GetDictionary<IBasicData>(VendoDictionaryType.DocumentsSeries);
        }

        #endregion

        #endregion

        /// <summary>
        /// Picks the source on every call, so a change of VendoAppContext.IsOnline takes effect at
        /// once without clearing any cache. The source already hands back a new list, so filtering
        /// with Where/ToList replaces it without touching the cached one.
        /// </summary>
        private static IList<T> GetDictionary<T>(VendoDictionaryType dataType, global::DataFilter recordFilters = null)
        {
            IList<T> result = (VendoAppContext.IsOnline ? s_online : s_offline).GetDictionary<T>(dataType);
            // Filtering runs only for a non-null list and a filter with at least one entry. A null
            // filter, null Filters or empty Filters skip it, and a null list from either source is
            // returned as is.
            if (result != null && recordFilters?.Filters?.Count > 0)
            {
                // The whole pass holds s_locker, so another thread cannot clear the predicates
                // cached for this filter halfway through.
                lock (s_locker)
                {
                    result = result.Where(x => RecordMatchesAllFilters(x, recordFilters)).ToList();
                    // Predicates cached during the pass are dropped afterwards. Each filtered call
                    // therefore rebuilds them, and the map does not keep growing with every
                    // distinct filter value.
                    s_recordFilters.Clear();
                }
            }

            return result;
        }

        /// <summary>
        /// Empties both sources' caches, so the next request for each type reloads from settings.
        /// The cached filter predicates are not touched.
        /// </summary>
        public static void ClearCache()
        {
            s_online.Clear();
            s_offline.Clear();
        }

        /// <summary>
        /// Returns true when every filter entry's named property on item equals the entry's value,
        /// after converting that value to the property's type. Example: a filter DataType = "3"
        /// against a record with an int DataType of 3 is parsed by VendoDataHelper.TryParse to 3
        /// and matches. A record with DataType 4 fails, and a record type without a DataType
        /// property always fails.
        /// </summary>
        internal static bool RecordMatchesAllFilters<TDictionaryItem>(TDictionaryItem item, global::DataFilter recordFilters)
        {
            // No filters means everything matches, even a null item.
            if ((recordFilters?.Filters?.Count ?? 0) == 0)
                return true;

            // A null item fails any non-empty filter.
            if (item == null)
                return false;

            foreach (var keyValue in recordFilters.Filters)
            {
                lock (s_locker)
                {
                    // The key uses the runtime type rather than TDictionaryItem, because the
                    // PropertyInfo captured below belongs to that concrete type. Records of
                    // different classes in one list therefore get separate predicates.
                    if (s_recordFilters.TryGetValue((keyValue.Key, item.GetType(), keyValue.Value), out var filterFunc) == false)
                    {
                        var itemProperty = item.GetType().GetProperty(keyValue.Key);
                        if (itemProperty == null)
                        {
                            // A missing property makes the filter reject every record of this type
                            // rather than throw.
                            filterFunc = x => false;
                        }
                        else
                        {
                            // filterValue holds the filter value converted to the property type.
                            // It stays null when the filter value is null, so such a filter
                            // matches only records whose property is null.
                            object filterValue = null;
                            // A string value for a non-string property is parsed. Equals on boxed
                            // values needs the same type, so without this "3" would never equal 3.
                            if (keyValue.Value is string s && keyValue.Value.GetType() != itemProperty.PropertyType)
                            {
                                if (VendoDataHelper.TryParse(s, itemProperty.PropertyType, out filterValue) == false)
                                {
                                    // Like a non-string value that TryChangeType cannot convert
                                    // below, an unparsable string throws ArgumentException out
                                    // through GetDictionary, and nothing is cached for the key.
                                    throw new ArgumentException();
                                }
                            }
                            else if (keyValue.Value != null && VendoDataHelper.TryChangeType(keyValue.Value, itemProperty.PropertyType, out filterValue) == false)
                            {
                                throw new ArgumentException();
                            }

                            // A null property matches only a null filter value; otherwise the
                            // property value's Equals decides, so the types must line up after the
                            // conversion above.
                            filterFunc = x =>
                            {
                                var value = itemProperty.GetOrCreate().GetValue(x);
                                if (value == null && filterValue == null) return true;
                                if (value == null || value.Equals(filterValue) == false) return false;

                                return true;
                            };
                        }

                        // Cached under the raw, unconverted filter value, so later records of the
                        // same type reuse this predicate.
                        s_recordFilters[(keyValue.Key, item.GetType(), keyValue.Value)] = filterFunc;
                    }

                    // Stops at the first failing entry, so all entries must hold for a record to
                    // pass.
                    if (filterFunc(item) == false) return false;
                }
            }

            return true;
        }

        #region DocumentExportabilities

        public static IDocumentExportability GetDocumentExportabilityForDocumentKind(int id, int documentKindId)
        {
            // Looks the id up only among exportabilities of the given document kind, so an id
            // belonging to another kind gives null.
            return GetDocumentExportabilitiesForDocumentKind(documentKindId).FirstOrDefault(x => x.Id == id);
        }

        public static IList<IDocumentExportability> GetDocumentExportabilitiesForDocumentKind(int documentKindId)
        {
            return GetDocumentExportabilities().Where(x => x.KindId == documentKindId).ToList();
        }

        public static IList<IDocumentExportability> GetDocumentExportabilities()
        {
            return GetDictionary<IDocumentExportability>(VendoDictionaryType.DocumentExportability);
        }

        #endregion

        #region EventKinds
        public static IList<IEventKind> GetEnabledEventKinds()
        {
            // Same EventKind list as GetEventKinds, narrowed by PredefinedFilters.Events.Active.
            return GetDictionary<IEventKind>(VendoDictionaryType.EventKind, PredefinedFilters.Events.Active);
        }
        #endregion
        /// <summary>
        /// Shared loading logic for both caches; the subclasses decide only how long a loaded list
        /// is kept.
        /// </summary>
        internal abstract class DictionariesSource
        {
            public abstract IList<T> GetDictionary<T>(VendoDictionaryType dataType);

            public abstract void Clear();

            /// <summary>
            /// Builds a fresh list for one dictionary type, mostly from
            /// VendoSettingsManager.Current.Dictionaries. A null settings collection becomes an
            /// empty list of the matching entity type, so this returns null only for types that
            /// ReloadDictionaryCore does not know either.
            /// </summary>
            protected IList ReloadDictionary(VendoDictionaryType dataType, int? kind = null)
            {
                switch (dataType)
                {
                    case VendoDictionaryType.Currency:
                        return Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.Currencies?.ToList() ?? new List<Allaren.Data.Entities.Currency>();
                    case VendoDictionaryType.Unit:
                        return Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.Units?.ToList() ?? new List<Allaren.Data.Entities.Unit>();
                    case VendoDictionaryType.Warehouse:
                        // Warehouses, document kinds and payment forms go through this class's
                        // private helpers. These hide the outer static getters of the same names
                        // and return null for a missing settings collection, so the ?? fallback
                        // applies.
                        return GetWarehouses()?.ToList() ?? new List<Allaren.Modules.Warehouses.Data.Entities.IWarehouse>();
                    case VendoDictionaryType.ClientGroup:
                        return Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.ClientGroups?.ToList() ?? new List<Allaren.Modules.CRM.Clients.Data.Entities.ClientGroup>();
                    case VendoDictionaryType.ArticleGroupI:
                        return Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.ArticleGroupI?.ToList() ?? new List<Allaren.Modules.Warehouses.Data.Entities.ArticleGroup>();
                    case VendoDictionaryType.ArticleGroupII:
                        return Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.ArticleGroupII?.ToList() ?? new List<Allaren.Modules.Warehouses.Data.Entities.ArticleGroup>();
                    case VendoDictionaryType.Employee:
                        return Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.Employees?.ToList() ?? new List<Allaren.Data.Entities.EmployeeBasicData>();
                    case VendoDictionaryType.StateOrProvince:
                        return Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.Regions?.ToList() ?? new List<Allaren.Data.Entities.Region>();
                    case VendoDictionaryType.Country:
                        return Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.Countries?.ToList() ?? new List<Allaren.Data.Entities.Country>();
                    case VendoDictionaryType.Branch:
                        return Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.Branches?.ToList() ?? new List<Allaren.Data.Entities.Branch>();
                    case VendoDictionaryType.DocumentKind:
                        return GetDocumentKinds()?.ToList() ?? new List<Allaren.Data.Entities.DocumentKind>();
                    case VendoDictionaryType.OrderType:
                        // Order types, like article kinds just below, are built from their enums,
                        // one record per value, so they never depend on settings.
                        return GetOrderTypesCore()?.ToList() ?? new List<Allaren.Modules.Orders.Data.Entities.IOrderType>();
                    case VendoDictionaryType.OrderKind:
                        return Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.OrderKinds?.ToList() ?? new List<Allaren.Modules.Orders.Data.Entities.IOrderKind>();
                    case VendoDictionaryType.ArticleKind:
                        return Enum.GetValues(typeof(EArticleKind)).Cast<EArticleKind>().Select(x => new ArticleKind(x)).ToList();
                    case VendoDictionaryType.EmployeeGroup:
                        return (Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.EmployeeGroup?.ToList()) ?? new List<Allaren.Data.Entities.EmployeeGroup>();
                    case VendoDictionaryType.CashRegistyBank:
                        return Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.CashRegistryBank?.ToList() ?? new List<Allaren.Modules.CashRegisters.Data.Entities.BankRegister>();

                    case VendoDictionaryType.PaymentForm:
                        return GetPaymentForms()?.ToList() ?? new List<Allaren.Data.Entities.PaymentForm>();
                    case VendoDictionaryType.EventKind:
                        return Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.EventKinds?.ToList() ?? new List<Allaren.Data.Entities.EventKind>();

                    case VendoDictionaryType.PriceGroup:
                        {
                            // Builds both halves of the price group list. 305 sets bits 256, 32,
                            // 16 and 1, so client groups are the stored groups followed by ids -4,
                            // -6 and 4. 49 sets bits 32, 16 and 1, giving stored groups, -4 and 4
                            // for documents. DistinctBy keeps the first record per id, so a stored
                            // group with id 4 wins over the built-in one.
                            return	(GetPriceGroups(305)?.DistinctBy(x => x.Id)?.Select(x => new Allaren.Data.Entities.PriceGroup(x, TypDanychRekordu.Klient))?.ToList() ?? new List<Allaren.Data.Entities.PriceGroup>())
			.Combine(GetPriceGroups(49)?.DistinctBy(x => x.Id)?.Select(x => new Allaren.Data.Entities.PriceGroup(x, TypDanychRekordu.Dokument))?.ToList() ?? new List<Allaren.Data.Entities.PriceGroup>()).ToList();
                        }
                    case VendoDictionaryType.Status:
                        // Document and order statuses share one list; GetStatuses separates them
                        // with a DataType filter.
                        return (Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.DocumentStatuses ?? new List<Allaren.Data.Entities.Status>())
                                    .Combine(Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.OrderStatuses ?? new List<Allaren.Data.Entities.Status>()).ToList();
                    case VendoDictionaryType.UserDictionaries:
                        return (Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.UserDictionaries?.ToList()) ?? new List<Allaren.Modules.UserFields.Data.Entities.UserDictionary>();
                    case VendoDictionaryType.ReportPages:
                        return (Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.ReportPages?.ToList()) ?? new List<Allaren.Data.Entities.ReportPage>();
                    case VendoDictionaryType.EmailAccount:
                        return (Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.EmailAccounts?.ToList()) ?? new List<Allaren.Data.Entities.EmailAccount>();
					case VendoDictionaryType.TechnologyOperations:
						return (Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.TechnologyOperations?.ToList()) ?? new List<TechnologyOperationProduction>();
					case VendoDictionaryType.TechnologyGroups:
						return (Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.TechnologyGroups?.ToList()) ?? new List<TechnologyGroupProduction>();
					case VendoDictionaryType.TechnologySequence:
						return (Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.TechnologySequences?.ToList()) ?? new List<TechnologySequence>();


				}
                // Types not handled above fall through to ReloadDictionaryCore.
                return ReloadDictionaryCore(dataType);
            }
            /// <summary>
            /// Returns null when settings hold no document kinds, so the caller's ?? gives an empty
            /// list rather than one holding only the extra entry.
            /// </summary>
            private IList<DocumentKind> GetDocumentKinds()
            {
                var models = Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.DocumentKinds;
                if (models == null)
                    return null;

                // Appended after the stored kinds, so GetDocumentKind(-1) finds this entry
                // alongside them.
                var brudnopis = new DocumentKind[] 
                {
                    new DocumentKind
                    {
                        Id = -1,
                        Name = "Brudnopis".TX(),
                        LogicSettingsArray = new bool[3],
                        ValueSettingsArray = new string[]{ null, "9", "1"},
                    }
                };

                models = models.Concat(brudnopis).ToList();
                return models?.ToList();

            }

            private IEnumerable<IOrderType> GetOrderTypesCore()
            {
                // TypeId is the enum's numeric value. The sequence is lazy, but ReloadDictionary
                // materialises it with ToList.
                return Enum.GetValues(typeof(EOrderType)).Cast<EOrderType>().Select(x => new OrderType { EorderType = x, TypeId = (int)x });
            }

			/// <summary>
			/// Lazy iterator: bit 16 adds the stored price groups, and each other set bit adds one
			/// fixed entry. Entries come out in the order of the checks below, not in bit order.
			/// </summary>
			private IEnumerable<BasicData> GetPriceGroups(int specialPriceGroup)
			{
				if ((specialPriceGroup & 16) != 0)
				{
					var data = Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.PriceGroups;
					// Settings are read only when the sequence is enumerated, which the
					// DistinctBy/Select/ToList chain in ReloadDictionary does at once.
					foreach (var v in data)
					{
						yield return v;
					}
				}

				if ((specialPriceGroup & 512) != 0)
					yield return new BasicData { Id = -7, Name = "Z poprzedniego etapu".TX() };

				if ((specialPriceGroup & 2048) != 0)
					yield return new BasicData { Id = -9, Name = "CRZ".TX() };

				if ((specialPriceGroup & 8192) != 0)
					yield return new BasicData { Id = -11, Name = "Cena TO".TX() };

				if ((specialPriceGroup & 32) != 0)
					yield return new BasicData { Id = -4, Name = "Domyślna towaru".TX() };

				if ((specialPriceGroup & 128) != 0)
					yield return new BasicData { Id = -5, Name = "Domyślna klienta".TX() };

				if ((specialPriceGroup & 256) != 0)
					yield return new BasicData { Id = -6, Name = "Domyślna oddziału".TX() };

				if ((specialPriceGroup & 1) != 0)
					yield return new BasicData { Id = 4, Name = "Bazowa".TX() };

				if ((specialPriceGroup & 2) != 0)
					yield return new BasicData { Id = -2, Name = "Średnia".TX() };

				if ((specialPriceGroup & 4) != 0)
					yield return new BasicData { Id = -1, Name = "Ostatnia zakupu".TX() };

				if ((specialPriceGroup & 1024) != 0)
					yield return new BasicData { Id = -8, Name = "Ostatnia nabycia".TX() };

				if ((specialPriceGroup & 8) != 0)
					yield return new BasicData { Id = -3, Name = "Indywidualna".TX() };

				if ((specialPriceGroup & 4096) != 0)
					yield return new BasicData { Id = -10, Name = "MRP Kalkulacja".TX() };
			}

            /// <summary>
            /// Second-stage switch for dictionary types not handled in ReloadDictionary. Any other
            /// type returns null, which both sources pass on to their callers.
            /// </summary>
            private IList ReloadDictionaryCore(VendoDictionaryType dataType)
            {
                switch (dataType)
                {
                    case VendoDictionaryType.DocumentsSeries:
                        return (Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.DocumentSeries?.ToList()) ?? new List<Allaren.Data.Entities.DocumentSeries>();
                    case VendoDictionaryType.DocumentExportability:
                        return (Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.DocumentExportabilities?.ToList()) ?? new List<Allaren.Modules.Documents.Data.Entities.DocumentExportability>();
                    case VendoDictionaryType.Departments:
                        return (Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.Departments?.ToList()) ?? new List<Allaren.Data.Entities.Department>();
                    default:
                        return null;
                }
            }

			/// <summary>
			/// Returns a copy of the settings list, or null so the caller substitutes an empty
			/// list.
			/// </summary>
			private IList<PaymentForm> GetPaymentForms()
            {
                var result = Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.PaymentForms;
                if (result == null) return null;

                return result.ToList();
            }

            /// <summary>
            /// Same null-or-copy contract as GetPaymentForms, so ReloadDictionary can fall back to
            /// an empty warehouse list.
            /// </summary>
            private IEnumerable<IWarehouse> GetWarehouses()
            {
                var result = Allaren.Data.Settings.VendoSettingsManager.Current.Dictionaries.Warehouses;
                if (result == null) return null;

                return result.ToList();
            }
		}

        internal class OnlineDictionariesSource : DictionariesSource
        {
            /// <summary>
            /// Lists older than this are reloaded on the next request; age is measured with local
            /// DateTime.Now.
            /// </summary>
            private TimeSpan m_expirationTime = TimeSpan.FromMinutes(5);
            /// <summary>
            /// Maps each type to its list and the time it was loaded. Every access locks on this
            /// map.
            /// </summary>
            private readonly Dictionary<VendoDictionaryType, Tuple<IList, DateTime>> s_dictionaries = new();

            public override IList<T> GetDictionary<T>(VendoDictionaryType dataType)
            {
                lock (s_dictionaries)
                {
                    var tuple = s_dictionaries.TryGetValueDefault(dataType);
                    // Reloads when there is no entry or the entry is too old. For example, a list
                    // loaded at minute 0 is still served at minute 4 and is reloaded on a request
                    // after minute 5.
                    if (tuple == null || tuple.Item2 + m_expirationTime < DateTime.Now)
                    {
                        var result = ReloadDictionary(dataType);
                        // A null reload is returned without caching, leaving any older entry in
                        // place.
                        if (result == null)
                            return null;

                        // The reload runs under the lock, so concurrent callers wait rather than
                        // load the same type twice.
                        tuple = Tuple.Create(result, DateTime.Now);
                        s_dictionaries[dataType] = tuple;
                    }

                    // Callers get a new list each time, so filtering or changing it never alters
                    // the cache, though the records themselves are shared. Cast throws
                    // InvalidCastException if T does not fit the stored records.
                    return tuple.Item1.Cast<T>().ToList();
                }
            }
            public override void Clear()
            {
                lock (s_dictionaries)
                {
                    s_dictionaries.Clear();
                }
            }
        }

        internal class OfflineDictionariesSource : DictionariesSource
        {
            /// <summary>
            /// Loaded lists stay until Clear; there is no expiry.
            /// </summary>
            private readonly Dictionary<VendoDictionaryType, IList> s_dictionaries = new();

            public override IList<T> GetDictionary<T>(VendoDictionaryType dataType)
            {
                lock (s_dictionaries)
                {
                    var dictionary = s_dictionaries.TryGetValueDefault(dataType);
                    // Null is stored too, and a null lookup triggers a reload, so a type that
                    // loads as null is retried on each call.
                    if (dictionary == null)
                        s_dictionaries[dataType] = dictionary = ReloadDictionary(dataType);

                    // Returns a new list like the online source does, or null when the type could
                    // not be loaded.
                    return dictionary?.Cast<T>().ToList();
                }
            }
            public override void Clear()
            {
                lock (s_dictionaries)
                {
                    s_dictionaries.Clear();
                }
            }
        }
    }
}
