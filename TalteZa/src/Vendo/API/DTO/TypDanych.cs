/*
 * Value kinds numbered 0 to 4, DataCzas first, Tekstowy last.
 */
namespace Vendo.API.DTO
{
    using System;
    using System.Collections.Generic;

    public enum TypDanych
    {
        DataCzas,
        Kwota,
        Liczbowy,
        Logiczny,
        Tekstowy
    }
}
