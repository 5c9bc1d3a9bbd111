/*
 * Event kind with ID, Kod and Nazwa, plus a bool array and a string array of settings whose
 * positions have no names in this type.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ZdarzenieRodzajDTO
    {
        public int ID { get; set; }
        public string Kod { get; set; }
        public string Nazwa { get; set; }
        public bool[] UstawieniaLogiczne { get; set; }
        public string[] UstawieniaWartosciowe { get; set; }
    }
}
