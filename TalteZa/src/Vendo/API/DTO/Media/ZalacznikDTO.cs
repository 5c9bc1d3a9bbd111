/*
 * One attachment with its name, kind (Typ), owner and linked record; Zawartosc carries the content
 * as a string, flagged as compressed or not by CzyZawartoscSkompresowana.
 */
namespace Vendo.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    public class ZalacznikDTO
    {
        public bool CzyZawartoscSkompresowana { get; set; }
        public int ID { get; set; }
        public string Nazwa { get; set; }
        public TIDDTO Obiekt { get; set; }
        public ZalacznikTyp Typ { get; set; }
        public TIDDTO Wlasciciel { get; set; }
        public string Zawartosc { get; set; }
    }
}
