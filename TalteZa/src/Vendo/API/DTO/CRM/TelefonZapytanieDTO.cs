/*
 * Same filters as AdresEmailZapytanieDTO: an ID array, a nullable linked type and an array of
 * linked IDs.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class TelefonZapytanieDTO : ListaZapytanieDTO
    {
        public int[] ID { get; set; }
        public TypDanychRekordu? ObiektPowiazanyDataTyp { get; set; }
        public int[] ObiektPowiazanyID { get; set; }
    }
}
