/*
 * Holds shared arithmetic and mode helpers: fraction-based multiply-then-divide with rounding, a
 * default currency id, and the mapping of discount usage types to selling or buying.
 */
using System;

namespace Zalledor.Algorithms.Prices.Extensions
{
    static class Extensions
    {
        public static int WL_DEFAULT => 1;

        /// <summary>
        /// Mnożenie value przez multipler i następnie wynik jest dzielony przez dzielnik zaokrąglając wynik do resultAccuracy miejsc po przecinku.
        /// </summary>
        public static decimal MulDiv(this Fraction fractionValue, decimal value, int resultAccuracy)
        {
            // Multiplying before dividing keeps precision: 10 × 1/3 at accuracy 2 gives 3.33.
            // decimal.Round rounds midpoints to even, so a result of 0.125 at accuracy 2 becomes
            // 0.12.
            return decimal.Round((value * fractionValue.Numerator) / fractionValue.Denominator, resultAccuracy); ;
        }

        public static decimal MulDiv(this decimal value, long numerator, long denominator, int resultAccuracy)
        {
            return decimal.Round((value * numerator) / denominator, resultAccuracy); ;
        }

        public static decimal MulDiv(this decimal value, Fraction multiplier, int resultAccuracy)
        {
            return MulDiv(value, multiplier.Numerator, multiplier.Denominator, resultAccuracy);
        }

        /// <summary>
        /// Selling, Reference and ReversedTransactions count as selling, and so does Sale, which
        /// equals Selling; Buying does not; any other value throws.
        /// </summary>
        public static bool IsSellingMode(this Providers.IParamsProvider parameters)
        {
            switch (parameters.DiscountUsageType)
            {
                case DiscountUsageType.Selling:
                case DiscountUsageType.ReversedTransactions:
                case DiscountUsageType.Reference:
                    return true;

                case DiscountUsageType.Buying:
                    return false;

                default:
                    throw new ArgumentOutOfRangeException("DiscountUsageType", parameters.DiscountUsageType, null);
            }
        }
    }
}
