/*
 * Extends ListaZapytanieDTO with a nullable Typ, which can stay null instead of taking the enum's
 * default.
 */
namespace Allaren.API.DTO.Bazowe
{
    using System;
    using System.Collections.Generic;

    public class ZlecenieRodzajZapytanieDTO : ListaZapytanieDTO
    {
        public eTypZlecenia? Typ { get; set; }
    }
}
