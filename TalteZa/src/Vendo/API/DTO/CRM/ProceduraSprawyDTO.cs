/*
 * Record with ID, Kod and Nazwa, the same three fields that ZdarzenieRodzajDTO begins with.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ProceduraSprawyDTO
    {
        public int ID { get; set; }
        public string Kod { get; set; }
        public string Nazwa { get; set; }
    }
}
