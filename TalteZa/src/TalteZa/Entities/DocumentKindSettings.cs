/*
 * Keys naming document kind settings, one for each setting property of IDocumentKind.
 */
namespace TalteZa.Entities
{
    public enum DocumentKindSettings
    {
        IsRealizable = 0,
        UseIndividualPrice = 1,
        IsMultiCurrency = 2,
        Client2BaseOnClient1 = 3,
        IsMultiWarehouse = 4,
        AutoPrices = 5,
        IsSales = 6,
        UseMinimumPrice = 7,
        BasePriceIsMinimumSalePrice = 8,
        /// <summary>
        /// Values 0 to 8 match the boolean properties, and 128 to 130 match the non-boolean ones.
        /// </summary>
        RealizationBy_Value = 128,
        IndividualPriceCalculationMode_Value = 129,
        DefaultPriceGroupID = 130,
    }
}
