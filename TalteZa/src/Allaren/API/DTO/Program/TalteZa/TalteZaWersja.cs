/*
 * Its single member, Stable, is 0, equal to the type's default.
 */
namespace Allaren.API.DTO.Program.TalteZa
{
    using System;
    using System.Collections.Generic;

    public enum TalteZaWersja
    {
        Stable
    }
}
