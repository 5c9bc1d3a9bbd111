/*
 * Reference to a record by an optional ID.
 */
namespace Vendo.API.DTO
{
    using System;
    using System.Collections.Generic;

    public class SzukanyRekordDTO
    {
        public int? ID { get; set; }
    }
}
