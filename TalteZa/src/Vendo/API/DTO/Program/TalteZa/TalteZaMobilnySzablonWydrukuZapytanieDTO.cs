/*
 * Template list query by ID, record type, kind and subkind, limited to active or default ones, or
 * asking for the best match (NajlepszeDopasowanie).
 */
namespace Vendo.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public class TalteZaMobilnySzablonWydrukuZapytanieDTO : ListaZapytanieDTO
    {
        public bool Aktywne { get; set; }
        public bool Domyslne { get; set; }
        public int ID { get; set; }
        public bool NajlepszeDopasowanie { get; set; }
        public int? Podrodzaj { get; set; }
        public int? Rodzaj { get; set; }
        public TypDanychRekordu? TypDanych { get; set; }
    }
}
