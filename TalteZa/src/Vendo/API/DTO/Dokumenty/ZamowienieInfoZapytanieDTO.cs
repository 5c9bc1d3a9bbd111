namespace Vendo.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Order info query naming its documents as SzukanyRekordDTO entries.
    /// </summary>
    public class ZamowienieInfoZapytanieDTO : ListaZapytanieDTO
    {
        public SzukanyRekordDTO[] Dokumenty { get; set; }
    }
}
