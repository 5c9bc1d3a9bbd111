namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Currency rate query naming currencies as SzukanyRekordDTO entries.
    /// </summary>
    public class KursyWalutZapytanieDTO : ListaZapytanieDTO
    {
        public SzukanyRekordDTO[] Waluty { get; set; }
    }
}
