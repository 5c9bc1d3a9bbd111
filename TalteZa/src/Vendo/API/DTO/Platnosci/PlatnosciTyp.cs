/*
 * Three names for one value, 1; no member has value 0.
 */
namespace Vendo.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public enum PlatnosciTyp
    {
        Wplata = 1,
        Wplaty = Wplata,
        Wplywy = Wplata
    }
}
