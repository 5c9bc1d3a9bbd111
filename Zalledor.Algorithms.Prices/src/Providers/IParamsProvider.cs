using System;
using Zalledor.Algorithms.Prices.Models;

namespace Zalledor.Algorithms.Prices.Providers
{
    /// <summary>
    /// Interfejs dostarczający informację o parametrach
    /// </summary>
    public interface IParamsProvider
    {
        /// <summary>
        /// Obiekt reprezentujący kontrahenta, jeżeli kontrahent został przekazany
        /// </summary>
        IClient Client { get; }

        /// <summary>
        /// Data, na jaką ceny mają być wyliczane
        /// </summary>
        DateTime ForDate { get; }

        /// <summary>
        /// Dokładności ilości
        /// </summary>
        int AmountAccuracy { get; }

        /// <summary>
        /// Flaga, czy uwzględnić cenniki indywidualne do wyliczenia ceny
        /// </summary>
        bool AreIndividualPricesUsed { get; }

        /// <summary>
        /// Flaga, czy uwzględnić rabaty kontrahenta do wyliczenia ceny
        /// </summary>
        bool IsClientDiscountUsed { get; }

        /// <summary>
        /// Flaga, czy uwzględnić cenniki kalkulacyjne wyliczenia ceny
        /// </summary>
        bool IsPricesByCalculationOptionUsed { get; }

        /// <summary>
        /// Dokładności do jakiej mają być zaokrąglane ceny
        /// </summary>
        int PricesAccuracy { get; }

        /// <summary>
        /// Id grupy cenowej domyślnej dla działu
        /// </summary>
        int DefaultPricesGroupId { get; }

        /// <summary>
        /// Flaga, czy mają być brane pod uwagę alternatywne jednostki
        /// </summary>
        bool IsAlternativeClientUnitsOptionUsed { get; }

        /// <summary>
        /// Id waluty w jakiej mają być liczone ceny
        /// </summary>
        int? ResultCurrencyId { get; }

        /// <summary>
        /// Flaga, czy mają być zwracane wszystkie rabaty niezerowe
        /// </summary>
        bool ShouldReturnNonZeroDiscountForNonPercentDiscountType { get; }

        /// <summary>
        /// Id domyślnej grupy cenowej dla działu
        /// </summary>
        int DepartmentDefaultPricesGroupId { get; }

        /// <summary>
        /// Typ użycia rabatu
        /// </summary>
        DiscountUsageType DiscountUsageType { get; }

        /// <summary>
        /// Id formy płatności
        /// </summary>
        int? PaymentMethodId { get; }

        /// <summary>
        /// Id typu dokumentu
        /// </summary>
        int? SaleOrPurchaseTypeId { get; }

        /// <summary>
        ///Rodzaj aplikacji mobilnej
        /// </summary>
        MobileApplicationType? MobileApplicationType { get; }

        /// <summary>
        /// Metoda sprawdza, czy ma być używany rabat indywidualny
        /// </summary>
        /// <param name="discountUsageType">Typ cennika indywidualnego</param>
        /// <returns>true - Jeżeli ma uwzględnić
        /// false - Jeżeli ma nie uwzględniać</returns>
        bool IsPricesByAmountOptionUsed(DiscountUsageType discountUsageType);
    }
}
