/*
 * Holds only a TIDDTO reference, ObiektPowiazany; TelefonUsuniecieDTO has the identical shape.
 */
namespace Allaren.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class AdresEmailUsuniecieDTO
    {
        public TIDDTO ObiektPowiazany { get; set; }
    }
}
