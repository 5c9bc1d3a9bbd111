/*
 * Data, ID and Limit are non-nullable, so unset values arrive as DateTime.MinValue and 0.
 * WykluczoneSzablonyID is an array that may be null.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AnkietaSzablonZapytanieDTO : ListaZapytanieDTO
    {
        public DateTime Data { get; set; }
        public int ID { get; set; }
        public int Limit { get; set; }
        public int[] WykluczoneSzablonyID { get; set; }
    }
}
