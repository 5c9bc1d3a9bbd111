/*
 * VAT rate: percentage as a decimal and a rate type.
 */
namespace Vendo.API.DTO
{
    using System;
    using System.Collections.Generic;

    public class StawkaVATDTO
    {
        public decimal Procent { get; set; }
        public TypVATu Typ { get; set; }
    }
}
