namespace Vendo.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One additional document sort key: the field and whether it sorts descending.
    /// </summary>
    public class DokumentZapytanieSortowanieDTO
    {
        public bool Malejaco { get; set; }
        public DokumentZapytanieSortowanie Pole { get; set; }
    }
}
