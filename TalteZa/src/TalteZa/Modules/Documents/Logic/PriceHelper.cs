/*
 * Decimal helpers for currency, VAT and discount maths; currency and VAT results round to two
 * places, with midpoints rounded away from zero.
 */
using System;
using TalteZa.Entities;

namespace TalteZa.Modules.Documents.Logic
{
    public static class PriceHelper
    {
        /// <summary>
        /// Multiplies by the base rate, then divides by the quoted rate, e.g. 10 × 4.50 / 1 =
        /// 45.00; a quoted rate of 0 throws DivideByZeroException.
        /// </summary>
        public static decimal GetValueInCurrency(decimal value, decimal baseCurrency, decimal quotedCurrency)
        {
            return Math.Round(value * baseCurrency / quotedCurrency, 2, MidpointRounding.AwayFromZero);
        }

        public static decimal GetGrossPrice(decimal net, decimal vatRatePercent)
        {
            return Math.Round((1.0m + vatRatePercent / 100) * net, 2, MidpointRounding.AwayFromZero);
        }

        public static decimal GetNetPrice(decimal gross, decimal vatRatePercent)
        {
            return Math.Round(gross / (1.0m + vatRatePercent / 100), 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Rounds to a whole percent: 80.5 against 100 gives 19.5, which rounds to 20. A zero base
        /// returns 0 instead of dividing.
        /// </summary>
        public static decimal GetDiscountPercent(decimal value, decimal baseValue)
        {
            if (baseValue != 0.0m)
            {
                return Math.Round((1.0m - value / baseValue) * 100, MidpointRounding.AwayFromZero);
            }
            else
            {
                return 0.0m;
            }

        }

        public static decimal GetValyeByDiscount(decimal discount, decimal baseValue)
        {
            if (discount != 0.0m)
            {
                return (1.0m - discount / 100) * baseValue;
            }
            else
            {
                return baseValue;
            }
        }
    }
}
