/*
 * Wraps one int ID and serves as the type of PlatnoscNowaDTO.Rejestr.
 */
namespace Allaren.API.DTO.Platnosci
{
    using System;
    using System.Collections.Generic;

    public class RejestrKasowoBankowySzukanyDTO
    {
        public int ID { get; set; }
    }
}
