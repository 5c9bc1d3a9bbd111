/*
 * Contact person query. Aktywni is a plain bool that defaults to false, KlientDomyslnyID is
 * nullable, and the ID arrays may be null.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class OsobaKlientaZapytanieDTO : ListaDostosowanaZapytanieDTO
    {
        public bool Aktywni { get; set; }
        public int[] KlienciID { get; set; }
        public int? KlientDomyslnyID { get; set; }
        public int[] OsobyKlientaID { get; set; }
        public OsobaKlientaZapytanieSortowanieDTO[] Sortowanie { get; set; }
    }
}
