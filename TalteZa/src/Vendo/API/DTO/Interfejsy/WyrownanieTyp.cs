namespace Vendo.API.DTO.Interfejsy
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Alignment for list columns and rows; Koniec is 0 and the default.
    /// </summary>
    public enum WyrownanieTyp
    {
        Koniec,
        Poczatek,
        Srodek
    }
}
