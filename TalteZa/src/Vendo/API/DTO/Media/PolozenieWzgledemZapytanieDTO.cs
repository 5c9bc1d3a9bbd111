/*
 * List query pairing the record Obiekt with the record ObiektWzgledem, both given as TIDDTO.
 */
namespace Vendo.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    public class PolozenieWzgledemZapytanieDTO : ListaZapytanieDTO
    {
        public TIDDTO Obiekt { get; set; }
        public TIDDTO ObiektWzgledem { get; set; }
    }
}
