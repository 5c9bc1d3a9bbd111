/*
 * Extends ListaZapytanieDTO with arrays of TalteZaWersjaPlatforma and TalteZaWersja values, both
 * null when unset.
 */
namespace Allaren.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public class TalteZaWersjaInformacjeZapytanieDTO : ListaZapytanieDTO
    {
        public TalteZaWersjaPlatforma[] Platformy { get; set; }
        public TalteZaWersja[] Wersje { get; set; }
    }
}
