/*
 * List query for attachments of the owners with these IDs, all of the one record type in
 * WlascicielTypDanych.
 */
namespace Vendo.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    public class ZalacznikZapytanieDTO : ListaZapytanieDTO
    {
        public int[] WlascicielID { get; set; }
        public TypDanychRekordu WlascicielTypDanych { get; set; }
    }
}
