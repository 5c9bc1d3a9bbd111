/*
 * Extends Price with a nullable PricesGroupId recording which price group a price belongs to; each
 * constructor builds the base Price and then sets or copies that id.
 */
using Zalledor.Algorithms.Prices.Models;
using System.Diagnostics;

namespace Zalledor.Algorithms.Prices.Helpers
{
    [DebuggerDisplay("{NetValue}/{GrossValue} (Currency: {CurrencyId},PricesGrup: {PricesGroupId})")]
    internal class PriceWithPriceGroup : Price
    {
        internal PriceWithPriceGroup(IPrice price, decimal vatPercent)
           : base(price, vatPercent)
        {
            // A null price leaves PricesGroupId null.
            PricesGroupId = price?.PricesGroupId;
        }

        internal PriceWithPriceGroup(decimal vatPercent)
            : base(vatPercent)
        {
        }

        internal PriceWithPriceGroup(Price other, int? pricesGroupId)
            : base(other)
        {
            this.PricesGroupId = pricesGroupId;
        }

        internal PriceWithPriceGroup(PriceWithPriceGroup other)
            : base(other)
        {
            this.PricesGroupId = other.PricesGroupId;
        }

        public int? PricesGroupId { get; set; }
    }
}
