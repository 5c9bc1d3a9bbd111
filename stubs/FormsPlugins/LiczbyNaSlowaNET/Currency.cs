// Stand-in for LiczbyNaSlowaNET (not served by any package registry): the currency an amount is written in.
// The members are ISO 4217 codes, so that a document's currency code parses to one (012 LanguageHelper);
// Unknown writes the bare number, Percent a percentage.
namespace LiczbyNaSlowaNET
{
    public enum Currency
    {
        Unknown,
        Percent,
        PLN,
        EUR,
        USD,
        GBP,
        CHF,
        CZK,
        SEK,
        NOK,
        DKK,
        HUF,
        UAH,
        RUB
    }
}
