/*
 * Four members: BMP is 0, Foto 1, Plik 2 and U 3, with BMP as the default.
 */
namespace Allaren.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    public enum PlikObiektuTyp
    {
        BMP,
        Foto,
        Plik,
        U
    }
}
