/*
 * One bank or cash entry: optional ID, code, name, kind from eTypBankKasa, and whether it is the
 * default.
 */
namespace Vendo.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public class BankKasaDTO
    {
        public bool Domyslny { get; set; }
        public int? ID { get; set; }
        public string Kod { get; set; }
        public string Nazwa { get; set; }
        public eTypBankKasa Typ { get; set; }
    }
}
