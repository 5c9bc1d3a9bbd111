/*
 * Transforms Price and PriceWithPriceGroup objects: currency conversion, unit swaps, scaling by
 * fractions, applying or removing a percentage discount, and measuring the discount between two
 * prices. Every price-value change here goes through SetNewPrices, which writes net, gross or both
 * according to the price's WhichPriceIsExact. The Clone methods change a copy, while SetDiscount,
 * SetUndiscounted and SetNewPrices mutate the object given. New values are rounded to the price's
 * own PriceAccuracy.
 */
using Zalledor.Algorithms.Prices.Helpers;
using Zalledor.Algorithms.Prices.Models;
using System;

namespace Zalledor.Algorithms.Prices.Extensions
{
    internal static class PricesExtensions
    {
        internal static PriceWithPriceGroup CloneWithNewCurrency(
            this PriceWithPriceGroup priceObject,
            int newCurrencyId,
            IPriceListGeneratorHelper priceListGeneratorHelper
        )
        {
            // When the currency already matches, the same instance is returned rather than a copy,
            // so a caller that mutates the result also changes the input.
            if (priceObject.CurrencyId == newCurrencyId)
            {
                return priceObject;
            }

            var result = new PriceWithPriceGroup(priceObject);
            // Both conversions read x.CurrencyId as the source currency. SetNewPrices evaluates
            // these lambdas before it overwrites CurrencyId, which keeps that source currency
            // correct.
            result.SetNewPrices(newNetValue: x =>
                {
                    return decimal.Round(priceListGeneratorHelper.ConvertValueBetweenCurrencies(x.NetValue, x.CurrencyId, newCurrencyId), x.PriceAccuracy);
                },
                newGrossValue: x =>
                {
                    return decimal.Round(priceListGeneratorHelper.ConvertValueBetweenCurrencies(x.GrossValue, x.CurrencyId, newCurrencyId), x.PriceAccuracy);
                },
                newCurrencyId: x => { return newCurrencyId; });
            return result;
        }

        /// <summary>
        /// Copies the final price and rebinds it to the alternative unit, using its
        /// numerator/denominator as the quantity multiplier and marking it as macro-multiplied; the
        /// price values themselves are not touched.
        /// </summary>
        internal static FinalPriceData CloneWithNewAlternativeUnit(
            this FinalPriceData priceObject,
            IAlternativeUnit alternativeUnit)
        {
            return new FinalPriceData(priceObject)
            {
                QuantityMultiplier = new Fraction(
                    alternativeUnit.Numerator,
                    alternativeUnit.Denominator),
                UnitId = alternativeUnit.UnitId,
                AlternativeUnitId = alternativeUnit.AlternativeUnitId,
                HasMacroMultiplier = true,
            };
        }

        public static PriceWithPriceGroup MulDiv(
            this PriceWithPriceGroup priceObject,
            Fraction multiplier)
        {
            return priceObject.MulDiv(multiplier.Numerator, multiplier.Denominator);
        }

        /// <summary>
        /// Multiplies by the first fraction and divides by the second in one step: a/b ÷ c/d
        /// becomes (a·d)/(b·c), so multiplying by 3/2 and dividing by 5/4 scales by 12/10.
        /// </summary>
        public static PriceWithPriceGroup MulDiv(
            this PriceWithPriceGroup priceObject,
            Fraction multiplierForMul,
            Fraction multiplierForDiv)
        {
            return priceObject.MulDiv(
                multiplierForMul.Numerator * multiplierForDiv.Denominator,
                multiplierForMul.Denominator * multiplierForDiv.Numerator);
        }

