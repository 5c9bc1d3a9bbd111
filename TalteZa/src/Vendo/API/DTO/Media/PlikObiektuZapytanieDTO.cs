/*
 * Extends ListaZapytanieDTO with the record whose files are asked for, by ObiektID and
 * ObiektTypDanych; a null Znaczenie sets no file kind.
 */
namespace Vendo.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    public class PlikObiektuZapytanieDTO : ListaZapytanieDTO
    {
        public int ObiektID { get; set; }
        public TypDanychRekordu ObiektTypDanych { get; set; }
        public ZnaczeniePlikow? Znaczenie { get; set; }
    }
}
