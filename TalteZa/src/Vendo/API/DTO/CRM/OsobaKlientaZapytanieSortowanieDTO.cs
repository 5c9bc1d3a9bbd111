/*
 * Wraps one OsobaKlientaZapytanieSortowanie field and has no direction flag.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class OsobaKlientaZapytanieSortowanieDTO
    {
        public OsobaKlientaZapytanieSortowanie Pole { get; set; }
    }
}
