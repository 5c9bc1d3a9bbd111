namespace Zalledor.Algorithms.Prices.Models
{
    /// <summary>
    /// Interfejs danych przechowujących informacje o grupie artykułów
    /// </summary>
    public interface IArticlesGroup
    {
        /// <summary>
        /// Id grupy artykułów
        /// </summary>
        int ArticlesGroupId { get; }

        /// <summary>
        /// Id nadrzędnej grupy artykułów
        /// </summary>
        int? ParentGroupId { get; }
    }
}
