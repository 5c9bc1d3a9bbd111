namespace Allaren.Data.Settings
{
    /// <summary>The keys of the central (device-wide) settings that the list items read their decimal places from.</summary>
    public static class VendoCentralSettingsKeys
    {
        public const string CurrencyDecimalPlaces = nameof(CurrencyDecimalPlaces);
        public const string UnitDecimalPlaces = nameof(UnitDecimalPlaces);
    }
}
