/*
 * Settings for one event kind: whether a signature control is used.
 */
namespace Vendo.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public class TalteZaRodzajZdarzeniaUstawieniaDTO
    {
        public int RodzajZdarzenia { get; set; }
        public bool UzywajKontrolkiPodpisu { get; set; }
    }
}
