namespace Vendo.API.DTO.Media
{
    using System;
    using System.Collections.Generic;

    public enum ZalacznikTyp
    {
        Attachment,
        File,
        Obiekt,
        Plik,
        kPlik,
        kRekordDanych
    }
}
