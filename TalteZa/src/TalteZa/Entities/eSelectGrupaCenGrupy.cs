/*
 * Two price group enumerations. eSelectGrupaCenGrupy holds one bit per price group from 0x1 to
 * 0x2000, plus named combinations of them; eSpecjalneGrupyCen gives special price groups negative
 * values from -1 to -11. The first is not marked [Flags], so ToString prints a name only for exact
 * member values and a number otherwise.
 */
namespace TalteZa.Entities
{
    /// <summary>
    /// Rodzaj grupy cen do wyboru
    /// </summary>
    public enum eSelectGrupaCenGrupy
    {
        SGC_BAZOWA = 0x1,
        SGC_SREDNIA = 0x2,
        SGC_OSTATNIAZAKUPU = 0x4,
        SGC_INDYWIDUALNA = 0x8,
        SGC_DOWOLNE = 0x10,
        SGC_DOMYSLNATOW = 0x20,
        SGC_WSZYSTKIE = 0x40,
        SGC_DOMYSLNAKL = 0x80,
        SGC_DOMYSLNAODZIALU = 0x100,
        SGC_WCZESNIEJSZA = 0x200,
        SGC_OSTATNIANABYCIA = 0x400,
        SGC_DROPSHOPPING = 0x800,
        SGC_MRPKALKULACJA = 0x1000,
        SGC_DROPSHOPPINGTO = 0x2000,

        //Typy do wyboru 

        SGC__DLA_KARTYKLIENTA = SGC_BAZOWA + SGC_DOWOLNE + SGC_DOMYSLNATOW + SGC_DOMYSLNAODZIALU, // 305 = 0x131
        /// <summary>
        /// Combinations use +, which equals | here because each part is a different single bit; for
        /// example 0x1 + 0x10 + 0x20 gives 49.
        /// </summary>
        SGC__GRUPYSPRZEDAZY = SGC_BAZOWA + SGC_DOWOLNE + SGC_DOMYSLNATOW,//  49 = 0x31
        SGC__DLA_LIST_SPRZEDAZ = SGC_BAZOWA + SGC_DOMYSLNATOW,//33  = 0x21
        SGC__GRUPYZAKUPU = SGC_SREDNIA + SGC_OSTATNIAZAKUPU,// 6 = 0x6
        SGC__DLA_LIST = SGC_BAZOWA + SGC_SREDNIA + SGC_OSTATNIAZAKUPU + SGC_DOMYSLNATOW,// 39 = 0x27
        SGC__DLA_FIIC = SGC_BAZOWA + SGC_SREDNIA + SGC_OSTATNIAZAKUPU + SGC_INDYWIDUALNA + SGC_DOWOLNE + SGC_DOMYSLNATOW + SGC_DROPSHOPPING + SGC_MRPKALKULACJA + SGC_DROPSHOPPINGTO,// 14399 = 0x383F
        SGC__DEFAULTBEZSR = SGC_BAZOWA + SGC_OSTATNIAZAKUPU + SGC_DOWOLNE + SGC_DOMYSLNATOW + SGC_OSTATNIANABYCIA,// 1077 = 0x435
        /// <summary>
        /// SGC__DEFAULT differs from SGC__DEFAULTBEZSR only by SGC_SREDNIA: 1079 = 1077 + 2.
        /// </summary>
        SGC__DEFAULT = SGC_BAZOWA + SGC_SREDNIA + SGC_OSTATNIAZAKUPU + SGC_DOWOLNE + SGC_DOMYSLNATOW + SGC_OSTATNIANABYCIA,// 1079 = 0x437

        SGC__ALLSPRZEDAZZAKUP = SGC_BAZOWA + SGC_SREDNIA + SGC_OSTATNIAZAKUPU + SGC_DOWOLNE + SGC_DOMYSLNATOW,// 55 = 0x37

        /// <summary>
        /// SGC_ZAKUP is SGC__ALLSPRZEDAZZAKUP without SGC_DOMYSLNATOW: 55 - 32 = 23.
        /// </summary>
        SGC_ZAKUP = SGC_BAZOWA + SGC_SREDNIA + SGC_OSTATNIAZAKUPU + SGC_DOWOLNE, //23 = 0x17
    }

    /// <summary>
    /// Specjalne grupy cen
    /// </summary>
    public enum eSpecjalneGrupyCen
    {
        /// <summary>
        /// Declared out of value order: -2, -1 and -3 come first, then -4 to -11 in sequence.
        /// </summary>
        SSGC_SREDNIA = -2,
        SSGC_OSTATNIA = -1,
        SSGC_INDYWIDUALNA = -3,

        //wyznaczane wg kota w karcie towarowej
        SSGC_DOMYSLNATOW = -4,

        //wyznaczane wg kota w karcie klienta
        SSGC_DOMYSLNAKL = -5,
        SSGC_DOMYSLNAODDZIALU = -6,
        //wcześniejsza odmiana ceny                       
        SSGC_WCZESNIEJSZA = -7,
        //ostatnia cena katalogowa     
        SSGC_OSTATNIANAB = -8,
        SSGC_DROPSHOPPING = -9,
        SSGC_MRPKALKULACJA = -10,
        SSGC_DROPSHOPPINGTO = -11,

    }
}
