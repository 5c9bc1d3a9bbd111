/*
 * Pairs a required int ID with nullable dates and ids, Opis and PolaUzytkownika. Unlike
 * ProcesNowyDTO, it carries PolaUzytkownika and lacks RodzajID.
 */
namespace Allaren.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ProcesAktualizacjaDTO
    {
        public DateTime? DataCzasRozpoczecia { get; set; }
        public DateTime? DataTerminZakonczenia { get; set; }
        public int ID { get; set; }
        public int? KlientID { get; set; }
        public int? OdpowiedzialnyID { get; set; }
        public string Opis { get; set; }
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
        public int? PracownikID { get; set; }
        public int? RodzajProcesuID { get; set; }
    }
}
