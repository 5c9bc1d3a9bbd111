/*
 * Settings for one document kind: default warehouse, if any, and whether closing asks for a
 * signature control.
 */
namespace Vendo.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public class TalteZaRodzajDokumentuUstawieniaDTO
    {
        public int? DomyslnyMagazynID { get; set; }
        public int RodzajDokumentu { get; set; }
        public bool UzywajKontrolkiPodpisuPrzyZamknieciuDokumentu { get; set; }
    }
}
