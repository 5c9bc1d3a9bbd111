namespace Zalledor.Algorithms.Prices
{
    /// <summary>
    /// Rodzaj aplikacji mobilnej, dla której obowiązuje rabat (0 w bazie = brak).
    /// </summary>
    public enum MobileApplicationType
    {
        /// <summary>
        /// Aplikacja sprzedażowa
        /// </summary>
        Sales = 1,

        /// <summary>
        /// Kolektor danych
        /// </summary>
        Collector = 2,
    }
}
