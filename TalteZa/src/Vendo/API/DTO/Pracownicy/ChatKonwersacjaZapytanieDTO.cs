/*
 * List query for one conversation, picked by its ID.
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class ChatKonwersacjaZapytanieDTO : ListaZapytanieDTO
    {
        public int ID { get; set; }
    }
}
