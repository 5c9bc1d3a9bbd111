/*
 * Captures the discount-relevant values of an IParamsProvider once, then tests candidate discounts
 * against them through RefilterDiscount. A discount passes when its usage type matches, its client
 * restriction fits the captured client, and each payment, sale-or-purchase and mobile-application
 * criterion it sets is matched. Criteria the discount leaves null place no limit, while criteria
 * the parameters leave null reject any discount that sets them.
 */
using Zalledor.Algorithms.Prices.Models;

namespace Zalledor.Algorithms.Prices.Providers
{
    /// <summary>
    /// Parametry przesyłane do providera promocji/rabatów.
    /// </summary>
    public class DiscountsProviderParams
    {      
        /// <summary>
        /// Parametry przesyłane do providera promocji/rabatów.
        /// </summary>
        public DiscountsProviderParams(IParamsProvider paramsProvider)
        {
            ForDate = paramsProvider.ForDate;
            DiscountUsageType = paramsProvider.DiscountUsageType;
            // A missing client becomes a null ClientId, which makes RefilterDiscount reject
            // discounts tied to a client or client group.
            ClientId = paramsProvider.Client?.ClientId;
            PaymentMethodId = paramsProvider.PaymentMethodId;
            SaleOrPurchaseTypeId = paramsProvider.SaleOrPurchaseTypeId;
            MobileApplicationType = paramsProvider.MobileApplicationType;
        }

        /// <summary>
        /// Sposób wykorzystania rabatu.
        /// </summary>
        public DiscountUsageType DiscountUsageType { get; }

        /// <summary>
        /// Data.
        /// </summary>
        public System.DateTime ForDate { get; }

        /// <summary>
        /// Klient.
        /// </summary>
        public int? ClientId { get; }

        /// <summary>
        /// Sposób płatności.
        /// </summary>
        public int? PaymentMethodId { get; }

        /// <summary>
        /// Rodzaj sprzedaży lub zakupu.
        /// </summary>
        public int? SaleOrPurchaseTypeId { get; }

        /// <summary>
        /// Rodzaj aplikacji mobilnej.
        /// </summary>
        public MobileApplicationType? MobileApplicationType { get; }

        /// <summary>
        /// Returns true when the discount may apply under these parameters; every check below can
        /// only reject, so their order changes which test fails first but not the result.
        /// </summary>
        internal bool RefilterDiscount(IDiscount discountObject)
        {
            // Usage type must match exactly, with no wildcard.
            if (discountObject.DiscountUsageType != DiscountUsageType)
                return false;

            // With a known client, a discount bound to a different client is rejected and one with
            // no client passes; its ClientsGroupId is not checked on this branch.
            if (ClientId.HasValue)
            {
                if (discountObject.ClientId.HasValue)
                {
                    if (discountObject.ClientId != ClientId)
                        return false;
                }
            }
            else
            {
                // With no client, any discount limited to a client or a client group is rejected.
                if (discountObject.ClientId is not null)
                    return false;

                if (discountObject.ClientsGroupId is not null)
                    return false;
            }

            // A discount without a payment method fits every payment; one with method 3 passes
            // only when PaymentMethodId is also 3, and fails when it is null.
            if (discountObject.PaymentMethodId is not null)
            {
                if (PaymentMethodId is null)
                    return false;

                if (PaymentMethodId != discountObject.PaymentMethodId)
                    return false;
            }

            // Same rule as payment method: a value set on the discount needs an equal, non-null
            // value here.
            if (discountObject.SaleOrPurchaseTypeId is not null)
            {
                if (SaleOrPurchaseTypeId is null)
                    return false;

                if (SaleOrPurchaseTypeId != discountObject.SaleOrPurchaseTypeId)
                    return false;
            }

            // Same rule again for the mobile application type.
            if (discountObject.MobileApplicationType.HasValue)
            {
                if (!MobileApplicationType.HasValue)
                    return false;

                if (MobileApplicationType != discountObject.MobileApplicationType)
                    return false;
            }

            // Reached only when no criterion rejected the discount.
            return true;
        }
    }
}
