namespace Zalledor.Algorithms.Prices
{
	public enum SpecialPriceGroup
	{
		/// <summary>
		/// Średnia cena wziętych dostawach na stan / zakupach
		/// </summary>
		Average = -2,

		/// <summary>
		/// Cena z ostatnich przyjęć na stan / zakupów
		/// </summary>
		PurchaseLast = -1,

		/// <summary>
		/// Cena indywidualna
		/// </summary>
		Individual = -3,

		/// <summary>
		/// Cena podstawowa dla artykułu
		/// </summary>
		ArticleDefault = -4,

		/// <summary>
		/// Cena podstawowa dla kontrahenta
		/// </summary>
		ClientDefault = -5,

		/// <summary>
		/// Cena podstawowa dla działu
		/// </summary>
		DepartmentDefault = -6,

		/// <summary>
		/// Poprzednia cena artykułu, którą generowaliśmy w ramach jednej z usługi
		/// </summary>
		Previous = -7,

		/// <summary>
		/// Cena z ostatnich dostaw / przyjęć na stan
		/// </summary>
		AcquireLast = -8,

		/// <summary>
		/// Kupowane ceną sprzedaży
		/// </summary>
		DropShopping = -9,

		/// <summary>
		/// Oszacowani kosztów wykonania
		/// </summary>
		MrpCalculation = -10,

		/// <summary>
		/// Odwrócona transakcja dropshopping
		/// </summary>
		DropshoppingReversedTransaction = -11,
	}
}
