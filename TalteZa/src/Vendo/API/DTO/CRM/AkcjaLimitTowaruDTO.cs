/*
 * Quantity limit for one Towar within one Zlecenie. Both quantities are double rather than
 * decimal, so comparing them is subject to floating-point rounding.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AkcjaLimitTowaruDTO
    {
        public int ID { get; set; }
        public double IloscMaksymalna { get; set; }
        public double IloscObecna { get; set; }
        public int TowarID { get; set; }
        public int ZlecenieID { get; set; }
    }
}
