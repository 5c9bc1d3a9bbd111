namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    public enum TowarRodzaj
    {
        RODZAJ_BILET,
        RODZAJ_CZYNNOSC,
        RODZAJ_KOSZT,
        RODZAJ_ROZMIAROWKA,
        RODZAJ_TK,
        RODZAJ_TOWAR,
        RODZAJ_USLUGA,
        RODZAJ_ZESTAW
    }
}
