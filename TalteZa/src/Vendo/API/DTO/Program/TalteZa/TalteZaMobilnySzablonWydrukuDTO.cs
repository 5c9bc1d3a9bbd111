/*
 * Mobile print template: name and content string, bound to a record type and optional kind and
 * subkind, with a default flag and optional ID.
 */
namespace Vendo.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public class TalteZaMobilnySzablonWydrukuDTO
    {
        public bool Domyslny { get; set; }
        public int? ID { get; set; }
        public string Nazwa { get; set; }
        public TypDanychRekordu TypDanych { get; set; }
        public int? TypDanychPodrodzaj { get; set; }
        public int? TypDanychRodzaj { get; set; }
        public string Zawartosc { get; set; }
    }
}
