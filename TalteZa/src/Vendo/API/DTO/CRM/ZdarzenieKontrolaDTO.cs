/*
 * Wrapper that holds one ZdarzenieDTO as Kontrola.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ZdarzenieKontrolaDTO
    {
        public ZdarzenieDTO Kontrola { get; set; }
    }
}
