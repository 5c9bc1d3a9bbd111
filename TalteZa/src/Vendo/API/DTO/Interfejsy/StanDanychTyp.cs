namespace Vendo.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Data state kinds, numbered from Blad at 0 to Zwykly at 4.
    /// </summary>
    public enum StanDanychTyp
    {
        Blad,
        Informacja,
        Ostrzezenie,
        Sukces,
        Zwykly
    }
}
