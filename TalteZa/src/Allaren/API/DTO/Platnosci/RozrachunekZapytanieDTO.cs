/*
 * Extends ListaZapytanieDTO with an int array KlientID and a Tryb that defaults to Nierozliczone.
 */
namespace Allaren.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public class RozrachunekZapytanieDTO : ListaZapytanieDTO
    {
        public int[] KlientID { get; set; }
        public RozrachunekTryb Tryb { get; set; }
    }
}
