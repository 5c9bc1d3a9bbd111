/*
 * Holds three integer counts as settable properties; they are non-nullable, so each reads zero
 * until it is set.
 */
namespace Allaren.API.DTO.Serwis
{
    using System;
    using System.Collections.Generic;

    public class ZlecenieSerwisowePodsumowanieDTO
    {
        public int LiczbaAnulowanych { get; set; }
        public int LiczbaWRealizacji { get; set; }
        public int LiczbaWykonanych { get; set; }
    }
}
