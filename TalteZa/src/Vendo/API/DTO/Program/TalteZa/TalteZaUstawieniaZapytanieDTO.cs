/*
 * Settings query: online mode, a version string, the setting groups, and the dictionaries by name,
 * to return.
 */
namespace Vendo.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public class TalteZaUstawieniaZapytanieDTO : ListaZapytanieDTO
    {
        public bool TrybOnline { get; set; }
        public string Wersja { get; set; }
        public TalteZaUstawieniaZwracaneGrupy[] ZwracaneGrupy { get; set; }
        public string[] ZwracaneSlowniki { get; set; }
    }
}
