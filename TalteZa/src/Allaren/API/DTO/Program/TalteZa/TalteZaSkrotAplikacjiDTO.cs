/*
 * Holds ID, Nazwa, Adres, PracownikID and a nullable GrupaID. GrupaNazwa appears only here, not in
 * the Edycja or Nowy variants.
 */
namespace Allaren.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public class TalteZaSkrotAplikacjiDTO
    {
        public string Adres { get; set; }
        public int? GrupaID { get; set; }
        public string GrupaNazwa { get; set; }
        public int ID { get; set; }
        public string Nazwa { get; set; }
        public int PracownikID { get; set; }
    }
}
