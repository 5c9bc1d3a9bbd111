namespace Vendo.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    // Two kinds under the names the callers use: a file (Plik, File, kPlik, Attachment: an e-mail's file) and a record
    // (Obiekt, kRekordDanych).
    public enum ZalacznikTyp
    {
        Plik = 0,
        Attachment = 0,
        File = 0,
        kPlik = 0,
        Obiekt = 1,
        kRekordDanych = 1
    }
}
