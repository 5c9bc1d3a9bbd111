/*
 * Employee summary: ID, login, first name and surname as separate strings.
 */
namespace Vendo.API.DTO.Pracownicy
{
    using System;
    using System.Collections.Generic;

    public class Pracownik2DTO
    {
        public int ID { get; set; }
        public string Imie { get; set; }
        public string Login { get; set; }
        public string Nazwisko { get; set; }
    }
}
