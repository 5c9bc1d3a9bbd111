/*
 * Setting owners: Firma 0, Oddzial 1, Uzytkownik 2.
 */
namespace Vendo.API.DTO
{
    using System;
    using System.Collections.Generic;

    public enum UstawienieWlascicielTyp
    {
        Firma,
        Oddzial,
        Uzytkownik
    }
}
