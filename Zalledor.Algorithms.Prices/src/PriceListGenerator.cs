/*
 * Computes the final price of an article for the client and settings held in Parameters, starting
 * from a base price and applying a chain of matching discounts. GetFinalPrice calls
 * GetFinalPriceInternal, which either prices the article from its calculation or gets discounts
 * from ZnajdzPasujaceUpusty and runs each one through UtworzCeneWynikowa. That method builds a
 * FinalPriceData from the base price, the alternative unit and currency conversion, then uses the
 * CalcCenaPrzedUpustem and CalcCenaPoUpuscie pairs to set the before- and after-discount prices. A
 * wrapper copies unit fields into locals, the ref overload changes them, and the wrapper writes
 * them back. All data lookups go through one PricesDataCache, and Parameters is read again on
 * every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalledor.Algorithms.Prices.Extensions;
using Zalledor.Algorithms.Prices.Helpers;
using Zalledor.Algorithms.Prices.Managers;
using Zalledor.Algorithms.Prices.Models;
using Zalledor.Algorithms.Prices.Providers;

namespace Zalledor.Algorithms.Prices {
    /// <summary>
    /// Silnik do generowania cen towarów.
    /// </summary>
    public class PriceListGenerator : IPriceListGenerator {
        /// <summary>
        /// Konstruktor.<br />
        /// Uwaga - parametry bywają zmieniane w czasie wykonania.
        /// </summary>
        /// <param name="parameters">Implementacja obsługi Parametrów Cenowych.</param>
        /// <param name="functionsProvider">Dostawca generycznej funkcji systemowej.</param>
        /// <param name="dataProvider">Dostawca danych cenowych.</param>
        /// <param name="calculationsProvider">Dostawca danych zwrotnych z wyliczania kalkulacji.</param>
        public PriceListGenerator(IParamsProvider parameters, IFunctionsProvider functionsProvider, IDataProvider dataProvider, ICalculationsProvider calculationsProvider)
            : this(parameters, functionsProvider, dataProvider, dataProvider, dataProvider, dataProvider, dataProvider, dataProvider, dataProvider, calculationsProvider) {
        }

        /// <summary>
        /// Konstruktor.<br />
        /// Uwaga - parametry bywają zmieniane w czasie wykonania.
        /// </summary>
        /// <param name="parameters">Implementacja obsługi Parametrów Cenowych.</param>
        /// <param name="functionsProvider">Dostawca generycznej funkcji systemowej.</param>
        /// <param name="articlesProvider">Dostawca danych o artykułach.</param>
        /// <param name="discountsProvider">Dostawca danych o obowiązujących upustach.</param>
        /// <param name="articlesGroupsProvider">Dostawca danych o grupach artykułów.</param>
        /// <param name="clientsGroupsProvider">Dostawca danych o grupach klientów.</param>
        /// <param name="pricesProvider">Dostawca danych o cenach.</param>
        /// <param name="alternativeUnitsProvider">Dostawca danych o alternatywnych jednostkach.</param>
        /// <param name="marketingCampaingsProvider">Dostawca danych o aktywnych akcjach marketingowych.</param>
        /// <param name="calculationsProvider">Dostawca danych zwrotnych z wyliczania kalkulacji.</param>
        public PriceListGenerator(IParamsProvider parameters, IFunctionsProvider functionsProvider, IArticlesProvider articlesProvider, IDiscountsProvider discountsProvider, IArticlesGroupsProvider articlesGroupsProvider, IClientsGroupsProvider clientsGroupsProvider, IPricesProvider pricesProvider, IAlternativeArticlesUnitsProvider alternativeUnitsProvider, IMarketingCampaignsProvider marketingCampaingsProvider, ICalculationsProvider calculationsProvider) {
            // The cache receives every provider. The four-argument constructor passes the same
            // dataProvider for all seven data roles, so one object must implement all those
            // interfaces.
            PricesDataCache = new PricesDataCache(parameters, functionsProvider, articlesProvider, discountsProvider, articlesGroupsProvider, clientsGroupsProvider, pricesProvider, alternativeUnitsProvider, marketingCampaingsProvider, calculationsProvider);
            // Parameters is kept here with a public setter, and every pricing method reads its
            // current values, so changing them between calls changes later results.
            Parameters = parameters;
        }

        /// <summary>
        /// Obsługa parametrów cenowych.
        /// </summary>
        public IParamsProvider Parameters { get; set; }

        private PricesDataCache PricesDataCache { get; }

        private IFunctionsProvider FunctionsProvider => PricesDataCache.FunctionsProvider;

        /// <summary>
        /// Each access goes back to the cache. ZnajdzPasujaceUpusty walks this sequence in the
        /// order returned, and that order decides which discount wins at each level.
        /// </summary>
        internal IEnumerable<DiscountContainer> Discounts => PricesDataCache.GetDiscounts();

        /// <summary>
        /// The client's default prices group is used when Parameters.Client is set. With no client
        /// the global DefaultPricesGroupId applies. This raw id is converted through the cache
        /// before any price lookup.
        /// </summary>
        private int PricesGroupId => 
            Parameters.Client?.DefaultPricesGroupId ?? Parameters.DefaultPricesGroupId;

        /// <summary>
        /// Czy zbiór danych cenowych jest zablokowany.
        /// </summary>
        public bool IsLocked => PricesDataCache.IsLocked;

        /// <summary>
        /// Dodaje oczekiwany artykuł.
        /// </summary>
        /// <param name="articleId">Identyfikator artykułu.</param>
        /// <param name="mrpTechnologyId">Identyfikator technologii.</param>
        public void AddArticle(int articleId, int? mrpTechnologyId = default(int?)) {
            PricesDataCache.AddExpectedArticle(articleId, mrpTechnologyId);
        }

        /// <summary>
        /// Wyciąga cenę artykułu z określonej grupy cenowej.
        /// </summary>
        /// <param name="articleId">Id Artykułu.</param>
        /// <param name="pricesGroupId">Grupa cenowa.</param>
        /// <seealso cref="PricesDataCache.GetPrice" />
        public Price GetPriceFromGroup(int articleId, int pricesGroupId) {
            // Passes false for the flag that the discount paths set to true when they fetch a
            // price group's price.
            return PricesDataCache.GetPrice(articleId, pricesGroupId, false);
        }

        /// <summary>
        /// Zwraca identyfikatory pasujących upustów.
        /// </summary>
        /// <param name="articleId">Id artykułu.</param>
        /// <param name="forAmountF">Ilość.</param>
        public IEnumerable<int> GetUsedDiscountsList(int articleId, decimal forAmountF = 1) {
            // Returns only the ids of the discounts GetFinalPrice would apply. The sequence is
            // empty when individual prices are off or the article has a calculation.
            return ZnajdzPasujaceUpusty(articleId, forAmountF).Select(x => x.DiscountId);
        }

        /// <summary>
        /// Zwraca <see cref="FinalPriceData">wyliczoną cenę</see>.<br />
        /// 
        /// Funkcja wykonuje obliczenia na bieżąco.<br />
        /// 
        /// Jeżeli stosowane są ceny indywidualne, szuka pasujących upustów i stosuje je kolejno.
        /// </summary>
        /// <param name="articleId">Id artykułu.</param>
        /// <param name="forAmountF">Ilość dla cen indywidualnych.</param>
        public FinalPriceData GetFinalPrice(int articleId, decimal forAmountF = 1)
        {
            var result = GetFinalPriceInternal(articleId, forAmountF);
            
            // For old systems (those that don't provide discount type)
            // we need to calculate the percentage discount
            if (result?.PriceBeforeDiscount == null || result?.PriceAfterDiscount == null)
            {
                // A null result also covers an unknown article with no calculation, and a
                // calculation whose CalculatePrice returned null, because
                // FillPricesFromCalculation leaves both prices null in that case.
                return null;
            }

            if (result != null && !result.PriceBeforeDiscountInternal.IsPercentageDiscountValid(result.PriceAfterDiscountInternal, result.DiscountPercent))
            {
                // The percentage is rebuilt from the two prices only when the stored
                // DiscountPercent does not agree with them. A consistent percent set in
                // UtworzCeneWynikowa is kept.
                result.DiscountPercent = result.PriceBeforeDiscountInternal.CalculatePercentageDiscout(result.PriceAfterDiscountInternal, PricesDataCache);
            }

            return result;
        }
        
        private FinalPriceData GetFinalPriceInternal(int articleId, decimal forAmountF = 1) {
            FinalPriceData result = null;

            // A missing article is not an error. It falls through to the calculation check or to a
            // null result.
            var article = PricesDataCache.GetArticle(articleId, true);
            if (article == null) {
                if (PricesDataCache.HasCalculation(articleId)) {
                    // This result starts empty and is not filled from article data, so name, code
                    // and VAT stay unset. FillPricesFromCalculation uses a VAT of 0 when the
                    // article is absent.
                    var calcResult = new FinalPriceData();
                    FillPricesFromCalculation(calcResult, articleId, forAmountF);
                    return calcResult;
                }

                return null;
            }
            
            // Materialized so the loop and the Any check below do not enumerate the selection
            // twice.
            var discounts = ZnajdzPasujaceUpusty(articleId, forAmountF)
                .ToArray();

            // Each discount receives the previous result, but only a discount in the Previous
            // price group builds on it. Any other discount starts a fresh result, so the value
            // returned comes from the last discount, with earlier ones feeding in only through
            // Previous-group chaining.
            foreach (var discount in discounts) {
                result = UtworzCeneWynikowa(articleId, discount, result, forAmountF);
            }

            if (!discounts.Any()) {
                // With no matching discount, one pass with a null discount gives the base price,
                // reduced only by the client's default discount when that option is on.
                result = UtworzCeneWynikowa(articleId, null, result, forAmountF);
            }

            return result;
        }

        /// <summary>
        /// Builds one priced result for a single discount, or for no discount when ui is null. A
        /// Previous-group discount takes its starting price from previous, its after-discount
        /// price, and skips the base-price lookup, the alternative unit and the before-price
        /// overwrite (useCustomPrice). Otherwise the result is built from article data and the
        /// client's price group.
        /// </summary>
        private FinalPriceData UtworzCeneWynikowa(int articleId, DiscountContainer ui, FinalPriceData previous, decimal forAmountF) {
            var resultPricesAccuracy = Parameters.PricesAccuracy;
            FinalPriceData result = null;

            PriceWithPriceGroup cenaBezUpustu = null;
            bool useCustomPrice = false;

            if (ui != null) {
                if (ui.PricesGroupId == (int)SpecialPriceGroup.Previous) {
                    // With no earlier result, a discount-free result is computed first through the
                    // same method and used as the context.
                    var context = previous ?? UtworzCeneWynikowa(articleId, null, null, forAmountF);

                    result = new FinalPriceData(context);
                    cenaBezUpustu = Cena2CenaPoUpuscie(context);
                    useCustomPrice = true;
                }
            }

            if (result == null) {
                var article = PricesDataCache.GetArticle(articleId, false);

                // A fresh result starts with a 1/1 quantity multiplier. Macro multipliers and
                // alternative units may replace it later, and the final KGO scaling depends on it.
                result = new FinalPriceData {
                    OriginalArticleName = article.ArticleName,
                    OriginalArticleCode = article.ArticleCode,
                    ArticleId = article.ArticleId,
                    PriceAccuracy = resultPricesAccuracy,
                    UnitId = article.UnitId,
                    ArticlesGroupId = article.ArticlesGroupId,
                    QuantityMultiplier = new Fraction(1, 1),
                    VatRate = article.VatRate,
                    KgoNetPrice = article.KgoNetPrice,
                };

                result.ArticleCode = result.OriginalArticleCode;
                result.ArticleName = result.OriginalArticleName;
            }

            // Skipped for Previous chaining and for articles with a calculation, since the
            // calculation supplies the price later. An explicit price in the converted group is
            // tried first, then the article's own GetArticlePrice for that group.
            if (!useCustomPrice && !PricesDataCache.HasCalculation(articleId)) {
                var priceGroupId = PricesDataCache.ConvertPricesGroupId(PricesGroupId);

                var price = PricesDataCache.GetArticlePrices(articleId).GetPriceFromPricesGroup(priceGroupId);
                if (price != null) {
                    cenaBezUpustu = new PriceWithPriceGroup(price, PricesDataCache.GetArticle(articleId, false).VatRate.VatPercentForVatRegistry);
                }
                
                if (cenaBezUpustu == null) {
                    cenaBezUpustu = PricesDataCache.GetArticle(articleId, false).GetArticlePrice(priceGroupId, PricesDataCache);
                }
            }

            // Użyta „alternatywna jednostka” zależy od klienta
            IAlternativeUnit alternativeUnit = null;
            // Alternative client units need the option switched on and a client set. A
            // Previous-group result already holds the units of its context, so they are not
            // applied twice.
            if (!useCustomPrice && Parameters.IsAlternativeClientUnitsOptionUsed && Parameters.Client != null) {
                alternativeUnit = PricesDataCache.GetAlternativeUnit(articleId, Parameters.Client.ClientId);
            }

            if (cenaBezUpustu == null) {
                // Fallback so later steps always have a price object: an empty price carrying only
                // the article's VAT percent.
                cenaBezUpustu = new PriceWithPriceGroup(PricesDataCache.GetArticle(articleId, false).VatRate.VatPercentForVatRegistry);
            }

            if (Parameters.ResultCurrencyId != null) {
                // Currency conversion happens before alternative-unit scaling, so the unit ratio
                // is applied to the converted value.
                cenaBezUpustu = cenaBezUpustu.CloneWithNewCurrency(Parameters.ResultCurrencyId.Value, PricesDataCache);
            }

            var cenaBezUpustuAfterAlternativeUnits = cenaBezUpustu;
            if (alternativeUnit != null) {
                // Both the result's unit data and the base price switch to the alternative unit.
                // The price is scaled by the unit's Numerator and Denominator through MulDiv.
                result = result.CloneWithNewAlternativeUnit(alternativeUnit);
                cenaBezUpustuAfterAlternativeUnits = cenaBezUpustuAfterAlternativeUnits.MulDiv(alternativeUnit.Numerator, alternativeUnit.Denominator);
            }

            if (!useCustomPrice) {
                result.PriceBeforeDiscountInternal = cenaBezUpustuAfterAlternativeUnits;
                // The group id comes from the price when it has one, otherwise from the
                // unconverted client or default group.
                result.PricesGroupId = cenaBezUpustuAfterAlternativeUnits.PricesGroupId ?? PricesGroupId;
            }

            if (PricesDataCache.HasCalculation(articleId)) {
                // A calculation overrides any price and discount set so far.
                FillPricesFromCalculation(result, articleId, forAmountF);
            }
            else if (ui != null) {
                result.DiscountId = ui.DiscountId;

                if (!Parameters.AreIndividualPricesUsed) {
                    result.DiscountPercent = 0;
                }

                // The multiplier is saved because CalcCenaPrzedUpustem may replace it with a macro
                // multiplier. The base price is then rescaled from the old multiplier to the new
                // one, so the after-discount step starts in the same unit as the before-discount
                // price.
                var multiplierToChange = result.QuantityMultiplier;
                CalcCenaPrzedUpustem(ui, result, articleId);
                cenaBezUpustuAfterAlternativeUnits = cenaBezUpustuAfterAlternativeUnits.MulDiv(result.QuantityMultiplier, multiplierToChange);
                result.PriceAfterDiscountInternal = cenaBezUpustuAfterAlternativeUnits;

                // Runs after the before-discount step, since it reads the unit fields and
                // multiplier that step may have changed.
                CalcCenaPoUpuscie(ui, result, articleId);

                if (ui.IsDiscountType(DiscountType.Percent)) {
                    // For a percent discount the stored value is reported directly. For other
                    // types the percentage is derived from the two prices.
                    result.DiscountPercent = ui.DiscountValue;
                    result.DiscountType = DiscountType.Percent;
                }
                else {
                    result.DiscountPercent = result.PriceBeforeDiscountInternal.CalculatePercentageDiscout(result.PriceAfterDiscountInternal, PricesDataCache);
                    result.DiscountType = ui.DiscountType;
                }

                if (ui.ArticleCode != null) {
                    // A discount may override the displayed code and name. The originals stay in
                    // OriginalArticleCode and OriginalArticleName.
                    result.ArticleCode = ui.ArticleCode;
                }

                if (ui.ArticleName != null) {
                    result.ArticleName = ui.ArticleName;
                }

                result.MarketingCampaignId = ui.MarketingCampaignId;
            }
            else {
                // With no discount the after-discount price starts as a new Price built from the
                // before-discount price.
                result.PriceAfterDiscountInternal = new Price(result.PriceBeforeDiscountInternal);

                if (Parameters.IsClientDiscountUsed) {
                    // With no client the default discount is 0, so the price only gets
                    // SetDiscount(0).
                    decimal discount = Parameters.Client?.DefaultDiscount ?? 0;
                    result.PriceAfterDiscountInternal.SetDiscount(discount);
                    result.DiscountPercent = discount;
                }
            }

            // When a result currency is set, the KGO price is converted from the default currency
            // into the after-discount price's currency. It is then scaled by the quantity
            // multiplier, with the result's price accuracy passed to MulDiv.
            if (result.KgoNetPrice != null) {
                if (Parameters.ResultCurrencyId != null) {
                    result.KgoNetPrice = PricesDataCache.ConvertValueBetweenCurrencies(
                        result.KgoNetPrice.Value, 
                        Extensions.Extensions.WL_DEFAULT, 
                        result.PriceAfterDiscountInternal.CurrencyId
                    );
                }

                result.KgoNetPrice = result.KgoNetPrice.Value.MulDiv(result.QuantityMultiplier, result.PriceAccuracy);
            }

            return result;
        }

        /// <summary>
        /// Wypełnia ceny na podstawie kalkulacji artykułu.
        /// </summary>
        private void FillPricesFromCalculation(FinalPriceData result, int towarId, decimal forAmountF) {
            // Both prices are cleared first. If CalculatePrice returns null they stay null, and
            // GetFinalPrice then returns null.
            result.PriceBeforeDiscountInternal = null;
            result.PriceAfterDiscountInternal = null;

            // .Value requires a calculation id. Every shown caller checks HasCalculation first.
            var calculationId = PricesDataCache.GetCalculationId(towarId).Value;
            var calculatedPrice = PricesDataCache.CalculationsProvider.CalculatePrice(towarId, calculationId, forAmountF, out var calculatedPriceCurrencyId);

            if (calculatedPrice != null) {
                var article = PricesDataCache.GetArticle(towarId, true);
                // The calculated value is scaled by the result's quantity multiplier, so it
                // matches the unit already set on the result.
                calculatedPrice = calculatedPrice.Value.MulDiv(result.QuantityMultiplier, 1);
                // VAT falls back to 0 when the article is unknown, which happens on the
                // calculation-only path in GetFinalPriceInternal.
                result.PriceBeforeDiscountInternal = new Price(article?.VatRate.VatPercentForVatRegistry ?? 0) { NetValue = calculatedPrice.Value, CurrencyId = calculatedPriceCurrencyId };
                // Marked with the MrpCalculation group and no discount. The after-discount price
                // is the same object as the before-discount price.
                result.PricesGroupId = (int)SpecialPriceGroup.MrpCalculation;
                result.DiscountPercent = 0;
                result.DiscountType = DiscountType.Percent;
                result.PriceAfterDiscountInternal = result.PriceBeforeDiscountInternal;
            }
        }

        /// <summary>
        /// Copies the unit and package fields into locals, applies the discount through the ref
        /// overload with currency change allowed, then writes every field back to the result.
        /// </summary>
        private void CalcCenaPoUpuscie(DiscountContainer upust, FinalPriceData result, int towarId) {
            int jednostkaId = result.UnitId;
            Fraction przelicznikIlosci = result.QuantityMultiplier;
            int? jednostkaAlternatywnaId = result.AlternativeUnitId;
            int? jednostkaOpakowaniaId = result.PackageUnitId;
            Fraction przelicznikIlosciOpakowania = result.PackageUnitMultiplier;
            int? jednostkaAlternatywnaOpakowaniaId = result.PackageAlternativeUnitId;

            var cena = new PriceWithPriceGroup(result.PriceAfterDiscountInternal, result.PricesGroupId);

            CalcCenaPoUpuscie(upust, 
                towarId, 
                ref cena,
                ref jednostkaId,
                ref przelicznikIlosci,
                ref jednostkaAlternatywnaId,
                ref jednostkaOpakowaniaId,
                ref przelicznikIlosciOpakowania,
                ref jednostkaAlternatywnaOpakowaniaId,
                true
            );

            result.PriceAfterDiscountInternal = cena;
            result.UnitId = jednostkaId;
            result.QuantityMultiplier = przelicznikIlosci;
            result.AlternativeUnitId = jednostkaAlternatywnaId;
            result.PackageUnitId = jednostkaOpakowaniaId;
            result.PackageUnitMultiplier = przelicznikIlosciOpakowania;
            result.PackageAlternativeUnitId = jednostkaAlternatywnaOpakowaniaId;
        }

        /// <summary>
        /// Applies a discount to cena in place. Percent and Reduction types may first switch to the
        /// discount's own price group, then cut that price. Any other type replaces the net value
        /// with the discount value. A macro multiplier overwrites all six unit and package values.
        /// When mayChangeWaluta is false the price is converted back to the currency it came in
        /// with.
        /// </summary>
        private void CalcCenaPoUpuscie(IDiscount discount, int towarId, 
            ref PriceWithPriceGroup cena, 
            ref int jednostkaId, 
            ref Fraction przelicznikIlosci, 
            ref int? jednostkaAlternatywnaId, 
            ref int? jednostkaOpakowaniaId,
            ref Fraction przelicznikIlosciOpakowania, 
            ref int? jednostkaAlternatywnaOpakowaniaId,
            bool mayChangeWaluta
        ) {
            if (discount.IsDiscountType(DiscountType.Percent) || discount.IsDiscountType(DiscountType.Reduction)) {
                var przelicznikIlosciCenyZUpustem = przelicznikIlosci;
                 
                 // A discount tied to a real price group (not Previous) takes its base from that
                 // group's price, scaled by the current multiplier, instead of the incoming price.
                 if (discount.PricesGroupId != null && discount.PricesGroupId.Value != (int)SpecialPriceGroup.Previous) {
                     var cena2 = PricesDataCache.GetPrice(towarId, discount.PricesGroupId.Value, true);
                     cena2 = cena2.MulDiv(przelicznikIlosci);

                     if (Parameters.ResultCurrencyId != null) {
                         cena = cena.CloneWithNewCurrency(Parameters.ResultCurrencyId.Value, PricesDataCache);
                         cena2 = cena2.CloneWithNewCurrency(Parameters.ResultCurrencyId.Value, PricesDataCache);
                     }

                     if (!mayChangeWaluta) {
                        // When the currency may not change, the group price is converted to the
                        // incoming price's currency.
                        cena2 = cena2.CloneWithNewCurrency(cena.CurrencyId, PricesDataCache);
                     }

                    cena = cena2;
                }

                // The macro unit replaces all unit data. The price is rescaled from the old
                // multiplier to the macro one, and the reduction multiplier becomes 1/1 because
                // the price is already in the macro unit.
                if (discount.HasMacroMultiplier()) {
                    var cena1MultiplierBeforeUsingMacro = przelicznikIlosci;

                    // Te ustawienia nadpisują poprzednie ustawienia.
                    jednostkaId = discount.MacroUnitId.Value;
                    przelicznikIlosci = discount.MacroUnitMultiplier;
                    jednostkaAlternatywnaId = discount.AlternativeMacroUnitId.Value;
                    jednostkaOpakowaniaId = discount.PackageMacroUnitId.Value;
                    przelicznikIlosciOpakowania = discount.PackageMacroUnitMultiplier;
                    jednostkaAlternatywnaOpakowaniaId = discount.AlternativePackageMacroUnitId.Value;

                    przelicznikIlosciCenyZUpustem = new Fraction(1, 1);
                    cena = cena.MulDiv(przelicznikIlosci, cena1MultiplierBeforeUsingMacro);
                }

                if (discount.IsDiscountType(DiscountType.Percent)) {
                    cena = cena.CloneWithDiscount(discount.DiscountValue);
                }
                else {
                    // reduction
                    decimal delta = discount.DiscountValue;

                    // A reduction value is per base unit. It is scaled by the quantity multiplier,
                    // or 1/1 after a macro, at the price's accuracy, then converted from the
                    // discount currency. Reductions therefore need a non-null CurrencyId.
                    delta = delta.MulDiv(przelicznikIlosciCenyZUpustem, cena.PriceAccuracy);

                    delta = PricesDataCache.ConvertValueBetweenCurrencies(delta, discount.CurrencyId.Value, cena.CurrencyId);
                    // The delta is subtracted from the net value and rounded to the price's
                    // accuracy. The currency is kept.
                    cena = cena.CloneWithNewPrice(x => Math.Round(x.NetValue - delta, x.PriceAccuracy), null, newCurrencyId: x => x.CurrencyId);
                }

                return;
            }

            var cenaPrzed = cena;
            // Any other discount type uses its value as the new net price, taken per base unit
            // unless a macro unit is set.
            cena = new PriceWithPriceGroup(cena) { NetValue = discount.DiscountValue };

            if (discount.HasMacroMultiplier()) {
                jednostkaId = discount.MacroUnitId.Value;
                przelicznikIlosci = discount.MacroUnitMultiplier;
                jednostkaAlternatywnaId = discount.AlternativeMacroUnitId.Value;
                jednostkaOpakowaniaId = discount.PackageMacroUnitId.Value;
                przelicznikIlosciOpakowania = discount.PackageMacroUnitMultiplier;
                jednostkaAlternatywnaOpakowaniaId = discount.AlternativePackageMacroUnitId.Value;
            }
            else {
                // Without a macro unit the fixed value is scaled to the current quantity
                // multiplier. With a macro unit it is taken as the price of the macro unit.
                cena = cena.MulDiv(przelicznikIlosci);
            }

            if (discount.CurrencyId != null && discount.CurrencyId.Value != cena.CurrencyId) {
                // The currency is relabeled, not converted: the fixed value is taken to be in the
                // discount's currency.
                cena.CurrencyId = discount.CurrencyId.Value;

                if (!mayChangeWaluta) {
                    // When the currency may not change, the relabeled value is converted into the
                    // original price's currency.
                    cena = cena.CloneWithNewCurrency(cenaPrzed.CurrencyId, PricesDataCache);
                }
            }
        }

        /// <summary>
        /// Copies the result's unit fields into locals, runs the ref overload, and writes back the
        /// price, group, units and the macro flag. PricesGroupId.Value relies on the price carrying
        /// a group, which UtworzCeneWynikowa sets before this call.
        /// </summary>
        private void CalcCenaPrzedUpustem(IDiscount discount, FinalPriceData ci, int towarId) {
            var cena = new PriceWithPriceGroup(ci.PriceBeforeDiscountInternal, ci.PricesGroupId);

            int jednostkaId = ci.UnitId;
            Fraction przelicznikIlosci = ci.QuantityMultiplier;
            int? jednostkaAlternatywnaId = ci.AlternativeUnitId;
            int? jednostkaOpakowaniaId = ci.PackageUnitId;
            Fraction przelicznikIlosciOpakowania = ci.PackageUnitMultiplier;
            int? jednostkaAlternatywnaOpakowaniaId = ci.PackageAlternativeUnitId;
            bool hasMacroMultiplier = false;

            CalcCenaPrzedUpustem(discount,
                towarId,
                ref cena,
                ref jednostkaId,
                ref przelicznikIlosci,
                ref jednostkaAlternatywnaId,
                ref jednostkaOpakowaniaId,
                ref przelicznikIlosciOpakowania,
                ref jednostkaAlternatywnaOpakowaniaId,
                ref hasMacroMultiplier
            );

            ci.PriceBeforeDiscountInternal = cena;
            ci.PricesGroupId = cena.PricesGroupId.Value;
            ci.UnitId = jednostkaId;
            ci.QuantityMultiplier = przelicznikIlosci;
            ci.AlternativeUnitId = jednostkaAlternatywnaId;
            ci.PackageUnitId = jednostkaOpakowaniaId;
            ci.PackageUnitMultiplier = przelicznikIlosciOpakowania;
            ci.PackageAlternativeUnitId = jednostkaAlternatywnaOpakowaniaId;
            ci.HasMacroMultiplier = hasMacroMultiplier;
        }

        /// <summary>
        /// Decides the before-discount price for a discount. Non-fixed types, or any type when
        /// ShouldReturnNonZeroDiscountForNonPercentDiscountType is set, keep the incoming price or
        /// take the discount's price group price, with an optional macro rescale. A fixed price
        /// with that flag off turns the fixed value itself into the before-discount price, in the
        /// Individual group.
        /// </summary>
        private void CalcCenaPrzedUpustem(IDiscount discount,
            int towarId, 
            ref PriceWithPriceGroup cena, 
            ref int jednostkaId, 
            ref Fraction przelicznikIlosci, 
            ref int? jednostkaAlternatywnaId, 
            ref int? jednostkaOpakowaniaId,
            ref Fraction przelicznikIlosciOpakowania, 
            ref int? jednostkaAlternatywnaOpakowaniaId,
            ref bool hasMacroMultiplier
        ) {
            PriceWithPriceGroup cena2;
            if (!discount.IsDiscountType(DiscountType.FixedPrice) || Parameters.ShouldReturnNonZeroDiscountForNonPercentDiscountType) {
                if (discount.PricesGroupId != null && discount.PricesGroupId.Value != (int)SpecialPriceGroup.Previous) {
                    // Here the conversion to the result currency happens before scaling by the
                    // multiplier. The after-discount overload scales first.
                    cena2 = PricesDataCache.GetPrice(towarId, discount.PricesGroupId.Value, true);

                    if (Parameters.ResultCurrencyId != null) {
                        cena2 = cena2.CloneWithNewCurrency(Parameters.ResultCurrencyId.Value, PricesDataCache);
                    }

                    cena2 = cena2.MulDiv(przelicznikIlosci);
                    cena = cena2;
                }

                // hasMacroMultiplier is set only on the macro paths, so it stays false otherwise.
                if (!discount.HasMacroMultiplier()) {
                    return;
                }

                hasMacroMultiplier = true;

                var przelicznikIlosciCeny1PrzedMacro = przelicznikIlosci;
                jednostkaId = discount.MacroUnitId.Value;
                przelicznikIlosci = discount.MacroUnitMultiplier;
                jednostkaAlternatywnaId = discount.AlternativeMacroUnitId.Value;

                // The price is rescaled from the previous multiplier to the macro multiplier, so
                // it refers to the macro unit.
                cena = cena.MulDiv(przelicznikIlosci, przelicznikIlosciCeny1PrzedMacro);
                jednostkaOpakowaniaId = discount.PackageMacroUnitId.Value;
                przelicznikIlosciOpakowania = discount.PackageMacroUnitMultiplier;
                jednostkaAlternatywnaOpakowaniaId = discount.AlternativePackageMacroUnitId.Value;

                return;
            }

            // The fixed value becomes the before-discount price in the discount's currency, or the
            // default currency when it has none. CalcCenaPoUpuscie then sets the after-discount
            // price from the same value.
            cena2 = new PriceWithPriceGroup(cena) { NetValue = discount.DiscountValue, PricesGroupId = (int)SpecialPriceGroup.Individual, CurrencyId = discount.CurrencyId ?? Extensions.Extensions.WL_DEFAULT };

            if (Parameters.ResultCurrencyId != null) {
                cena2 = cena2.CloneWithNewCurrency(Parameters.ResultCurrencyId.Value, PricesDataCache);
            }

            if (discount.HasMacroMultiplier()) {
                jednostkaId = discount.MacroUnitId.Value;
                przelicznikIlosci = discount.MacroUnitMultiplier;
                jednostkaAlternatywnaId = discount.AlternativeMacroUnitId.Value;
                jednostkaOpakowaniaId = discount.PackageMacroUnitId.Value;
                przelicznikIlosciOpakowania = discount.PackageMacroUnitMultiplier;
                jednostkaAlternatywnaOpakowaniaId = discount.AlternativePackageMacroUnitId.Value;

                hasMacroMultiplier = true;
            }
            else {
                // As in the after-discount overload, a fixed value is per base unit unless a macro
                // unit is set.
                cena2 = cena2.MulDiv(przelicznikIlosci);
            }

            cena = cena2;
        }

        private PriceWithPriceGroup Cena2CenaPoUpuscie(FinalPriceData cena) {
            // Used for Previous-group chaining: the earlier result's after-discount price becomes
            // the next discount's starting price, keeping that result's group.
            return new PriceWithPriceGroup(cena.PriceAfterDiscountInternal, cena.PricesGroupId);
        }

        /// <summary>
        /// Selects discounts level by level, in the order Discounts yields them. A discount counts
        /// only when its level is at least currentDiscountLevel. Once one applies, the threshold
        /// moves to its level + 1, so later discounts of the same level are skipped unless
        /// IsSimilarButBetterForArticle says one beats the last pick. That one then replaces the
        /// last entry. For example, after a Basic discount is taken, the threshold is Basic + 1,
        /// and a second Basic discount replaces the first only if it is similar but better.
        /// </summary>
        private IEnumerable<DiscountContainer> ZnajdzPasujaceUpusty(int articleId, decimal forAmountF) {
            if (!Parameters.AreIndividualPricesUsed) {
                return Enumerable.Empty<DiscountContainer>();
            }

            // Articles with a calculation are priced only from it, so no discounts are selected.
            if (PricesDataCache.HasCalculation(articleId)) {
                return Enumerable.Empty<DiscountContainer>();
            }

            var currentDiscountLevel = DiscountLevel.Basic;
            DiscountContainer previousDiscount = null;
            var result = new List<DiscountContainer>();

            foreach (var discount in Discounts) {
                var isSimilarButBetter = discount.IsSimilarButBetterForArticle(articleId, forAmountF, previousDiscount);
                if (isSimilarButBetter || discount.Level >= currentDiscountLevel) {
                    if (isSimilarButBetter) {
                        // The better discount replaces the last one added, which is
                        // previousDiscount. It is then added below without a new
                        // CanApplyForArticle check.
                        result.RemoveAt(result.Count - 1);
                    }

                    if (isSimilarButBetter || discount.CanApplyForArticle(articleId, forAmountF)) {
                        result.Add(discount);
                        previousDiscount = discount;
                        currentDiscountLevel = discount.Level + 1;
                    }
                }
            }

            return result;
        }
    }
}
