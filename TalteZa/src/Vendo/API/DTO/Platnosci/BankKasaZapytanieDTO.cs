/*
 * List query narrowing entries by IDs and by kinds from eTypBankKasa.
 */
namespace Vendo.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public class BankKasaZapytanieDTO : ListaZapytanieDTO
    {
        public int[] ID { get; set; }
        public eTypBankKasa[] Typy { get; set; }
    }
}
