namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Alternative unit query over product IDs, with synchronization options.
    /// </summary>
    public class TowarJednostkaAlternatywnaZapytanieDTO : ListaDostosowanaZapytanieDTO
    {
        public int[] Towary { get; set; }
    }
}