        /// <summary>
        /// Writes new values into value in place. With only one function given, only that side is
        /// set. With both, WhichPriceIsExact decides: Net or Gross writes that side, NetAndGross
        /// writes both, and None writes both unless both come out zero. A null newCurrencyId keeps
        /// the current currency.
        /// </summary>
        public static void SetNewPrices<T>(
            this T value,
            Func<T, decimal> newNetValue,
            Func<T, decimal> newGrossValue,
            Func<T, int> newCurrencyId)
            where T : Price
        {
            if ((newNetValue == null) && (newGrossValue == null))
            {
                throw new ArgumentException("newNetValue or newGrossValue should be set!");
            }

            if (newGrossValue == null)
            {
                // The new currency and new value are computed before CurrencyId is assigned, so
                // every function still sees the price's original currency.
                int currencyNetValue = (newCurrencyId != null) ? newCurrencyId(value) : value.CurrencyId;
                value.NetValue = newNetValue(value);
                value.CurrencyId = currencyNetValue;
                return;
            }

            if (newNetValue == null)
            {
                int currencyGrossValue = (newCurrencyId != null) ? newCurrencyId(value) : value.CurrencyId;
                value.GrossValue = newGrossValue(value);
                value.CurrencyId = currencyGrossValue;
                return;
            }

            switch (value.WhichPriceIsExact)
            {
                case Price.WhichExactPrice.Net:
                    {
                        int currencyNetValue = (newCurrencyId != null) ? newCurrencyId(value) : value.CurrencyId;
                        value.NetValue = newNetValue(value);
                        value.CurrencyId = currencyNetValue;
                        return;
                    }
                case Price.WhichExactPrice.Gross:
                    {
                        int currencyGrossValue = (newCurrencyId != null) ? newCurrencyId(value) : value.CurrencyId;
                        value.GrossValue = newGrossValue(value);
                        value.CurrencyId = currencyGrossValue;
                        return;
                    }
                case Price.WhichExactPrice.NetAndGross:
                    // Arguments are evaluated left to right, so net, gross and currency are all
                    // computed from the unchanged price before anything is written.
                    value.SetNetAndGross(
                        newNetValue(value),
                        newGrossValue(value),
                        (newCurrencyId != null) ? newCurrencyId(value) : value.CurrencyId);
                    return;
                case Price.WhichExactPrice.None:
                    decimal netValue = newNetValue(value);
                    decimal grossValue = newGrossValue(value);
                    int currency = (newCurrencyId != null) ? newCurrencyId(value) : value.CurrencyId;

                    // When both computed values are zero, only NetValue is written instead of
                    // going through SetNetAndGross.
                    if ((netValue == decimal.Zero) && (grossValue == decimal.Zero))
                    {
                        value.NetValue = netValue;
                        value.CurrencyId = currency;
                        return;
                    }

                    value.SetNetAndGross(netValue, grossValue, currency);
                    return;
                default:
                    throw new ArgumentOutOfRangeException("WhichPriceIsExact", value.WhichPriceIsExact, null);
            }
        }

        /// <summary>
        /// Same as SetNewPrices but on a copy, leaving the input unchanged.
        /// </summary>
        public static PriceWithPriceGroup CloneWithNewPrice(
            this PriceWithPriceGroup value,
            Func<PriceWithPriceGroup, decimal> newNetValue,
            Func<PriceWithPriceGroup, decimal> newGrossValue,
            Func<PriceWithPriceGroup, int> newCurrencyId)
        {
            var result = new PriceWithPriceGroup(value);
            result.SetNewPrices(
                newNetValue,
                newGrossValue,
                newCurrencyId);
            return result;
        }

        /// <summary>
        /// Scales net and gross by numerator/denominator, each rounded at the price's
        /// PriceAccuracy, and keeps the currency. Example: 19.99 × 1/2 at accuracy 2 is 9.995,
        /// which rounds to even as 10.00.
        /// </summary>
        public static PriceWithPriceGroup MulDiv(
            this PriceWithPriceGroup value,
            long numerator,
            long denominator)
        {
            return value.CloneWithNewPrice(
                newNetValue: x =>
                {
                    return x.NetValue.MulDiv(numerator, denominator, x.PriceAccuracy);
                },
                newGrossValue: x =>
                {
                    return x.GrossValue.MulDiv(numerator, denominator, x.PriceAccuracy);
                },
                newCurrencyId: x => { return x.CurrencyId; });
        }

        public static PriceWithPriceGroup CloneWithDiscount(
            this PriceWithPriceGroup value,
            decimal percentageDiscount)
        {
            PriceWithPriceGroup result = new PriceWithPriceGroup(value);
            result.SetDiscount(percentageDiscount);
            return result;
        }

        /// <summary>
        /// Takes percentageDiscount percent off each side and rounds: 100.00 with 15 becomes 85.00.
        /// A price whose WhichPriceIsExact is None is left unchanged.
        /// </summary>
        public static void SetDiscount<T>(
            this T value,
            decimal percentageDiscount)
            where T : Price
        {
            if (value.WhichPriceIsExact == Price.WhichExactPrice.None)
            {
                return;
            }

            value.SetNewPrices(
                newNetValue: x =>
                {
                    return decimal.Round(x.NetValue - (x.NetValue * percentageDiscount / 100m), x.PriceAccuracy);
                },
                newGrossValue: x =>
                {
                    return decimal.Round(x.GrossValue - (x.GrossValue * percentageDiscount / 100m), x.PriceAccuracy);
                },
                newCurrencyId: x => { return x.CurrencyId; });
        }

