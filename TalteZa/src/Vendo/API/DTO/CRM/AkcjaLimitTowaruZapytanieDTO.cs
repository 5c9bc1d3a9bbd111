/*
 * Query based on ListaDostosowanaZapytanieDTO that adds a TowaryID array filter.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AkcjaLimitTowaruZapytanieDTO : ListaDostosowanaZapytanieDTO
    {
        public int[] TowaryID { get; set; }
    }
}
