/*
 * Two view contexts: CP is 0 and LG is 1.
 */
namespace Vendo.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public enum TalteZaWidokKontekst
    {
        CP,
        LG
    }
}
