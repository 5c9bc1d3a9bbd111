/*
 * Lazily loads and memoizes the article, price, discount, group and marketing-campaign data that
 * price-list generation needs for one set of articles and, at most, one client from
 * ParamsProvider. Callers first register article ids with AddExpectedArticle. The first read of
 * any data loads the articles, and from then on IsLocked rejects further registrations. Each
 * TryRead step calls the steps it depends on, in this order: requested articles, their overindex
 * articles, article and client groups, then discounts. Prices, alternative units and campaign data
 * are loaded on first request for the articles already held, and each load stays cached for the
 * object's lifetime.
 */
namespace Zalledor.Algorithms.Prices.Managers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Zalledor.Algorithms.Prices.Enums;
    using Zalledor.Algorithms.Prices.Extensions;
    using Zalledor.Algorithms.Prices.Helpers;
    using Zalledor.Algorithms.Prices.Models;
    using Zalledor.Algorithms.Prices.Providers;

    using Extensions = Zalledor.Algorithms.Prices.Extensions.Extensions;

    internal class PricesDataCache : IPriceListGeneratorHelper
    {
        #region  Stałe, zmienne prywatne i właściwości prywatne

        /// <summary>
        /// Article ids registered before loading. It is a set, so registering an id twice has no
        /// effect.
        /// </summary>
        private HashSet<Int32> ArticlesNeeded { get; } = new HashSet<Int32>();
        /// <summary>
        /// Maps an article id to its calculation id. When the same article is registered again with
        /// a calculation, the last id given wins.
        /// </summary>
        private Dictionary<Int32, Int32> Calculations { get; } = new Dictionary<Int32, Int32>();
        private Dictionary<Int32, IArticle> Articles { get; set; }
        /// <summary>
        /// Set once the overindex articles have been merged into Articles, so that merge runs at
        /// most once.
        /// </summary>
        private Boolean OverindexesReaded { get; set; }
        private TreeDictionary<IArticlesGroup> ArticlesGroups { get; set; }
        private TreeDictionary<IClientsGroup> ClientsGroups { get; set; }
        private List<DiscountContainer> Discounts { get; set; }
        private Dictionary<Int32, ArticlePrices> Prices { get; set; }

        private Dictionary<Int32, IAlternativeUnit[]> AlternativeUnits { get; set; }
        /// <summary>
        /// Becomes true on the first article load, including a load with no registered ids. After
        /// that, AddExpectedArticle throws.
        /// </summary>
        public Boolean IsLocked => Articles != null;

        /// <summary>
        /// Remaining campaign amount per article and campaign, summed over the provider's rows. A
        /// null map means it has not been loaded yet.
        /// </summary>
        private Dictionary<(int ArticleId, int MarketingCampaignId), Decimal> MarketingCampaignLimits { get; set; }
        /// <summary>
        /// Client ids per campaign for the campaigns that are limited to their own clients. A null
        /// map means it has not been loaded yet.
        /// </summary>
        private Dictionary<Int32, Int32[]> MarketingCampaignClients { get; set; }



        private IAlternativeArticlesUnitsProvider AlternativeArticleUnitsProvider { get; }

        private IMarketingCampaignsProvider MarketingCampaingsProvider { get; }

        public ICalculationsProvider CalculationsProvider { get; }

        internal IFunctionsProvider FunctionsProvider { get; }

        private IParamsProvider ParamsProvider { get; }

        private IArticlesProvider ArticlesProvider { get; }

        private IDiscountsProvider DiscountsProvider { get; }

        private IArticlesGroupsProvider ArticlesGroupsProvider { get; }

        private IClientsGroupsProvider ClientsGroupsProvider { get; }

        private IPricesProvider PricesProvider { get; }

        #endregion

        #region  Konstruktor
        /// <summary>
        /// Only stores the providers. The marketing-campaign, alternative-unit and calculation
        /// providers may be null, and the methods that use them check for that.
        /// </summary>
        public PricesDataCache(
    IParamsProvider paramsProvider,
    IFunctionsProvider functionsProvider,
    IArticlesProvider articlesProvider,
    IDiscountsProvider discountsProvider,
    IArticlesGroupsProvider articlesGroupsProvider,
    IClientsGroupsProvider clientsGroupsProvider,
    IPricesProvider pricesProvider,
    IAlternativeArticlesUnitsProvider jaltProvider,
    IMarketingCampaignsProvider marketingCampaingsProvider,
    ICalculationsProvider calculationsProvider)
        {
            ParamsProvider = paramsProvider;
            FunctionsProvider = functionsProvider;
            ArticlesProvider = articlesProvider;
            DiscountsProvider = discountsProvider;
            ArticlesGroupsProvider = articlesGroupsProvider;
            ClientsGroupsProvider = clientsGroupsProvider;
            PricesProvider = pricesProvider;
            AlternativeArticleUnitsProvider = jaltProvider;

            MarketingCampaingsProvider = marketingCampaingsProvider;
            CalculationsProvider = calculationsProvider;
        }
        #endregion

        #region IPriceListGeneratorHelper Members

        Int32? IPriceListGeneratorHelper.ClientId => ParamsProvider.Client?.ClientId;

        /// <summary>
        /// Equal ids return 0 without loading the group tree. Otherwise the two group paths from
        /// the tree are compared. The locals are crossed: x holds the path of the second group and
        /// y the path of the first, so the first argument's path is the receiver of CompareTo.
        /// </summary>
        Int32 IPriceListGeneratorHelper.CompareArticlesGroups(Int32 xArticlesGroupId, Int32 yArticlesGroupId)
        {
            if (xArticlesGroupId == yArticlesGroupId) { return 0; }
            // Loading the groups reads Articles, so the articles must already be loaded at this
            // point.
            TryReadArticlesGroups();
            var x = ArticlesGroups.GetPath(yArticlesGroupId);
            var y = ArticlesGroups.GetPath(xArticlesGroupId);
            return y.CompareTo(x);
        }

        /// <summary>
        /// Same scheme as the article-group comparison, applied to the client group tree. Equal ids
        /// short-circuit to 0.
        /// </summary>
        Int32 IPriceListGeneratorHelper.CompareClientsGroups(Int32 xClientsGroupId, Int32 yClientsGroupId)
        {
            if (xClientsGroupId == yClientsGroupId) { return 0; }
            TryReadClientsGroups();
            var x = ClientsGroups.GetPath(yClientsGroupId);
            var y = ClientsGroups.GetPath(xClientsGroupId);
            return y.CompareTo(x);
        }

        Boolean IPriceListGeneratorHelper.IsPricesByAmountOptionUsed(DiscountUsageType discountUsageType) => ParamsProvider.IsPricesByAmountOptionUsed(discountUsageType);

        Int32? IPriceListGeneratorHelper.GetOverindexId(Int32 articleId) => GetArticle(articleId).OverindexId;

        Int32 IPriceListGeneratorHelper.AmountAccuracy => ParamsProvider.AmountAccuracy;

        Int32 IPriceListGeneratorHelper.GetArticlesGroupId(Int32 articleId) => GetArticle(articleId).ArticlesGroupId;

        /// <summary>
        /// A group counts as its own descendant. Otherwise the result is true when the parent id
        /// appears on the group's path in the tree.
        /// </summary>
        Boolean IPriceListGeneratorHelper.IsDescendandOfArticlesGroup(Int32 articlesGroupId, Int32 parentArticlesGroupId)
        {
            if (articlesGroupId == parentArticlesGroupId) return true;
            TryReadArticlesGroups();
            return ArticlesGroups.GetPath(articlesGroupId).Contains(parentArticlesGroupId);
        }
        #endregion

        #region Metody dostępowe

        public Decimal ConvertValueBetweenCurrencies(Decimal priceValue, Int32 sourceCurrencyId, Int32 destinationCurrencyId) => FunctionsProvider.ConvertValueBetweenCurrencies(priceValue, sourceCurrencyId, destinationCurrencyId);

        /// <summary>
        /// Resolves the placeholder group ids. The client placeholder is resolved through a
        /// recursive call, so a default that is itself the department placeholder is converted as
        /// well. The department default is returned as is, and any other id passes through
        /// unchanged.
        /// </summary>
        public Int32 ConvertPricesGroupId(Int32 pricesGroupId)
        {
            switch (pricesGroupId)
            {
                case PricesGroups.CLIENT_DEFAULT_GROUP: // Użyj domyślnej grupy cenowej klienta (z cache lub bazy)
                    return ConvertPricesGroupId(ParamsProvider.Client?.DefaultPricesGroupId ?? ParamsProvider.DefaultPricesGroupId);
                case PricesGroups.DEPARTMENT_DEFAULT_GROUP: // Użyj domyślnej grupy cenowej dla oddziału
                    return ParamsProvider.DepartmentDefaultPricesGroupId;
                default: // Jeśli ww. scenariusz nie zaszedł zwróc grupę cenową bez zmian.
                    return pricesGroupId;
            }
        }

        /// <summary>
        /// Returns false when no campaign provider is configured. The client map is filled once,
        /// for the clientId of the first call, and later calls are answered from that same map.
        /// </summary>
        public Boolean IsMarketingCampaignParticipant(Int32 marketingCampaignId, Int32 clientId)
        {
            if (MarketingCampaingsProvider == null) return false; // Funkcjonalność nie dostępna - wyjdź z metody i zwróc false.

            if (MarketingCampaignClients != null) // Jeśli klienci zostali odczytani - zwróc wynik.
            {
                return
                    MarketingCampaignClients.TryGetValue(marketingCampaignId, out var ids) &&
                    ids.Contains(clientId);
            }
            else  // Jeśli klienci nie zostali odczytani - odczytaj ich i wywołaj się powtórnie.
            {
                // Asks only about campaigns whose discounts are restricted to campaign clients, so
                // GetDiscounts is loaded first.
                var marketingCampaignIds = GetDiscounts()
                    .Where(x => x.IsOnlyForMarketingCampaignClients())
                    .Select(x => x.MarketingCampaignId.Value)
                    .ToArray();

                MarketingCampaignClients = MarketingCampaingsProvider.GetClients(marketingCampaignIds, clientId)
                    .GroupBy(x => x.MarketingCampaignId)
                    .ToDictionary(x => x.Key, x => x.Select(y => y.ClientId).ToArray());
                // The map is no longer null here, so this recursive call returns from the lookup
                // branch.
                return IsMarketingCampaignParticipant(marketingCampaignId, clientId);
            }
        }
        /// <summary>
        /// Returns 0 when no campaign provider is configured. Decimal.MaxValue means no limit
        /// applies, both when an article and campaign pair has no limit row and when no discount
        /// belongs to a campaign.
        /// </summary>
        public Decimal GetMarketingCampaignLimit(Int32 articleId, Int32 marketingCampaignId)
        {
            if (MarketingCampaingsProvider == null) return 0; // Funkcjonalność nie dostępna - wyjdź z metody i zwróc 0.

            if (MarketingCampaignLimits != null) // Jeśli limity zostały odczytane - zwróc wynik.
            {
                if (MarketingCampaignLimits.TryGetValue((articleId, marketingCampaignId), out var limit))
                {
                    return limit;
                }
                else
                {
                    return Decimal.MaxValue;
                }
            }
            else // Jeśli limity nie zostały odczytane - odczytaj je i wywołaj się powtórnie.
            {
                // An empty map is stored before the early return below, so a cache with no
                // campaign discounts keeps answering Decimal.MaxValue without reloading.
                MarketingCampaignLimits = new Dictionary<(int ArticleId, int MarketingCampaignId), decimal>();

                var limitTypes = GetDiscounts()
                    .Where(x => x.MarketingCampaignId.HasValue)
                    .ToArray();

                if (!limitTypes.Any()) return Decimal.MaxValue; //Jeżeli grupa rabatów nie ma przypisanego limitu zwracamy wartość maksymalną. Ten wynik zostanie również zapisany w cache.


                int[] marketingCampaignIds = limitTypes.Select(x => x.MarketingCampaignId.Value).Distinct().ToArray();

                int[] articles;
                // When every campaign discount names an article, only those articles are queried.
                // Otherwise limits are requested for every loaded article, overindexes included.
                if (limitTypes.All(x => x.ArticleId.HasValue))
                {
                    articles = limitTypes.Select(x => x.ArticleId.Value).Distinct().ToArray();
                }
                else
                {
                    TryReadOverindexes();
                    articles = Articles.Keys.ToArray();
                }

                // Rows for the same article and campaign are summed. For example, two rows for
                // article 5 and campaign 3 with AmountLeft 4 and 6 give a limit of 10.
                MarketingCampaignLimits = MarketingCampaingsProvider.GetLimits(marketingCampaignIds, articles)
                    .GroupBy(x => (ArticleId: x.ArticleId, MarketingCampaignId: x.MarketingCampaignId), y => y.AmountLeft)
                    .ToDictionary(x => x.Key, y => y.Sum());

                return GetMarketingCampaignLimit(articleId, marketingCampaignId);
            }
        }


        /// <summary>
        /// The client's default group, falling back to the global default. Unlike the placeholder
        /// branch of ConvertPricesGroupId, this value is not converted further.
        /// </summary>
        int IPriceListGeneratorHelper.ClientDefaultPriceGroup => ParamsProvider.Client?.DefaultPricesGroupId ?? ParamsProvider.DefaultPricesGroupId;

        /// <summary>
        /// Converts the group first, so placeholders are resolved before the special-group switch.
        /// Only negative ids enter that switch. Any id that does not match a case there falls
        /// through to the article's stored prices.
        /// </summary>
        public PriceWithPriceGroup GetPrice(Int32 articleId, Int32 pricesGroupId, Boolean retZeroPriceIfPriceNotFound)
        {
            var article = GetArticle(articleId);
            if (article == null) return null;
            pricesGroupId = ConvertPricesGroupId(pricesGroupId);
            if (pricesGroupId < 0)
                switch (pricesGroupId)
                {
                    case (int)SpecialPriceGroup.DropshoppingReversedTransaction:
                    case (int)SpecialPriceGroup.MrpCalculation:
                    case (int)SpecialPriceGroup.DropShopping:
                    case (int)SpecialPriceGroup.Previous:
                    case (int)SpecialPriceGroup.Individual:
                        throw new ArgumentOutOfRangeException(nameof(pricesGroupId), pricesGroupId, "Grupa cen nie jest obsługiwana!");
                    // A placeholder that is still present after conversion means the configured
                    // default was itself unresolved, so this is treated as an error.
                    case PricesGroups.CLIENT_DEFAULT_GROUP:
                    case PricesGroups.DEPARTMENT_DEFAULT_GROUP:
                        throw new ArgumentOutOfRangeException(nameof(pricesGroupId), pricesGroupId, "Fatal error!!");
                    // Special groups are answered from the article record itself, with a fixed
                    // accuracy of 2. The average price always uses the default currency constant.
                    case (int)SpecialPriceGroup.AcquireLast:
                        return new PriceWithPriceGroup(article.VatRate.VatPercentForVatRegistry)
                        {
                            NetValue = article.LastAcquirePrice,
                            CurrencyId = article.LastAcquirePriceCurrencyId,
                            PricesGroupId = (int)SpecialPriceGroup.AcquireLast,
                            PriceAccuracy = 2,
                        };
                    case PricesGroups.LAST_PURCHASE_GROUP:
                        return new PriceWithPriceGroup(article.VatRate.VatPercentForVatRegistry)
                        {
                            NetValue = article.LastPurchasePrice,
                            CurrencyId = article.LastPurchasePriceCurrencyId,
                            PricesGroupId = PricesGroups.LAST_PURCHASE_GROUP,
                            PriceAccuracy = 2,
                        };
                    case PricesGroups.AVERAGE_PRICE_GROUP:
                        return new PriceWithPriceGroup(article.VatRate.VatPercentForVatRegistry)
                        {
                            NetValue = article.AveragePrice,
                            CurrencyId = Extensions.WL_DEFAULT,
                            PricesGroupId = PricesGroups.AVERAGE_PRICE_GROUP,
                            PriceAccuracy = 2,
                        };
                }
            var price = GetArticlePrices(articleId).GetPriceFromPricesGroup(pricesGroupId);
            // When no stored price exists, the caller chooses between null and a price that
            // carries only the VAT rate and the group id.
            if (price == null)
            {
                return !retZeroPriceIfPriceNotFound
                    ? null
                    : new PriceWithPriceGroup(article.VatRate.VatPercentForVatRegistry)
                    {
                        PricesGroupId = pricesGroupId
                    };
            }
            var result = new PriceWithPriceGroup(price

                , article.VatRate.VatPercentForVatRegistry);
            return result;
        }

        /// <summary>
        /// Loaded once and cached as a list. The query covers all loaded articles, including
        /// overindexes, plus both group sets, and uses client id 0 when there is no client. Results
        /// are re-filtered by the same params object, wrapped with a reference back to this cache,
        /// and sorted by DiscountContainer's own ordering.
        /// </summary>
        public IEnumerable<DiscountContainer> GetDiscounts()
        {
            if (Discounts != null) return Discounts;

            TryReadOverindexes();
            var articleIds = Articles.Select(x => x.Key).ToArray();

            TryReadArticlesGroups();
            TryReadClientsGroups();

            var articlesGroupIds = ArticlesGroups.Keys.ToArray();
            var clientsGroupIds = ClientsGroups.Keys.ToArray();
            var prms = new DiscountsProviderParams(ParamsProvider);

            Discounts = DiscountsProvider
                .GetDiscounts(
                    articleIds,
                    articlesGroupIds,
                    (ParamsProvider.Client != null) ? ParamsProvider.Client.ClientId : 0,
                    clientsGroupIds,
                    prms
            )
            .Where(x => prms.RefilterDiscount(x))
            .Select(x => new DiscountContainer(x, this))
            .OrderBy(x => x)
            .ToList();

            return Discounts;
        }

        /// <summary>
        /// With no client, an empty tree is stored so the lookup is not retried. Otherwise only the
        /// client's own group id is passed to the provider, and the tree links groups through
        /// ParentGroupId.
        /// </summary>
        private void TryReadClientsGroups()
        {
            if (ClientsGroups != null) return;
            if (ParamsProvider.Client == null) { ClientsGroups = new TreeDictionary<IClientsGroup>(); return; }
            var clientsGroups = ClientsGroupsProvider.GetGroups(new[] { ParamsProvider.Client.ClientsGroupId })
                .ToDictionary(x => x.ClientsGroupId, y => y);
            ClientsGroups = new TreeDictionary<IClientsGroup>(clientsGroups, x => x.ParentGroupId);
        }

        /// <summary>
        /// Takes the distinct group ids of the loaded articles. With none, an empty tree with no
        /// parent selector is stored so later calls return immediately.
        /// </summary>
        private void TryReadArticlesGroups()
        {
            if (ArticlesGroups != null) return;
            var articlesGroupIds = Articles.Select(x => x.Value.ArticlesGroupId).Distinct().ToArray();
            if (!articlesGroupIds.Any()) { ArticlesGroups = new TreeDictionary<IArticlesGroup>((Func<IArticlesGroup, Int32?>)null); return; }
            var articlesGroups = ArticlesGroupsProvider.GetGroups(articlesGroupIds).ToDictionary(x => x.ArticlesGroupId, y => y);
            ArticlesGroups = new TreeDictionary<IArticlesGroup>(articlesGroups, x => x.ParentGroupId);
        }

        /// <summary>
        /// Must be called before any data is read, because it throws once the articles are loaded.
        /// A calculation id also requires a calculations provider.
        /// </summary>
        public void AddExpectedArticle(Int32 towarId, Int32? calculationId = null)
        {
            if (IsLocked) throw new Exception("Towary juz zostaly wczytane - nie mozna dodawac nowych!");
            ArticlesNeeded.Add(towarId);
            if (calculationId != null)
            {
                if (CalculationsProvider == null) throw new Exception("Nie podano providera kalkulacji!");
                Calculations[towarId] = calculationId.Value; //Zaladuj obliczenie dla przekazanego towaru.
            }
        }

        /// <summary>
        /// Looks first among the requested articles and then, after merging in overindexes, a
        /// second time. A missing id throws unless allowNotFound is set, in which case null is
        /// returned.
        /// </summary>
        public IArticle GetArticle(Int32 articleId, Boolean allowNotFound = false)
        {
            TryReadArticles();
            if (Articles.TryGetValue(articleId, out var article)) return article;
            TryReadOverindexes();
            if (Articles.TryGetValue(articleId, out article)) return article;
            if (!allowNotFound) throw new Exception($"Towar ID={articleId} not found!");
            return null;
        }

        /// <summary>
        /// An article without stored prices gets an empty ArticlePrices, which is cached. Repeated
        /// calls therefore return the same instance.
        /// </summary>
        public ArticlePrices GetArticlePrices(Int32 articleId)
        {
            TryReadPrices();
            if (!Prices.TryGetValue(articleId, out var prices))
            {
                prices = new ArticlePrices(articleId, Enumerable.Empty<IPrice>(), this);
                Prices.Add(articleId, prices);
                return prices;
            }
            return prices;
        }

        /// <summary>
        /// Fetches prices for every loaded article, overindexes included, in a single call. Prices
        /// are grouped by article id, so each article gets exactly one entry.
        /// </summary>
        private void TryReadPrices()
        {
            if (Prices != null) return;
            TryReadOverindexes();
            Prices = new Dictionary<Int32, ArticlePrices>();
            var articleIds = Articles.Select(x => x.Key).ToArray();
            foreach (var pricesGroup in PricesProvider.GetPrices(articleIds).GroupBy(x => x.ArticleId))
            {
                var prices = new ArticlePrices(pricesGroup.Key, pricesGroup, this);
                Prices.Add(pricesGroup.Key, prices);
            }
        }

        /// <summary>
        /// Collects overindex ids that are not already loaded and fetches them in one call. The
        /// articles fetched here are not scanned again for their own overindexes.
        /// </summary>
        private void TryReadOverindexes()
        {
            if (OverindexesReaded) return;
            TryReadArticles();
            var overindexes = Articles
                .Where(x => x.Value.OverindexId != null)
                .Select(x => x.Value.OverindexId.Value)
                .Distinct()
                .Where(x => !Articles.ContainsKey(x))
                .ToArray();
            // The flag is set before the fetch, so a run with nothing to fetch is also counted as
            // done.
            OverindexesReaded = true;
            if (!overindexes.Any()) return;

            ArticlesProvider.GetArticles(ParamsProvider.IsSellingMode(), overindexes).ToList().ForEach(x => { if (!Articles.ContainsKey(x.ArticleId)) Articles.Add(x.ArticleId, x); });
        }

        /// <summary>
        /// With no registered ids, an empty dictionary is stored, which still sets IsLocked. If the
        /// provider returned two records with the same ArticleId, ToDictionary would throw.
        /// </summary>
        private void TryReadArticles()
        {
            if (Articles != null) return;
            if (!ArticlesNeeded.Any())
            {
                Articles = new Dictionary<Int32, IArticle>();
                return;
            }
            Articles = ArticlesProvider.GetArticles(ParamsProvider.IsSellingMode(), ArticlesNeeded.ToArray()).ToDictionary(x => x.ArticleId, y => y);
        }

        /// <summary>
        /// Walks from startValue up through parentValueSelector until it reaches a null parent,
        /// pushing each id onto a stack. Enumerating the stack yields the root first and the start
        /// id next to last. For example, 7 with parent 4, whose parent is null, gives 4, 7,
        /// 999999999. An id missing from values throws KeyNotFoundException.
        /// </summary>
        private static IEnumerable<Int32> GetParentElemsFromTree<TV>(Dictionary<int, TV> values, int startValue, Func<TV, int?> parentValueSelector)
        {
            Stack<int> spy = new Stack<int>(); //Ścieżka za linku id...id...id
            spy.Push(999999999);
            spy.Push(startValue); //Przekaż jako pierwsze id szukanego
            TV curr = values[startValue];
            while (true)
            {
                var groupParentId = parentValueSelector(curr);
                if (groupParentId == null) break;
                spy.Push(groupParentId.Value);
                curr = values[groupParentId.Value];
            }

            return spy;
        }

        #endregion

        #region Alternatywne jednostki

        /// <summary>
        /// The cache holds units for a single client only. A call for a different client replaces
        /// the dictionary and fetches again for all loaded articles. Returns null when no provider
        /// is configured or when no unit matches the article.
        /// </summary>
        public IAlternativeUnit GetAlternativeUnit(Int32 articleId, Int32 clientId)
        {
            IAlternativeUnit[] jalts = null;
            if (AlternativeUnits?.TryGetValue(clientId, out jalts) == true)
                return jalts.FirstOrDefault(x => x.ArticleId == articleId);
            if (AlternativeArticleUnitsProvider == null) return null;
            TryReadOverindexes();
            var articles = Articles.Select(x => x.Key).ToArray();
            AlternativeUnits = new Dictionary<Int32, IAlternativeUnit[]>
            {
                {clientId, AlternativeArticleUnitsProvider.GetAlternativeUnits(clientId, articles).ToArray()}
            };
            // The client is now cached, so this recursive call returns from the first lookup.
            return GetAlternativeUnit(articleId, clientId);
        }
        #endregion

        #region Mass1


        public Boolean HasCalculation(Int32 articleId)
        {
            return GetCalculationId(articleId) != null;
        }

        /// <summary>
        /// Returns a calculation id only when the prices-by-calculation option is on and the
        /// article was registered with a calculation through AddExpectedArticle.
        /// </summary>
        public Int32? GetCalculationId(Int32 articleId)
        {
            if (!ParamsProvider.IsPricesByCalculationOptionUsed) return null; // Jeśli nie wybrano opcji sprawdzania obliczeń
            if (!Calculations.TryGetValue(articleId, out var jCalculation)) return null;
            return jCalculation;
        }
        #endregion
    }
}
