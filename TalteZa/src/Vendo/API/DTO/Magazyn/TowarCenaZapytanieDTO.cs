namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Product price query over product IDs, with an active flag and sync options.
    /// </summary>
    public class TowarCenaZapytanieDTO : ListaDostosowanaZapytanieDTO
    {
        public bool Aktywne { get; set; }
        public int[] Towary { get; set; }
    }
}
