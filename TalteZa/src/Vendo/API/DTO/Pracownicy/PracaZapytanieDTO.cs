/*
 * List query for work by linked record type and employee IDs, optionally only current entries
 * (TylkoAktualne).
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class PracaZapytanieDTO : ListaZapytanieDTO
    {
        public TypDanychRekordu ObiektPowiazanyDataTyp { get; set; }
        public int[] PracownicyID { get; set; }
        public bool TylkoAktualne { get; set; }
    }
}
