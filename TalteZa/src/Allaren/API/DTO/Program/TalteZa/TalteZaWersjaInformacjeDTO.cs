/*
 * Pairs a NumerWersji string with a CzyWymagana flag that is false unless set.
 */
namespace Allaren.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public class TalteZaWersjaInformacjeDTO
    {
        public bool CzyWymagana { get; set; }
        public string NumerWersji { get; set; }
    }
}
