/*
 * List query for statuses of the given records of one type, optionally only current ones.
 */
namespace Vendo.API.DTO.Statusy
{
    using System;
    using System.Collections.Generic;

    public class StatusObiektuZapytanieDTO : ListaZapytanieDTO
    {
        public int[] ObiektyID { get; set; }
        public bool TylkoAktualne { get; set; }
        public TypDanychRekordu TypDanych { get; set; }
    }
}
