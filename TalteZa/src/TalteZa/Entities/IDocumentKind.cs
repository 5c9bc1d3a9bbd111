/*
 * Document kind dictionary entry with its flag, its code and its settings, given both as raw
 * arrays and as typed properties.
 */
namespace TalteZa.Entities
{
    public interface IDocumentKind : IDictionaryItem
    {
        int Flag { get; }
        string Code { get; }

        /// <summary>
        /// Raw setting storage, held as one boolean array and one string array.
        /// </summary>
        bool[] LogicSettingsArray { get; }
        string[] ValueSettingsArray { get; }

        /// <summary>
        /// Nine flags, named like the DocumentKindSettings members 0 to 8.
        /// </summary>
        bool IsRealizable { get; }
        bool UseIndividualPrice { get; }
        bool IsMultiCurrency { get; }
        bool Client2BaseOnClient1 { get; }
        bool IsMultiWarehouse { get; }
        bool AutoPrices { get; }
        bool IsSales { get; }
        bool UseMinimumPrice { get; }
        bool BasePriceIsMinimumSalePrice { get; }

        /// <summary>
        /// RealizationBy is an int array, and IndividualPriceCalculationMode is a combination of
        /// flags.
        /// </summary>
        int[] RealizationBy { get; }
        DocumentKindIndividualPriceCalculationMode IndividualPriceCalculationMode { get; }

        int DefaultPriceGroupID { get; }

        /// <summary>The kind as the document enum (as <see cref="Document.EKindId"/> reads <see cref="Document.KindId"/>).</summary>
        EDocumentKind EdocumentKind => (EDocumentKind)Id;
    }
}
