namespace Vendo.API.DTO.Interfejsy.Raporty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Debt report query for one client, given as a SzukanyRekordDTO.
    /// </summary>
    public class RaportZadluzeniaZapytanieDTO : ListaZapytanieDTO
    {
        public SzukanyRekordDTO Klient { get; set; }
    }
}
