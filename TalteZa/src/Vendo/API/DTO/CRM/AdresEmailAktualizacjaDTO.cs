/*
 * Update payload for an e-mail address. Unlike AdresEmailDTO, ID is nullable and the
 * ObiektPowiazany fields are absent.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AdresEmailAktualizacjaDTO
    {
        public string Adres { get; set; }
        public int? ID { get; set; }
        public string Uwagi { get; set; }
        public bool? ZgodaNaInformacjeHandlowe { get; set; }
        public bool? ZgodaNaKomunikatyINewslettery { get; set; }
    }
}
