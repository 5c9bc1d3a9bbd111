/*
 * Change for one event: a ZmianaTyp, a PriorytetTyp and an int Argument. An unset ZmianaTyp is
 * DostosujDoNajnizszego.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ZdarzeniePriorytetZmianaDTO
    {
        public int Argument { get; set; }
        public ZdarzeniePriorytetTyp PriorytetTyp { get; set; }
        public int ZdarzenieID { get; set; }
        public ZdarzeniePriorytetZmianaTyp ZmianaTyp { get; set; }
    }
}
