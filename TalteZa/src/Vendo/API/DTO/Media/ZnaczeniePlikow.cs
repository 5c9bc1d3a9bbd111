/*
 * File kinds numbered 0 to 4; PLUjemny is another name for Zalacznik (1), so ZalacznikDokumentu,
 * which follows it, is 2.
 */
namespace Vendo.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    public enum ZnaczeniePlikow
    {
        KontrahentLogo,
        Zalacznik,
        PLUjemny = Zalacznik,
        ZalacznikDokumentu,
        Zdjecie,
        TowaryZdjecieOpis
    }
}
