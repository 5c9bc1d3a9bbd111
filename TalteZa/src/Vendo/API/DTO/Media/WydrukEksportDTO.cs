/*
 * Request naming, by its TIDDTO, the record whose printout is exported.
 */
namespace Vendo.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    public class WydrukEksportDTO
    {
        public TIDDTO ObiektTID { get; set; }
    }
}
