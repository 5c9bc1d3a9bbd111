/*
 * List query whose only added filter is a nullable ZdarzenieID, so null leaves it unset.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AnkietaDanePodstawoweZapytanieDTO : ListaZapytanieDTO
    {
        public int? ZdarzenieID { get; set; }
    }
}
