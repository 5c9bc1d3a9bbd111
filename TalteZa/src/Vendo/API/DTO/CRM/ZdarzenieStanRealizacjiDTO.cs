/*
 * Pairs an event's ID with its realization state: open 0, done 1, cancelled 2.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ZdarzenieStanRealizacjiDTO
    {
        public ZdarzenieStanRealizacji Stan { get; set; }
        public int ZdarzenieID { get; set; }
    }
}
