/*
 * List query for user dictionaries picked by their IDs.
 */
namespace Vendo.API.DTO.PolaUzytkownika
{
    using System;
    using System.Collections.Generic;

    public class SlownikUzytkownikaZapytanieDTO : ListaZapytanieDTO
    {
        public int[] SlownikID { get; set; }
    }
}
