/*
 * New attachment linking an existing record (Obiekt) to its owner (Wlasciciel), with the CzyGlowny
 * flag.
 */
namespace Vendo.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    public class ZalacznikObiektNowyDTO
    {
        public bool CzyGlowny { get; set; }
        public TIDDTO Obiekt { get; set; }
        public TIDDTO Wlasciciel { get; set; }
    }
}
