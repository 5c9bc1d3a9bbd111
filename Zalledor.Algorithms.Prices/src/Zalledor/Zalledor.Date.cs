namespace Zalledor
{
    public enum DateTimePart : byte
    {
        Year = 0,
        Month = 1,
        Week = 2,
        Day = 3,
        Hour = 4,
        Minute = 5,
        Second = 6,
        Millisecond = 7,
    }
}

namespace Zalledor.Algorithms.Prices {
    /// <summary>
    /// Poziom danego rabatu. 
    /// </summary>
    public enum DiscountLevel
    {
        /// <summary>
        /// Podstawowy.
        /// </summary>
        Basic = 0,

        /// <summary>
        /// Rozszerzony.
        /// </summary>
        Extended = 1,

        /// <summary>
        /// Topowy.
        /// </summary>
        Top = 2,
    };

    /// <summary>
    /// Rodzaj naliczenia rabatu.
    /// </summary>
    public enum DiscountType
    {
        /// <summary>
        /// Procentowo.
        /// </summary>
        Percent = 0,

        /// <summary>
        /// Cena stała.
        /// </summary>
        FixedPrice = 1,

        /// <summary>
        /// Upust.
        /// </summary>
        Reduction = 2,
    };

    /// <summary>
    /// Kontekst cenowy dla którego dany rabat jest używany.
    /// </summary>
    public enum DiscountUsageType
    {
        /// <summary>
        /// Rabat używany służy do naliczania cen sprzedaży.
        /// </summary>
        Selling = 0,

        /// <summary>
        /// Sprzedaż (nazwa, którą wołają wywołujący w aplikacji; to samo co Selling).
        /// </summary>
        Sale = Selling,

        /// <summary>
        /// Rabat używany służy do naliczania cen zakupu.
        /// </summary>
        Buying = 1,

        /// <summary>
        /// Rabat używany służy do naliczania cen referencyjnych.
        /// </summary>
        Reference = 8,

        /// <summary>
        /// Rabat używany służy do cen dla transakcji na podstawie której odszukiwane są rabaty.
        /// </summary>
        ReversedTransactions = 9,

    }
};
