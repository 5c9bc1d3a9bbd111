using System.Collections.Generic;

namespace Zalledor.Algorithms.Prices
{
    public interface IPriceListGenerator
    {
        /// <summary>
        /// Informacja, czy PriceListGenerator został zablokowany dla dalszego generowania cen
        /// </summary>
        bool IsLocked { get; }
        /// <summary>
        /// Metoda która pozwla dodać do listy artykułów dla którego będą generowane ceny
        /// </summary>
        /// <param name="articleId">Id artykułu</param>
        /// <param name="mrpTechnologiId">Id technologii MRP która dla której ma być stworzona cena</param>
        void AddArticle(int articleId, int? mrpTechnologiId = null);

        /// <summary>
        /// Metoda która zwraca cenę z innej grupy cen dla artykułu
        /// </summary>
        /// <param name="articleId">Id artykułu którego MRP nas interesuje</param>
        /// <param name="pricesGroupId">Id grupy cen z której chcemy pobrać cenę</param>
        Price GetPriceFromGroup(int articleId, int pricesGroupId);

        /// <summary>
        /// Metoda która spradza, jakie każde rabaty prowadziły do docelowej ceny.
        /// </summary>
        /// <param name="articleId">Id artykułu, którego rabaty nas interesują</param>
        /// <param name="forAmountF">ilość dla której mają być wyliczone rabaty</param>
        /// <returns>Kolekcja, zawierająca Id uczestniczących rabatów</returns>
        IEnumerable<int> GetUsedDiscountsList(int articleId, decimal forAmountF = 1m);

		/// <summary>
		/// Zwraca informacje o ostatecznej cenie artykułu
		/// </summary>
		/// <param name="articleId">Id artykułu, którego obliczenie nas interesuje</param>
		/// <param name="forAmountF">ilość dla której mają być wyliczone rabaty</param>
		/// <returns>Informacje o ostatecznej cenie artykułu</returns>
		FinalPriceData GetFinalPrice(int articleId, decimal forAmountF = 1m);
    }
}
