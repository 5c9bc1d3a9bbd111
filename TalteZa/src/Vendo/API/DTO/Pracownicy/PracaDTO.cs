/*
 * Work entry linked to a record by an optional type code and ID.
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class PracaDTO
    {
        public int? ObiektPowiazanyDataType { get; set; }
        public int? ObiektPowiazanyID { get; set; }
    }
}
