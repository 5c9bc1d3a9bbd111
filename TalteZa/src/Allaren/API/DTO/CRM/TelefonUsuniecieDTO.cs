/*
 * Holds only a TIDDTO ObiektPowiazany, the same shape as AdresEmailUsuniecieDTO.
 */
namespace Allaren.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class TelefonUsuniecieDTO
    {
        public TIDDTO ObiektPowiazany { get; set; }
    }
}
