/*
 * Two members: DataKKW is 0 and the default, and UtworzeniaKKW is 1.
 */
namespace Allaren.API.DTO.Produkcja
{
    using System;
    using System.Collections.Generic;

    public enum KKWDataTyp
    {
        DataKKW,
        UtworzeniaKKW
    }
}
