/*
 * List query keyed by a single employee ID.
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class PracownikGrupaZapytanieDTO : ListaZapytanieDTO
    {
        public int PracownikID { get; set; }
    }
}
