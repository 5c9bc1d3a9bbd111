namespace Vendo.API.DTO.Interfejsy.Raporty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Wynik raportu mobilnego (InterfejsyRaporty.WynikMobilny): jego rekordy.
    /// </summary>
    public class RaportMobilnyWynikDTO
    {
        public ListaDanychDaneDTO Dane { get; set; }
    }
}
