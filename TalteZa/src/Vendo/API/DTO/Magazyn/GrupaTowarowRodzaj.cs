namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Aliased kinds: TOWAR and Towary are 1, USLUGA, Uslugi and Usługi are 2; no member is 0.
    /// </summary>
    public enum GrupaTowarowRodzaj
    {
        TOWAR = 1,
        Towary = 1,
        USLUGA = 2,
        Uslugi = 2,
        Usługi = 2
    }
}
