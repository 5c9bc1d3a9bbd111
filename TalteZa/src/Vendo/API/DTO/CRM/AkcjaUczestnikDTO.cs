/*
 * Links one KlientID to one ZlecenieID under its own ID. All three are non-nullable ints.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AkcjaUczestnikDTO
    {
        public int ID { get; set; }
        public int ZlecenieID { get; set; }
        public int KlientID { get; set; }
    }
}
