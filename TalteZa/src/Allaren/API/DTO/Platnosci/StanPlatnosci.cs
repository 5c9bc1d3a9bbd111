/*
 * All three names share value 1, so Enum.ToString on 1 may yield any one of them.
 */
namespace Allaren.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public enum StanPlatnosci
    {
        Anulowana = 1,
        Anulowany = Anulowana,
        Storno = Anulowana
    }
}
