namespace Zalledor.Algorithms.Prices.Enums
{
    /// <summary>
    /// Identyfikatory specjalnych grup cenowych (zob. <see cref="SpecialPriceGroup"/>).
    /// </summary>
    public static class PricesGroups
    {
        /// <summary>
        /// Cena z ostatnich zakupów
        /// </summary>
        public const int LAST_PURCHASE_GROUP = (int)SpecialPriceGroup.PurchaseLast;

        /// <summary>
        /// Cena średnia
        /// </summary>
        public const int AVERAGE_PRICE_GROUP = (int)SpecialPriceGroup.Average;

        /// <summary>
        /// Domyślna grupa cenowa kontrahenta
        /// </summary>
        public const int CLIENT_DEFAULT_GROUP = (int)SpecialPriceGroup.ClientDefault;

        /// <summary>
        /// Domyślna grupa cenowa działu
        /// </summary>
        public const int DEPARTMENT_DEFAULT_GROUP = (int)SpecialPriceGroup.DepartmentDefault;
    }
}
