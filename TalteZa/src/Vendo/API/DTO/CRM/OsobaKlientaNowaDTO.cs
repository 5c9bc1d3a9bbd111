/*
 * Create payload for a contact person: names, a nullable CzyAktywna and KlientDomyslnyID, and
 * OsobaKlientaPowiazanieDTO links.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class OsobaKlientaNowaDTO
    {
        public bool? CzyAktywna { get; set; }
        public string Imie { get; set; }
        public int? KlientDomyslnyID { get; set; }
        public string Nazwisko { get; set; }
        public OsobaKlientaPowiazanieDTO[] Powiazania { get; set; }
    }
}
