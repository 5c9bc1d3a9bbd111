namespace Vendo.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Wraps the array of currency rates returned for a query.
    /// </summary>
    public class KursyWalutDTO
    {
        public KursWalutyDTO[] Kursy { get; set; }
    }
}
