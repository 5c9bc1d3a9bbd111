/*
 * Consent list query that adds a related-object data type, related-object IDs and a last-only flag
 * to the inherited list paging.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ZgodaRodoZapytanieDTO : ListaZapytanieDTO
    {
        public TypDanychRekordu ObiektPowiazanyDataTyp { get; set; }
        public int[] ObiektPowiazanyID { get; set; }
        public bool TylkoOstatnia { get; set; }
    }
}
