using System.Collections.Generic;

namespace Zalledor.Algorithms.Prices
{
    public interface IPriceListGenerator
    {
        /// <summary>
        /// Informacja, czy PriceListGenerator zosta³ zablokowany dla dalszego generowania cen
        /// </summary>
        bool IsLocked { get; }
        /// <summary>
        /// Metoda która pozwla dodaæ do listy artyku³ów dla którego bêd¹ generowane ceny
        /// </summary>
        /// <param name="articleId">Id artyku³u</param>
        /// <param name="mrpTechnologiId">Id technologii MRP która dla której ma byæ stworzona cena</param>
        void AddArticle(int articleId, int? mrpTechnologiId = null);

        /// <summary>
        /// Metoda która zwraca cenê z innej grupy cen dla artyku³u
        /// </summary>
        /// <param name="articleId">Id artyku³u którego MRP nas interesuje</param>
        /// <param name="pricesGroupId">Id grupy cen z której chcemy pobraæ cenê</param>
        Price GetPriceFromGroup(int articleId, int pricesGroupId);

        /// <summary>
        /// Metoda która spradza, jakie ka¿de rabaty prowadzi³y do docelowej ceny.
        /// </summary>
        /// <param name="articleId">Id artyku³u, którego rabaty nas interesuj¹</param>
        /// <param name="forAmountF">iloœæ dla której maj¹ byæ wyliczone rabaty</param>
        /// <returns>Kolekcja, zawieraj¹ca Id uczestnicz¹cych rabatów</returns>
        IEnumerable<int> GetUsedDiscountsList(int articleId, decimal forAmountF = 1m);

		/// <summary>
		/// Zwraca informacje o ostatecznej cenie artyku³u
		/// </summary>
		/// <param name="articleId">Id artyku³u, którego obliczenie nas interesuje</param>
		/// <param name="forAmountF">iloœæ dla której maj¹ byæ wyliczone rabaty</param>
		/// <returns>Informacje o ostatecznej cenie artyku³u</returns>
		FinalPriceData GetFinalPrice(int articleId, decimal forAmountF = 1m);
    }
}
