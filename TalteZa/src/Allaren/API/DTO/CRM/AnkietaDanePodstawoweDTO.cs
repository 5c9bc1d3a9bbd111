/*
 * Holds only ID, Nazwa and SzablonID, a subset of the fields in AnkietaDTO.
 */
namespace Allaren.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AnkietaDanePodstawoweDTO
    {
        public int ID { get; set; }
        public string Nazwa { get; set; }
        public int SzablonID { get; set; }
    }
}
