/*
 * List query for the user fields defined for one record type.
 */
namespace Vendo.API.DTO.PolaUzytkownika
{
    using System;
    using System.Collections.Generic;

    public class PoleUzytkownikaZapytanieDTO : ListaZapytanieDTO
    {
        public TypDanychRekordu TypDanych { get; set; }
    }
}
