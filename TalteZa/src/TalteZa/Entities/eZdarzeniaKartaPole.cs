/*
 * Field numbers of the event card, running from 0 to 21 without gaps, so each one fits as an index
 * into a 22-element array.
 */
namespace TalteZa.Entities
{
    public enum eZdarzeniaKartaPole
    {
        ZKP_DATAROZPOCZECIA = 0,
        ZKP_DATAZAKONCZENIA = 1,
        ZKP_TEMAT = 2,
        ZKP_OPIS = 3,
        ZKP_MIEJSCE = 4,
        ZKP_KONTRAHENT = 5,
        ZKP_PRACOWNIK = 6,
        ZKP_ETAPZLECENIA = 7,
        ZKP_NUMER = 8,
        ZKP_STATUS = 9,
        ZKP_OSOBAKONTRACHENTA = 10,
        ZKP_ZLECENIE = 11,
        ZKP_OBIEKT = 12,
        ZKP_TYPZDARZENIA = 13,
        ZKP_INFORMACJAZWROTNA = 14,
        ZKP_KONTROLOWANY = 15,
        ZKP_AKTUANIEU = 16,
        ZKP_TERMIN = 17,
        ZKP_KOSZT = 18,
        ZKP_PROCENTWYKONANIA = 19,
        ZKP_PRIORYTET = 20,
        ZKP_PLANTERMIN = 21
    }
}
