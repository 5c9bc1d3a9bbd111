/*
 * List query for statuses defined for one record type, optionally only active ones.
 */
namespace Vendo.API.DTO.Statusy
{
    using System;
    using System.Collections.Generic;

    public class StatusDlaTypuDanychZapytanieDTO : ListaZapytanieDTO
    {
        public bool TylkoAktywne { get; set; }
        public TypDanychRekordu TypDanych { get; set; }
    }
}
