/*
 * Holds a non-nullable int ID plus two optional dates, five nullable int ids, Opis and
 * PolaUzytkownika. It matches ZlecenieProdukcyjneNoweDTO plus ID and PolaUzytkownika.
 */
namespace Allaren.API.DTO.Produkcja
{
    using System;
    using System.Collections.Generic;

    public class ZlecenieProdukcyjneAktualizacjaDTO
    {
        /// <summary>
        /// Every field except ID is nullable or a reference, so any of them can arrive as null.
        /// </summary>
        public DateTime? DataCzasRozpoczecia { get; set; }
        public DateTime? DataTerminZakonczenia { get; set; }
        public int ID { get; set; }
        public int? OdbiorcaID { get; set; }
        public int? OdpowiedzialnyID { get; set; }
        public string Opis { get; set; }
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
        public int? PracownikID { get; set; }
        public int? RodzajID { get; set; }
        public int? RodzajZleceniaID { get; set; }
    }
}
