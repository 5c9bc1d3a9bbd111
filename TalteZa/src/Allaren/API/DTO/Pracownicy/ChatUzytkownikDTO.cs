/*
 * Holds an ID, a NazwiskoImie string and one boolean flag that is false unless set.
 */
namespace Allaren.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class ChatUzytkownikDTO
    {
        public bool AktualnieZalogowanyAllarenPhone { get; set; }
        public int ID { get; set; }
        public string NazwiskoImie { get; set; }
    }
}
