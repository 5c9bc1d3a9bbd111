/*
 * A client group as the API sends it: ID, name and nullable parent group ID.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class KlientGrupaDTO
    {
        public int ID { get; set; }
        public string Nazwa { get; set; }
        public int? RodzicID { get; set; }
    }
}
