/*
 * Priority query for an array of event IDs. Both enums are non-nullable, so when unset they fall
 * back to Zdarzenie and ConvertedEventPriority.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ZdarzeniePriorytetZapytanieDTO : ListaZapytanieDTO
    {
        public ZdarzeniePriorytetDla PriorytetDla { get; set; }
        public ZdarzeniePriorytetTyp PriorytetTyp { get; set; }
        public int[] ZdarzeniaID { get; set; }
    }
}
