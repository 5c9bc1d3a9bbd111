/*
 * Pairs a decimal Kurs with a RekordZNazwaDTO, Waluta.
 */
namespace Allaren.API.DTO.Magazyn
{
    using System;
    using System.Collections.Generic;

    public class KursWalutyDTO
    {
        public decimal Kurs { get; set; }
        public RekordZNazwaDTO Waluta { get; set; }
    }
}
