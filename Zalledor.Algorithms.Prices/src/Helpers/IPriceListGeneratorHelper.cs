namespace Zalledor.Algorithms.Prices.Helpers
{
	internal interface IPriceListGeneratorHelper
	{
		/// <summary>
		/// Id kontrahenta dla którego wyliczane są ceny
		/// </summary>
		int? ClientId { get; }

		/// <summary>
		/// Domyślna dokładność ilości w dokumentach
		/// </summary>
		int AmountAccuracy { get; }

		/// <summary>
		/// Id domyślnej grupy cenowej kontrahenta
		/// </summary>
		int ClientDefaultPriceGroup { get; }

		/// <summary>
		/// Porównuje dwie grupy artykułów, uwzględniając przy tym istnienie poszczególnych grup w hierarchii drzewa grup artykułów
		/// </summary>
		/// <param name="xArticlesGroupId">Id grupy artykułu x</param>
		/// <param name="yArticlesGroupId">Id grupy artykułu y</param>
		/// <returns>0 - Jeżeli grupy artykułów są sobie równe lub nie jedna nie jest potomkiem drugiej
		/// [liczba z dodatniego zakresu] - Jeżeli grupa artykułu x jest potomkiem grupy artykułów y, zwraca odległość grup artykułu x od grupy nadrzędnej grupy artykułu x które są sobie równe (starsza grupa ma dodatnią wagę)
		/// [liczba z ujemnego zakresu] - Jeżeli grupa artykułu y jest potomkiem grupy artykułów x, zwraca odległość grup artykułu y od grupy nadrzędnej grupy artykułu y które są sobie równe (starsza grupa ma ujemną wagę)</returns>
		int CompareArticlesGroups(int xArticlesGroupId, int yArticlesGroupId);

		/// <summary>
		/// Porównuje dwie grupy kontrahentów, uwzględniając przy tym istnienie poszczególnych grup w hierarchii drzewa grup kontrahentów
		/// </summary>
		/// <param name="xClientsGroupId">Id grupy kontrahentów x</param>
		/// <param name="yClientsGroupId">Id grupy kontrahetnów y</param>
		/// <returns>0 - Jeżeli grupy kontrahentów są sobie równe lub nie jedna nie jest potomkiem drugiej
		/// [liczba z dodatniego zakresu] - Jeżeli grupa kontrahentów x jest potomkiem grupy kontrahentów y, zwraca odległość grup kontrahentów x od grupy nadrzędnej grupy kontrahentów x które są sobie równe (starsza grupa ma dodatnią wagę)
		/// [liczba z ujemnego zakresu] - Jeżeli grupa kontrahentów y jest potomkiem grupy kontrahentów x, zwraca odległość grup kontrahentów y od grupy nadrzędnej grupy kontrahentów y które są sobie równe (starsza grupa ma ujemną wagę)</returns>
		int CompareClientsGroups(int xClientsGroupId, int yClientsGroupId);

		/// <summary>
		/// Sprawdza, czy rabat indywidualny ma być brany pod uwagę
		/// </summary>
		/// <param name="typCenyIndywidualnej">Typ sposobu użycia rabatu indywidualnego</param>
		/// <returns>true - Jeżeli rabat ma być uwzględniony
		/// false - Jeżeli rabat nie ma być uwzględniony</returns>
		bool IsPricesByAmountOptionUsed(DiscountUsageType typCenyIndywidualnej);

		/// <summary>
		/// Metoda zwraca Id nadrzędnika artykułu
		/// </summary>
		/// <param name="articleId">Id artykułu</param>
		/// <returns>Id nadrzędnika artkułu lub null</returns>
		int? GetOverindexId(int articleId);

		/// <summary>
		/// Metoda zwraca Id grupy artukułu pod jaką podpięty jest artykuł
		/// </summary>
		/// <param name="articleId">Id artykułu</param>
		/// <returns>Id grupy artykułu</returns>
		int GetArticlesGroupId(int articleId);

		/// <summary>
		/// Sprawdza, czy dany artykuł / grupa artykułu jest potomkiem innej grupy
		/// </summary>
		/// <param name="articlesGroupId">Id artykułu/ grupy artykułu</param>
		/// <param name="parentArticlesGroupId">Id potencjalnego przodka</param>
		/// <returns>true - Jeżeli grupa artykułu jest potomkiem drugiej grupy
		/// false - Jeżeli jedna z grup nie jest potomkiem drugiej</returns>
		bool IsDescendandOfArticlesGroup(int articlesGroupId, int parentArticlesGroupId);

		/// <summary>
		/// Konwersja value z jednej waluty do drugiej
		/// </summary>
		/// <param name="priceValue">Wartość do przeliczenia</param>
		/// <param name="sourceCurrencyId">Id waluty źródłowej</param>
		/// <param name="destinationCurrencyId">Id waluty docelowej</param>
		/// <returns>Wartość po przeliczeniu</returns>
		decimal ConvertValueBetweenCurrencies(decimal priceValue, int sourceCurrencyId, int destinationCurrencyId);

		/// <summary>
		/// Metoda konwertująca Id grupy cenowej do wartości bazodanowej - ma na plus stałe przesunięcie
		/// </summary>
		/// <param name="pricesGroupId">Id grupy cenowej</param>
		/// <returns>Id grupy cenowej po konwersji (plus stałe przesunięcie)</returns>
		int ConvertPricesGroupId(int pricesGroupId);

		/// <summary>
		/// Metoda sprawdzająca, czy kontrahent jest uczestnikiem danej kampanii marketingowej
		/// </summary>
		/// <param name="marketingCampaignId">Id kampanii marketingowej</param>
		/// <param name="clientId">Id kontrahenta</param>
		/// <returns>true - Jeżeli kontrahent należy do kampanii marketingowej
		/// false - Jeżeli kontrahent nie należy do kampanii marketingowej</returns>
		bool IsMarketingCampaignParticipant(int marketingCampaignId, int clientId);

		/// <summary>
		/// Metoda która zwraca pozostały limit danego artykułu dla kampanii marketingowej
		/// </summary>
		/// <param name="articleId">Id artykułu</param>
		/// <param name="marketingCampaignId">Id kampanii marketingowej</param>
		/// <returns>Pozostała ilość limitu danego artykułu w kampanii marketingowej</returns>
		decimal GetMarketingCampaignLimit(int articleId, int marketingCampaignId);

		/// <summary>
		/// Metoda zwracająca cenę wybranego artykułu dla zadanej grupy cenowej
		/// </summary>
		/// <param name="articleId">Id artykułu, którego cenę cię chcemy pobrać</param>
		/// <param name="pricesGroupId">Id grupy cenowej, z której chcemy pobrać cenę</param>
		/// <param name="retZeroPriceIfPriceNotFound">Jaką cenę będziemy zwracać, jeżeli artykuł nie będzie zdefiniowany dla danej grupy cenowej
		/// true - Będziemy zwracać cenę 0 (zero)
		/// false - Będziemy zwracać wyświetlać błąd</param>
		PriceWithPriceGroup GetPrice(int articleId, int pricesGroupId, bool retZeroPriceIfPriceNotFound);
	}
}
