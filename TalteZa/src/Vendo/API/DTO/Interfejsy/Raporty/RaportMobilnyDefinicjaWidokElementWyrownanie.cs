namespace Vendo.API.DTO.Interfejsy.Raporty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Element alignment in a mobile report view, implicitly numbered 0 to 3.
    /// </summary>
    public enum RaportMobilnyDefinicjaWidokElementWyrownanie
    {
        Koniec,
        Poczatek,
        Srodek,
        Wypelnienie
    }
}
