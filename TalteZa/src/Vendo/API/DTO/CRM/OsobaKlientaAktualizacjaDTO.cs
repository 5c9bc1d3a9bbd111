/*
 * Update payload for a client contact person. ID is required and the scalar fields are nullable or
 * strings. PowiazaniaTrybEdycji travels with the Powiazania array; it is a non-nullable
 * TablicaSposobAktualizacji, so its zero value applies when it is unset.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class OsobaKlientaAktualizacjaDTO
    {
        public bool? CzyAktywna { get; set; }
        public int ID { get; set; }
        public string Imie { get; set; }
        public int? KlientDomyslnyID { get; set; }
        public string Nazwisko { get; set; }
        public OsobaKlientaPowiazanieDTO[] Powiazania { get; set; }
        public TablicaSposobAktualizacji PowiazaniaTrybEdycji { get; set; }
    }
}
