/*
 * Contact person as read. It has the OsobaKlientaNowaDTO fields plus ID, Opis, and Emaile and
 * Telefony arrays, which use the same AdresEmailDTO and TelefonDTO types as KlientDTO.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class OsobaKlientaDTO
    {
        public bool? CzyAktywna { get; set; }
        public AdresEmailDTO[] Emaile { get; set; }
        public int ID { get; set; }
        public string Imie { get; set; }
        public int? KlientDomyslnyID { get; set; }
        public string Nazwisko { get; set; }
        public string Opis { get; set; }
        public OsobaKlientaPowiazanieDTO[] Powiazania { get; set; }
        public TelefonDTO[] Telefony { get; set; }
    }
}
