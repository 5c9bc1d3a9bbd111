using Zalledor.Algorithms.Prices.Helpers;
using Zalledor.Algorithms.Prices.Models;

namespace Zalledor.Algorithms.Prices
{
    /// <summary>
    /// Cena netto i brutto w walucie. Zapamiętuje, która wartość jest dokładna - druga jest z niej wyliczana wg stawki VAT.
    /// </summary>
    public class Price
    {
        /// <summary>
        /// Która z wartości ceny jest dokładna.
        /// </summary>
        public enum WhichExactPrice
        {
            /// <summary>
            /// Żadna - cena nie została ustawiona.
            /// </summary>
            None = 0,

            /// <summary>
            /// Netto (brutto wyliczane).
            /// </summary>
            Net = 1,

            /// <summary>
            /// Brutto (netto wyliczane).
            /// </summary>
            Gross = 2,

            /// <summary>
            /// Obie wartości podane.
            /// </summary>
            NetAndGross = 3,
        }

        private decimal _netValue;
        private decimal _grossValue;

        /// <summary>
        /// Pusta cena (0) w walucie domyślnej.
        /// </summary>
        public Price(decimal vatPercent)
        {
            VatPercent = vatPercent;
            PriceAccuracy = 2;
            CurrencyId = Extensions.Extensions.WL_DEFAULT;
        }

        /// <summary>
        /// Cena z danych cenowych artykułu (netto i brutto).
        /// </summary>
        public Price(IPrice price, decimal vatPercent)
            : this(vatPercent)
        {
            if (price == null)
            {
                return;
            }

            PriceAccuracy = price.PriceAccuracy;
            SetNetAndGross(price.NetPrice, price.GrossPrice, price.CurrencyId);
        }

        /// <summary>
        /// Kopia ceny.
        /// </summary>
        public Price(Price other)
        {
            VatPercent = other.VatPercent;
            PriceAccuracy = other.PriceAccuracy;
            CurrencyId = other.CurrencyId;
            WhichPriceIsExact = other.WhichPriceIsExact;
            _netValue = other._netValue;
            _grossValue = other._grossValue;
        }

        /// <summary>
        /// Stawka VAT w procentach
        /// </summary>
        public decimal VatPercent { get; }

        /// <summary>
        /// Dokładność ceny (miejsca po przecinku)
        /// </summary>
        public int PriceAccuracy { get; set; }

        /// <summary>
        /// Id waluty
        /// </summary>
        public int CurrencyId { get; set; }

        /// <summary>
        /// Która wartość jest dokładna
        /// </summary>
        public WhichExactPrice WhichPriceIsExact { get; private set; }

        /// <summary>
        /// Cena netto
        /// </summary>
        public decimal NetValue
        {
            get
            {
                return WhichPriceIsExact == WhichExactPrice.Gross
                    ? StaticHelpers.GrossToNet(_grossValue, VatPercent, PriceAccuracy)
                    : _netValue;
            }
            set
            {
                _netValue = value;
                WhichPriceIsExact = WhichExactPrice.Net;
            }
        }

        /// <summary>
        /// Cena brutto
        /// </summary>
        public decimal GrossValue
        {
            get
            {
                return WhichPriceIsExact == WhichExactPrice.Net
                    ? StaticHelpers.NetToGross(_netValue, VatPercent, PriceAccuracy)
                    : _grossValue;
            }
            set
            {
                _grossValue = value;
                WhichPriceIsExact = WhichExactPrice.Gross;
            }
        }

        /// <summary>
        /// Ustawia obie wartości jako dokładne.
        /// </summary>
        public void SetNetAndGross(decimal netValue, decimal grossValue, int currencyId)
        {
            _netValue = netValue;
            _grossValue = grossValue;
            CurrencyId = currencyId;
            WhichPriceIsExact = WhichExactPrice.NetAndGross;
        }

        public override string ToString()
        {
            return NetValue + "/" + GrossValue + " (" + CurrencyId + ")";
        }
    }
}
