namespace Vendo.API.DTO.Interfejsy.Raporty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// How a grid row or column size is read; Automatyczny, value 0, is the default.
    /// </summary>
    public enum RaportMobilnyDefinicjaWidokPolozenieTyp
    {
        Automatyczny,
        Bezwzgledny,
        Gwiazdka
    }
}
