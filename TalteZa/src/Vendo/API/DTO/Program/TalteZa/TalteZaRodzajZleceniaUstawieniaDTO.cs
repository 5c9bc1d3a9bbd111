/*
 * Settings for one order kind, holding only its number.
 */
namespace Vendo.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public class TalteZaRodzajZleceniaUstawieniaDTO
    {
        public int RodzajZlecenia { get; set; }
    }
}
