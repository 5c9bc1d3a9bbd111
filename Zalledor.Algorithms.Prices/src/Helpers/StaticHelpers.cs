/*
 * Converts between net and gross with a VAT percentage, rounded to two places unless
 * resultAccuracy says otherwise: net 100 at 23 gives 123.00, and gross 123 gives back 100.00.
 */
using System;

namespace Zalledor.Algorithms.Prices.Helpers
{
    internal class StaticHelpers
    {
        public static decimal NetToGross(decimal netValue, decimal vatPercent, int resultAccuracy = 2)
        {
            return Math.Round(netValue + netValue * vatPercent / 100m, resultAccuracy);
        }

        public static decimal GrossToNet(decimal grossValue, decimal vatPercent, int resultAccuracy = 2)
        {
            return Math.Round(100 * grossValue / (100m + vatPercent), resultAccuracy);
        }
    }
}
