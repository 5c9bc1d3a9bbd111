/*
 * Four permission kinds numbered 0 to 3; two member names contain non-ASCII letters.
 */
namespace Vendo.API.DTO.Pracownicy.Uprawnienia
{
    using System;
    using System.Collections.Generic;

    public enum UprawnieniaOperatorowZamowienTyp
    {
        Podgląd,
        Zamówienia,
        ZleceniaProdukcyjne,
        ZleceniaSerwisowe
    }
}
