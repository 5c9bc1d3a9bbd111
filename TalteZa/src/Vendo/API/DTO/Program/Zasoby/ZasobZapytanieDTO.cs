/*
 * List query for resources picked by their IDs.
 */
namespace Vendo.API.DTO.Program.Zasoby
{
    using System;
    using System.Collections.Generic;

    public class ZasobZapytanieDTO : ListaZapytanieDTO
    {
        public int[] ID { get; set; }
    }
}
