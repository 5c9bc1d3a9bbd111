/*
 * Holds only an optional ID, one field fewer than KlientSzukanyDTO, which also has NIP.
 */
namespace Allaren.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class KlientSzukanyZRachunkiemBankowymDTO
    {
        public int? ID { get; set; }
    }
}
