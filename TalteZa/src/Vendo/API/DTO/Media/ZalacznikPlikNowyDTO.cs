/*
 * New file attachment for the owner Wlasciciel: a name and content sent as a string, with the
 * CzyGlowny flag.
 */
namespace Vendo.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    public class ZalacznikPlikNowyDTO
    {
        public bool CzyGlowny { get; set; }
        public string Nazwa { get; set; }
        public TIDDTO Wlasciciel { get; set; }
        public string Zawartosc { get; set; }
    }
}
