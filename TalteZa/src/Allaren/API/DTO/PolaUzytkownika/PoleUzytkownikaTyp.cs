/*
 * Lists 24 types numbered implicitly from AKCEPTACJA at 0 to cdnl2Typ_Object at 23. Adding a
 * member anywhere but the end shifts the numbers of all later members.
 */
namespace Allaren.API.DTO.PolaUzytkownika
{
    using System;
    using System.Collections.Generic;

    public enum PoleUzytkownikaTyp
    {
        AKCEPTACJA,
        Boolean,
        Data,
        DataCzas,
        Html,
        KorektaKsiegowa,
        Linkowana,
        Numeryczne,
        Obiekt,
        Plik,
        Procent,
        Rozmiarowa,
        Slownikowa,
        Stawka,
        TEKST,
        TEKST_D,
        Tekstowa,
        Waluta,
        Wielostronna,
        cdnl2Typ_Bool,
        cdnl2Typ_Date,
        cdnl2Typ_DateTime,
        cdnl2Typ_Number,
        cdnl2Typ_Object
    }
}
