/*
 * Transfer record in which every value-type member is nullable, so an absent value stays null
 * rather than becoming zero or a default. StanRealizacji and Typ use TalteZa.Entities enums, and
 * PolaUzytkownika is an array of PoleUzytkownikaWartoscDTO.
 */
namespace Vendo.API.DTO.Bazowe
{
    using System;
    using System.Collections.Generic;

    public class ZlecenieDTO
    {
        public DateTime? DataCzasRozpoczecia { get; set; }
        public int? ID { get; set; }
        public string Klient1Nazwa { get; set; }
        public string MiejsceWyk { get; set; }
        public string Opis { get; set; }
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
        public string PracownikImieNazwisko { get; set; }
        public TalteZa.Entities.OrderRealizationState? StanRealizacji { get; set; }
        public int? StatusID { get; set; }
        public string StatusNazwa { get; set; }
        public TalteZa.Entities.EOrderType? Typ { get; set; }
        public string ZlecenieNumer { get; set; }
        public int? Klient1ID { get; set; }
    }
}
