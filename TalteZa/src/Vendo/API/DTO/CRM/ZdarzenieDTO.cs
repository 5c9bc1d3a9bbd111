/*
 * Event as read. Related records come both as IDs and as flat text: KlientID with KlientKod and
 * KlientNazwa, Wlasciciel with WlascicielNazwa, and ZlecenieID with ZlecenieNumer and ZlecenieTyp.
 * StanRealizacji is a ZdarzenieStanRealizacji, whose synonyms map onto the three values 0, 1 and
 * 2. ID, LP, RodzajID and WpisujacyID are non-nullable ints.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class ZdarzenieDTO
    {
        public DateTime? DataCzasRozpoczecia { get; set; }
        public DateTime? DataCzasTerminZakonczenia { get; set; }
        public DateTime? DataCzasUtworzenia { get; set; }
        public DateTime? DataCzasZakonczenia { get; set; }
        public bool? Dynamiczne { get; set; }
        public int ID { get; set; }
        public int? KlientID { get; set; }
        public string KlientKod { get; set; }
        public string KlientNazwa { get; set; }
        public int LP { get; set; }
        public string LpPrefix { get; set; }
        public bool MailCzyWiadomoscOdczytana { get; set; }
        public int? MailID { get; set; }
        public string Miejsce { get; set; }
        public string Numer { get; set; }
        public string Opis { get; set; }
        public int? OsobaKlientaID { get; set; }
        public int? PlanowanyCzasTrwaniaWMinutach { get; set; }
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
        public int? Priorytet { get; set; }
        /// <summary>
        /// Decimal hours value, nullable, so it is absent rather than zero when missing.
        /// </summary>
        public decimal? RbhZdarzeniaDziesietnie { get; set; }
        public int RodzajID { get; set; }
        public int? SprawaID { get; set; }
        public ZdarzenieStanRealizacji StanRealizacji { get; set; }
        public string Temat { get; set; }
        public PracownikLubGrupa Wlasciciel { get; set; }
        public string WlascicielNazwa { get; set; }
        public int WpisujacyID { get; set; }
        public int? ZdarzenieNadrzedneID { get; set; }
        public bool ZdarzenieWystepujeWStrukturzeZlecenia { get; set; }
        public int? ZlecenieID { get; set; }
        /// <summary>
        /// A nullable int, not the eTypZlecenia enum.
        /// </summary>
        public int? ZlecenieTyp { get; set; }
        public string ZlecenieNumer { get; set; }
    }
}
