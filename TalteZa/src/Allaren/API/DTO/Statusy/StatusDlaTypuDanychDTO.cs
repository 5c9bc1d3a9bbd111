/*
 * A plain data carrier with three integer properties and the string Nazwa; the integers default to
 * zero and Nazwa to null.
 */
namespace Allaren.API.DTO.Statusy
{
    using System;
    using System.Collections.Generic;

    public class StatusDlaTypuDanychDTO
    {
        public int ID { get; set; }
        public int Lp { get; set; }
        public string Nazwa { get; set; }
        public int RodzajID { get; set; }
    }
}
