namespace Zalledor.Algorithms.Prices.Models
{
    /// <summary>
    /// Interfejs danych przechowujących informacje o kontrahencie
    /// </summary>
    public interface IClient
    {
        /// <summary>
        /// Id Kontrahenta
        /// </summary>
        int ClientId { get; }

        /// <summary>
        /// Id grupy kontrahentów
        /// </summary>
        int ClientsGroupId { get; }

        /// <summary>
        /// Id domyślnej grupy cenowej kontrahenta
        /// </summary>
        int DefaultPricesGroupId { get; }

        /// <summary>
        /// Procentowa wartość domyślnego rabatu kontrahenta
        /// </summary>
        decimal DefaultDiscount { get; }
    }
}
