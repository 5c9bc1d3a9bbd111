namespace Zalledor.Algorithms.Prices.Models
{
    /// <summary>
    /// Alternatywna jednostka artykułu
    /// </summary>
    public interface IAlternativeUnit
    {
        /// <summary>
        /// Id definicji alternatywnej jednostki
        /// </summary>
        int AlternativeUnitId { get; }

        /// <summary>
        /// Licznik definicji przelicznika alternatywnej jednostki
        /// </summary>
        int Numerator { get; }

        /// <summary>
        /// Mianownik definicji przelicznika alternatywnej jednostki
        /// </summary>
        int Denominator { get; }

        /// <summary>
        /// Id jednostki bazowej
        /// </summary>
        int UnitId { get; }

        /// <summary>
        /// Id Artykułu, którego ceny te jednostki dotyczą
        /// </summary>
        int ArticleId { get; }

        /// <summary>
        /// Id Kontrahenta, dla którego ta definicja jest przewidziana
        /// </summary>
        int ClientId { get; }
    }
}
