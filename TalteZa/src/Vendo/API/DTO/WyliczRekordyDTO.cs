/*
 * List query naming one record type in TypDanych.
 */
namespace Vendo.API.DTO
{
    using System;
    using System.Collections.Generic;

    public class WyliczRekordyDTO : ListaZapytanieDTO
    {
        public TypDanychRekordu TypDanych { get; set; }
    }
}
