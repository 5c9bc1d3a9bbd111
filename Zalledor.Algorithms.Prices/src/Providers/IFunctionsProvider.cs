using System.Runtime.CompilerServices;
namespace Zalledor.Algorithms.Prices.Providers
{
    /// <summary>
    /// Intefejs dostarczający funkcje systemowe
    /// </summary>
    public interface IFunctionsProvider
    {
        /// <summary>
        /// Metoda przeliczająca wartość waluty na inną
        /// </summary>
        /// <param name="value">Wartość do przeliczenia</param>
        /// <param name="sourceCurrencyId">Id waluty źródłowej</param>
        /// <param name="destinationCurrencyId">Id waluty docelowej</param>
        decimal ConvertValueBetweenCurrencies(decimal value, int sourceCurrencyId, int destinationCurrencyId);
    }
}
