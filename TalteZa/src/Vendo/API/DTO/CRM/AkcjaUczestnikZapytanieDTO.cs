/*
 * Query based on ListaDostosowanaZapytanieDTO that adds a KlienciID array filter.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AkcjaUczestnikZapytanieDTO : ListaDostosowanaZapytanieDTO
    {
        public int[] KlienciID { get; set; }
    }
}
