namespace Vendo.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public enum PlatnosciTyp
    {
        Wplata,
        Wplaty,
        Wplywy
    }
}
