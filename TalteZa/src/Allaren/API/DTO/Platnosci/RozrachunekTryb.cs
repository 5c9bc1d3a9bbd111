/*
 * Two members: Nierozliczone is 0 and the default, and Rozrachunek is 1.
 */
namespace Allaren.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public enum RozrachunekTryb
    {
        Nierozliczone,
        Rozrachunek
    }
}
