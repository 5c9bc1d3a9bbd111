// ReSharper disable InconsistentNaming

namespace TalteZa.Data
{
    /// <summary>
    /// Typ obiektu.
    /// </summary>
    public enum DbDictionaryType
    {
        /// <summary>
        /// Waluta.
        /// </summary>
        Currency = 3,

        /// <summary>
        /// Jednostka miary.
        /// </summary>
        Unit = 22,

        /// <summary>
        /// Forma płatności.
        /// </summary>
        PaymentForm = 161,

        /// <summary>
        /// Magazyn.
        /// </summary>
        Warehouse = 9,

        /// <summary>
        /// Aktywność.
        /// </summary>
        EventKind = 299,

        /// <summary>
        /// Grupa klientów.
        /// </summary>
        ClientGroup = 25,

        /// <summary>
        /// Grupa artykułów.
        /// </summary>
        ArticleGroupI = 12,

        /// <summary>
        /// Grupa artykułów.
        /// </summary>
        ArticleGroupII = 13,

        /// <summary>
        /// Pracownik.
        /// </summary>
        Employee = 11,

        /// <summary>
        /// Województwo.
        /// </summary>
        StateOrProvince = 14,

        /// <summary>
        /// Kraj.
        /// </summary>
        Country = 24,

        /// <summary>
        /// Filia.
        /// </summary>
        Branch = 66,

        /// <summary>
        /// Rodzaj dokumentu handlowego.
        /// </summary>
        DocumentKind = -100,

        /// <summary>
        /// Grupa cenowa klienta.
        /// </summary>
        ClientPriceGroup = -1000,

        /// <summary>
        /// Grupa cenowa dokumentu.
        /// </summary>
        DocumentPriceGroup = -1001,

        /// <summary>
        /// Rodzaj zamówienia.
        /// </summary>
        OrderKind = -1002,

        /// <summary>
        /// Typ artykułu.
        /// </summary>
        ArticleKind = -1003,

        /// <summary>
        /// Grupa pracowników.
        /// </summary>
        EmployeeGroup = -1004,

        /// <summary>
        /// Status dokumentu.
        /// </summary>
        DocumentStatus = -1108,

        /// <summary>
        /// Status zamówienia.
        /// </summary>
        OrderStatus = -1132,

        /// <summary>
        /// Rejestr kasowy/bankowy.
        /// </summary>
        CashRegistyBank = -1119
    }
}
