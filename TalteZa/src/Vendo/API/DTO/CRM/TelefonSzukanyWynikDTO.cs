/*
 * Phone search hit. It uses Id casing, and ObiektPowiazanyTyp and Typ are nullable ints rather
 * than TypDanychRekordu.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class TelefonSzukanyWynikDTO
    {
        public int Id { get; set; }
        public string Nazwa { get; set; }
        public int? ObiektPowiazanyId { get; set; }
        public string ObiektPowiazanyNazwa { get; set; }
        public int? ObiektPowiazanyTyp { get; set; }
        public int? Typ { get; set; }
    }
}
