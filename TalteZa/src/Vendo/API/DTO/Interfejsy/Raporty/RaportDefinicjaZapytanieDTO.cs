namespace Vendo.API.DTO.Interfejsy.Raporty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Query for a report definition that identifies the report by package, name and template, as
    /// RaportDTO does.
    /// </summary>
    public class RaportDefinicjaZapytanieDTO : ListaZapytanieDTO
    {
        public string Paczka { get; set; }
        public string Raport { get; set; }
        public int? SzablonID { get; set; }
    }
}
