/*
 * Holds ID, Kod, Nazwa, NumerSeryjny and Opis, plus nullable KlientID and RodzajID, so either link
 * may be absent.
 */
namespace Allaren.API.DTO.Program.Zasoby
{
    using System;
    using System.Collections.Generic;

    public class ZasobDTO
    {
        public int ID { get; set; }
        public int? KlientID { get; set; }
        public string Kod { get; set; }
        public string Nazwa { get; set; }
        public string NumerSeryjny { get; set; }
        public string Opis { get; set; }
        public int? RodzajID { get; set; }
    }
}
