namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    public class TowarJednostkaAlternatywnaZapytanieDTO : ListaZapytanieDTO
    {
        public int[] Towary { get; set; }
    }
}
