namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Product kinds numbered explicitly 0 to 7, so reordering keeps the values; RODZAJ_TOWAR (0)
    /// is the default.
    /// </summary>
    public enum TowarRodzaj
    {
        RODZAJ_TOWAR = 0,
        RODZAJ_USLUGA = 1,
        RODZAJ_KOSZT = 2,
        RODZAJ_TK = 3,
        RODZAJ_ZESTAW = 4,
        RODZAJ_CZYNNOSC = 5,
        RODZAJ_BILET = 6,
        RODZAJ_ROZMIAROWKA = 7
    }
}
