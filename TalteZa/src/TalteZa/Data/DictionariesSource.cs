/*
 * Loads lookup lists such as currencies, units, warehouses, statuses and price groups for a given
 * DbDictionaryType and caches them per type. The abstract base maps each dictionary type to a
 * repository call or an API query in ReloadDictionary, and the two subclasses decide when to call
 * it. The online source stores each list with its load time and reloads it once five minutes have
 * passed; the offline source loads each list once and keeps it until Clear. Both lock their cache
 * and give each caller its own typed copy of the cached list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX;
using Vendo.API.DTO.Magazyn;
using TalteZa.Entities;
using TalteZa.Modules.Articles;
using Allaren.Logic;

namespace TalteZa.Data
{
    internal abstract class DictionariesSource
    {
        /// <summary>
        /// Bit values that are combined with | and passed to GetPriceGroups, where each set bit
        /// adds one kind of entry to the result.
        /// </summary>
        private const int BasicPriceFlag = 1;
        private const int AveragePriceFlag = 2;
        private const int LastBoughtPriceFlag = 4;
        private const int IndividualPriceFlag = 8;
        private const int PriceGroupFlag = 16;
        private const int DefaultArticlePriceGroupFlag = 32;
        private const int DefaultClientPriceGroupFlag = 128;
        private const int DefaultBranchPriceGroupFlag = 256;
        private const int PriceGroupFromPreStageFlag = 512;
        private const int LastAcquiredPriceFlag = 1024;
        private const int CRZFlag = 2048;
        private const int MRPCalculationFlag = 4096;
        private const int TOFlag = 8192;

        /// <summary>
        /// Callers must ask for a T that matches the element type ReloadDictionary produces for
        /// dataType; otherwise the Cast in the subclasses throws InvalidCastException while the
        /// list is being built.
        /// </summary>
        public abstract IList<T> GetDictionary<T>(DbDictionaryType dataType);

        public abstract void Clear();

        /// <summary>
        /// Always queries the repositories or API with no caching of its own, and returns an
        /// untyped IList that the subclasses cache; any type not handled below throws
        /// NotSupportedException.
        /// </summary>
        protected IList ReloadDictionary(DbDictionaryType dataType)
        {
            switch (dataType)
            {
            case DbDictionaryType.Currency:
                return UnitOfWork.Instance.CurrencyRepository.GetList().ToList();

            case DbDictionaryType.DocumentPriceGroup:
                // Flags 1|16|32 = 49 yield the repository price groups, then "Domyślna towaru"
                // (-4), then "Bazowa" (4). DistinctBy keeps the first entry for each Id, so if the
                // repository already has a group with Id 4, the synthetic "Bazowa" entry is
                // dropped.
                return
                    GetPriceGroups(BasicPriceFlag | PriceGroupFlag | DefaultArticlePriceGroupFlag).DistinctBy(x => x.Id).ToList();

            case DbDictionaryType.ClientPriceGroup:
                // Same as the document list plus flag 256, so "Domyślna oddziału" (-6) is also
                // yielded before "Bazowa"; the total is 305.
                return
                    GetPriceGroups(BasicPriceFlag | PriceGroupFlag | DefaultArticlePriceGroupFlag
                                   | DefaultBranchPriceGroupFlag).DistinctBy(x => x.Id).ToList();

            case DbDictionaryType.Unit:
                return UnitOfWork.Instance.UnitRepository.GetList().ToList();

            case DbDictionaryType.PaymentForm:
                return UnitOfWork.Instance.PaymentFormRepository.GetList().ToList();

            case DbDictionaryType.Warehouse:
                return UnitOfWork.Instance.WarehouseRepository.GetList().ToList();

            case DbDictionaryType.DocumentKind:
                // The repository kinds come first, and the synthetic Draft kind is appended as the
                // last element.
                IList<DocumentKind> lDocKinds = UnitOfWork.Instance.DocumentKindRepository.GetList();
                DocumentKind[] lArr = new DocumentKind[1]
                {
                    new DocumentKind
                    {
                        // Id -1 marks this entry as the Draft pseudo-kind; its settings arrays are
                        // filled here because no repository row backs it.
                        Id = -1, Name = Resources.Names.Draft,
                        LogicSettingsArray = new bool[] {false, false, false}, ValueSettingsArray = new string[] {null, "9", "1"}
                    }
                };
                return lDocKinds.Concat(lArr).ToList();

            case DbDictionaryType.DocumentStatus:
                return UnitOfWork.Instance.StatusRepository.GetListForDataType(Allaren.API.DTO.TypDanychRekordu.Dokument).ToList();

            case DbDictionaryType.OrderStatus:
                return UnitOfWork.Instance.StatusRepository.GetListForDataType(Allaren.API.DTO.TypDanychRekordu.Zlecenie).ToList();

            case DbDictionaryType.OrderKind:
                return GetOrderKinds().ToList();

            case DbDictionaryType.EventKind:
                return UnitOfWork.Instance.EventKindRepository.GetList().ToList();

            case DbDictionaryType.ClientGroup:
                return UnitOfWork.Instance.ClientGroupRepository.GetList().ToList();

            case DbDictionaryType.ArticleGroupI:
                return UnitOfWork.Instance.ArticleGroupRepository.GetList().Where(x => x.EKindId == GrupaTowarowRodzaj.Towary).ToList();

            case DbDictionaryType.ArticleGroupII:
                return UnitOfWork.Instance.ArticleGroupRepository.GetList()
                                 .Where(x => x.EKindId == GrupaTowarowRodzaj.Usługi).ToList();

            case DbDictionaryType.ArticleKind:
                // Builds entries from the supported article kind enum values: Id is the numeric
                // value, Code is the enum member name, and Name comes from ArticleHelper.
                return ArticleHelper.GetSupportedKinds().Select(x => new BasicData
                {
                    Id = (int) x, Code = x.ToString(), Name = ArticleHelper.GetKindName(x),
                }).ToList();

            case DbDictionaryType.Employee:
                return UnitOfWork.Instance.EmployeeRepository.GetList().ToList();

            case DbDictionaryType.EmployeeGroup:
                return GetEmployeeGroups().ToList();

            case DbDictionaryType.CashRegistyBank:
                return
                    UnitOfWork.Instance.BankRegisterRepository.GetList()
                        .Select(x => new BasicData {Id = x.Id.GetValueOrDefault(), Code = x.Name, Name = x.Name})
                        .ToList();

            case DbDictionaryType.StateOrProvince:
                return UnitOfWork.Instance.RegionRepository.GetList().ToList();

            case DbDictionaryType.Country:
                return UnitOfWork.Instance.CountryRepository.GetList().ToList();

            case DbDictionaryType.Branch:
                return UnitOfWork.Instance.BranchRepository.GetList().ToList();

            default:
                throw new NotSupportedException();
            }
        }

        private IEnumerable<IBasicData> GetEmployeeGroups()
        {
            // Queries the employee API directly instead of a repository, asking only for the ID,
            // Nazwa and Kod fields, which are mapped to Id, Name and Code.
            var lController = ProfileManager.Instance.Api.VendoUserContext.PracownicyPracownicy;
            var groups =
                lController.Grupy(new Allaren.API.DTO.Pracownicy.GrupaZapytanieDTO {ZwracanePola = new[] {"ID", "Nazwa", "Kod"}}, null);
            return
                groups.Rekordy.Select(x => new BasicData
                    {
                        Id = x.ID, Code = x.Kod, Name = x.Nazwa,
                    })
                    .ToList();
        }

        /// <summary>
        /// With the default null type, the query is sent with no type filter, which is how
        /// ReloadDictionary calls it. Each result's Typ is stored as its integer value in
        /// OrderType.
        /// </summary>
        private IEnumerable<IOrderKind> GetOrderKinds(eTypZlecenia? type = null)
        {
            var lApi = ProfileManager.Instance.Api;
            var kinds = lApi.VendoUserContext.BazoweZlecenia.Rodzaje(new Allaren.API.DTO.Bazowe.ZlecenieRodzajZapytanieDTO { Typ = type }, null);
            IEnumerable<IOrderKind> list = kinds
                .Select(x => new OrderKind
                    {
                        Id = x.Id, Name = x.Nazwa, OrderType = (int) x.Typ,
                    })
                .ToList();
            return list ?? new List<IOrderKind>();
        }

        /// <summary>
        /// An iterator, so nothing runs, including the repository query, until the caller
        /// enumerates it (ToList in ReloadDictionary). Entries come in a fixed order: repository
        /// groups first, then synthetic entries in the order of the checks below, not in flag
        /// order.
        /// </summary>
        private IEnumerable<BasicData> GetPriceGroups(int specialPriceGroup)
        {
            if ((specialPriceGroup & PriceGroupFlag) != 0)
            {
                // Included only when the PriceGroupFlag bit (16) is set; both dictionary cases in
                // ReloadDictionary set it.
                IList<BasicData> lBasicPriceGroups = UnitOfWork.Instance.PriceGroupRepository.GetList();
                foreach (var lPriceGroup in lBasicPriceGroups)
                {
                    yield return lPriceGroup;
                }
            }
            if ((specialPriceGroup & PriceGroupFromPreStageFlag) != 0)
                yield return new BasicData { Id = -7, Name = "Z poprzedniego etapu", };
            if ((specialPriceGroup & CRZFlag) != 0)
                yield return new BasicData {Id = -9, Name = "CRZ",};
            if ((specialPriceGroup & TOFlag) != 0)
                yield return new BasicData {Id = -11, Name = "Cena TO",};
            if ((specialPriceGroup & DefaultArticlePriceGroupFlag) != 0)
                yield return new BasicData { Id = -4, Name = "Domyślna towaru", };
            if ((specialPriceGroup & DefaultClientPriceGroupFlag) != 0)
                yield return new BasicData {Id = -5, Name = "Domyślna klienta",};
            if ((specialPriceGroup & DefaultBranchPriceGroupFlag) != 0)
                yield return new BasicData {Id = -6, Name = "Domyślna oddziału",};
            // "Bazowa" uses the positive Id 4, unlike the other synthetic entries, so it can
            // collide with a repository group's Id and be removed by the callers' DistinctBy.
            if ((specialPriceGroup & BasicPriceFlag) != 0)
                yield return new BasicData {Id = 4, Name = "Bazowa"};
            if ((specialPriceGroup & AveragePriceFlag) != 0)
                yield return new BasicData {Id = -2, Name = "Średnia",};
            if ((specialPriceGroup & LastBoughtPriceFlag) != 0)
                yield return new BasicData {Id = -1, Name = "Ostatnia zakupu",};
            if ((specialPriceGroup & LastAcquiredPriceFlag) != 0)
                yield return new BasicData {Id = -8, Name = "Ostatnia nabycia",};
            if ((specialPriceGroup & IndividualPriceFlag) != 0)
                yield return new BasicData {Id = -3, Name = "Indywidualna",};
            if ((specialPriceGroup & MRPCalculationFlag) != 0)
                yield return new BasicData {Id = -10, Name = "MRP Kalkulacja",};
        }
    }

    internal class OnlineDictionariesSource : DictionariesSource
    {
        /// <summary>
        /// Maps each dictionary type to its loaded list and the local time it was loaded; the
        /// dictionary also serves as the lock object.
        /// </summary>
        private readonly Dictionary<DbDictionaryType, Tuple<IList, DateTime>> s_dictionaries =
            new Dictionary<DbDictionaryType, Tuple<IList, DateTime>>();

        private TimeSpan m_expirationTime = TimeSpan.FromMinutes(5);

        public override IList<T> GetDictionary<T>(DbDictionaryType dataType)
        {
            lock (s_dictionaries)
            {
                Tuple<IList, DateTime> lDictionary = s_dictionaries.TryGetValueDefault(dataType);
                // A list counts as stale once its load time plus five minutes is earlier than now.
                // For example, a list loaded at 12:00:00 is reused at 12:04:59 and reloaded on the
                // first call after 12:05:00.
                if (lDictionary == null || lDictionary.Item2 + m_expirationTime < DateTime.Now)
                {
                    // The reload runs inside the lock, so concurrent callers wait for a single
                    // load instead of loading in parallel, but a slow load of one type also blocks
                    // requests for every other type. If ReloadDictionary throws, the old entry
                    // stays in place.
                    lDictionary = Tuple.Create(ReloadDictionary(dataType), DateTime.Now);
                    s_dictionaries[dataType] = lDictionary;
                }
                // A new List is returned on every call, so changes a caller makes to it do not
                // affect the cached list.
                return lDictionary.Item1.Cast<T>().ToList();
            }
        }

        /// <summary>
        /// Drops every cached list so the next GetDictionary call for each type reloads it,
        /// whatever its age.
        /// </summary>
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
        /// Lists are kept without a timestamp; once loaded, they are never refreshed except through
        /// Clear.
        /// </summary>
        private readonly Dictionary<DbDictionaryType, IList> s_dictionaries = new Dictionary<DbDictionaryType, IList>();

        public override IList<T> GetDictionary<T>(DbDictionaryType dataType)
        {
            lock (s_dictionaries)
            {
                IList lDictionary = s_dictionaries.TryGetValueDefault(dataType);
                // Loads the list on the first request for the type. A failed load throws before
                // anything is stored, so the next call tries again.
                if (lDictionary == null)
                {
                    s_dictionaries[dataType] = lDictionary = ReloadDictionary(dataType);
                }
                // As in the online source, each caller receives its own copy of the cached list.
                return lDictionary.Cast<T>().ToList();
            }
        }

        public override void Clear()
        {
            // The lock has no braces, so it covers only the single Clear statement that follows.
            lock (s_dictionaries)
            s_dictionaries.Clear();
        }
    }
}
