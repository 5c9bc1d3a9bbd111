namespace Zalledor.Algorithms.Prices.Providers
{
    /// <summary>
    /// Interfejs dostarczający informację o kalkulacjach
    /// </summary>
    public interface ICalculationsProvider
    {
        /// <summary>
        /// Metoda zwracająca cenę netto wybranej technologii
        /// </summary>
        /// <param name="articleId">Id artykułu technologii</param>
        /// <param name="technologyId">Id technologii</param>
        /// <param name="forAmountF">Ilość dla której liczona jest cena</param>
        /// <param name="currencyId">Id waluty w jakiej liczona będzie cena</param>
        /// <returns>Wyliczona cena netto wybranej technologii</returns>
        decimal? CalculatePrice(int articleId, int technologyId, decimal forAmountF, out int currencyId);
    }
}
