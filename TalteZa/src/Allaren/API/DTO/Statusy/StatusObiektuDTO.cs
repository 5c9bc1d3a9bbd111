/*
 * Pairs an integer ObiektID with a StatusDTO and a TypDanychRekordu value as settable properties,
 * with no logic.
 */
namespace Allaren.API.DTO.Statusy
{
    using System;
    using System.Collections.Generic;

    public class StatusObiektuDTO
    {
        public int ObiektID { get; set; }
        public StatusDTO Status { get; set; }
        public TypDanychRekordu TypDanych { get; set; }
    }
}
