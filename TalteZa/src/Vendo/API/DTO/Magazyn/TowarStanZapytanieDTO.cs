namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Stock query over product IDs, with a limit, an option to skip kits without stock, and sync
    /// options.
    /// </summary>
    public class TowarStanZapytanieDTO : ListaDostosowanaZapytanieDTO
    {
        public int Limit { get; set; }
        public bool PominKompletyBezStanu { get; set; }
        public int[] Towary { get; set; }
    }
}