        public static void SetUndiscounted<T>(
            this T value,
            decimal percentageDiscount)
            where T : Price
        {
            // Reverses SetDiscount by dividing by the remaining share: 85.00 at 15 gives 100 × 85
            // / 85 = 100.00. A 100 percent discount would divide by zero, so the price is then
            // left as it is.
            if (percentageDiscount == 100m)
            {
                return;
            }

            value.SetNewPrices(
                newNetValue: x =>
                {
                    return decimal.Round((100 * x.NetValue) / (100m - percentageDiscount), x.PriceAccuracy);
                },
                newGrossValue: x =>
                {
                    return decimal.Round((100 * x.GrossValue) / (100m - percentageDiscount), x.PriceAccuracy);
                },
                newCurrencyId: x => { return x.CurrencyId; });
        }

        /// <summary>
        /// Returns the percent by which the net value fell, rounded to four places: before 200 and
        /// after 150 gives −(150 − 200) / 200 × 100 = 25. A rise gives a negative result, and a
        /// zero net before returns zero instead of dividing by zero.
        /// </summary>
        public static decimal CalculatePercentageDiscout(
            this Price priceBeforeDiscount,
            Price priceAfterDiscount,
            IPriceListGeneratorHelper priceListGeneratorHelper)
        {
            if (priceBeforeDiscount.NetValue == decimal.Zero)
            {
                return decimal.Zero;
            }

            var aft = priceAfterDiscount.NetValue;
            var bef = priceBeforeDiscount.NetValue;
            // Prices in different currencies are both converted to currency WL_DEFAULT before
            // comparing; same-currency pairs are compared as stored.
            if (priceBeforeDiscount.CurrencyId != priceAfterDiscount.CurrencyId)
            {
                aft = priceListGeneratorHelper.ConvertValueBetweenCurrencies(aft, priceAfterDiscount.CurrencyId, Extensions.WL_DEFAULT);
                bef = priceListGeneratorHelper.ConvertValueBetweenCurrencies(bef, priceBeforeDiscount.CurrencyId, Extensions.WL_DEFAULT);
            }

            return Math.Round(-(aft - bef) / bef * 100m, 4);
        }

        /// <summary>
        /// Accepts the discount if applying it to the before price reproduces the after price, or
        /// if removing it from the after price reproduces the before price. Because each direction
        /// rounds at PriceAccuracy, a pair can match one way and miss the other.
        /// </summary>
        public static bool IsPercentageDiscountValid(
            this Price priceBeforeDiscount,
            Price priceAfterDiscount,
            decimal discount)
        {
            var expected1 = new Price(priceBeforeDiscount);
            expected1.SetDiscount(discount);
            if (AreEqual(expected1, priceAfterDiscount))
            {
                return true;
            }

            var expected2 = new Price(priceAfterDiscount);
            expected2.SetUndiscounted(discount);
            if (AreEqual(expected2, priceBeforeDiscount))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gross values are ignored: two prices count as equal when their net value and currency id
        /// match.
        /// </summary>
        private static bool AreEqual(Price xPrice, Price yPrice)
        {
            return (xPrice.NetValue == yPrice.NetValue)
                && (xPrice.CurrencyId == yPrice.CurrencyId);
        }

        /// <summary>
        /// Resolves a price group id to the article's price. ClientDefault is replaced by the
        /// helper's client default group and resolved again, returning null when that group is -5.
        /// DepartmentDefault throws, and every other id, ArticleDefault included, goes straight to
        /// GetPrice with false.
        /// </summary>
        internal static PriceWithPriceGroup GetArticlePrice(this IArticle articleObject, int priceGroupId, IPriceListGeneratorHelper priceListGeneratorHelper)
        {
            switch ((SpecialPriceGroup)priceGroupId)
            {
                case SpecialPriceGroup.ClientDefault:
                    var clientDefaultPriceGrpupId = priceListGeneratorHelper.ClientDefaultPriceGroup;

                    if (clientDefaultPriceGrpupId == -5)
                    {
                        return null;
                    }

                    return GetArticlePrice(articleObject, clientDefaultPriceGrpupId, priceListGeneratorHelper);
                case SpecialPriceGroup.DepartmentDefault:
                    throw new Exception("Zapytanie o cene domyslna oddzialu nie powinno sie tu nigdy pojawic!");
                case SpecialPriceGroup.ArticleDefault:
                    return priceListGeneratorHelper.GetPrice(articleObject.ArticleId, priceGroupId, false);
                case SpecialPriceGroup.AcquireLast:
                case SpecialPriceGroup.Previous:
                case SpecialPriceGroup.Average:
                case SpecialPriceGroup.PurchaseLast:
                default:
                    return priceListGeneratorHelper.GetPrice(articleObject.ArticleId, priceGroupId, false);
            }
        }
    }
}
