namespace Vendo.API.DTO
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// List query extended for synchronization: a flag, the last sync time and the IDs already
    /// synchronized.
    /// </summary>
    public class ListaDostosowanaZapytanieDTO : ListaZapytanieDTO
    {
        public bool CzySynchronizacja { get; set; }
        public DateTime? OstatniaSynchronizacjaDataCzas { get; set; }
        public int[] ZsynchronizawaneID { get; set; }
    }
}
