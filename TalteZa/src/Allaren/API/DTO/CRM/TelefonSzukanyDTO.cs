/*
 * Holds a NumerZnormalizowany string and an array of TypDanychRekordu values, both null until set.
 */
namespace Allaren.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class TelefonSzukanyDTO
    {
        public string NumerZnormalizowany { get; set; }
        public TypDanychRekordu[] TypyDanych { get; set; }
    }
}
