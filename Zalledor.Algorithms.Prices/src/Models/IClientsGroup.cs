namespace Zalledor.Algorithms.Prices.Models
{
    /// <summary>
    /// Interfejs danych przechowujących informacje o grupie kontrahentów
    /// </summary>
    public interface IClientsGroup
    {
        /// <summary>
        /// Id grupy kontrahentów
        /// </summary>
        int ClientsGroupId { get; }

        /// <summary>
        /// Id nadrzędnej grupy grupy kontrahentów
        /// </summary>
        int? ParentGroupId { get; }
    }
}
