namespace Allaren.UI.Lookups
{
    /// <summary>
    /// The documents' series to choose from (<see cref="VendoDictionaryLookupVM"/> over <see cref="Allaren.Data.VendoDictionaryType.DocumentsSeries"/>).
    /// </summary>
    public class VendoDocumentSeriesLookupVM : VendoDictionaryLookupVM
    {
        public VendoDocumentSeriesLookupVM(bool canClear = false)
            : base(Allaren.Data.VendoDictionaryType.DocumentsSeries, canClear)
        {
        }
    }
}
