/*
 * Request to set status StatusID, with a description, on record ObiektID of type TypDanych.
 */
namespace Vendo.API.DTO.Statusy
{
    using System;
    using System.Collections.Generic;

    public class StatusUstawienieDTO
    {
        public int ObiektID { get; set; }
        public string Opis { get; set; }
        public int StatusID { get; set; }
        public TypDanychRekordu TypDanych { get; set; }
    }
}
