/*
 * Query for picture number ZdjecieNumer of the record given by ID and DataType; a null Wysokosc
 * sets no height.
 */
namespace Vendo.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    public class ZdjecieZapytanieDTO : ListaZapytanieDTO
    {
        public TypDanychRekordu DataType { get; set; }
        public int ID { get; set; }
        public int? Wysokosc { get; set; }
        public int ZdjecieNumer { get; set; }
    }
}
