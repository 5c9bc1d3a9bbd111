/*
 * Full client record as read. Beside its own commercial settings it holds the ID and the flat
 * name, address, postcode, city and NIP of a separate Odbiorca and Platnik. The Platnik settings
 * are nullable where the client's own equivalents are not, so null there marks an absent value
 * rather than zero. Contact data appears twice: as single Email and Telefon strings, and as arrays
 * of AdresEmailDTO and TelefonDTO.
 */
namespace Vendo.API.DTO.CRM
{
    using System;
    using System.Collections.Generic;

    public class KlientDTO
    {
        /// <summary>
        /// The client alone has a structured AdresDTO; the Odbiorca and Platnik have only flat
        /// string fields.
        /// </summary>
        public AdresDTO Adres { get; set; }
        public AdresEmailDTO[] AdresyEmail { get; set; }
        public bool Certyfikowany { get; set; }
        public DokumentTozsamosciDTO DokumentTozsamosci { get; set; }
        public OgolnaEksportowosc DomyslnaEksportowosc { get; set; }
        public int DomyslnaWalutaID { get; set; }
        public string Email { get; set; }
        public int FormaPlatnosciID { get; set; }
        public int GrupaCenID { get; set; }
        public int ID { get; set; }
        public string Imie { get; set; }
        public string Kod { get; set; }
        /// <summary>
        /// LimitDoWykorzystania, LimitKredytowy and Zadluzenie are non-nullable decimals, so an
        /// unset value reads as 0.
        /// </summary>
        public decimal LimitDoWykorzystania { get; set; }
        public decimal LimitKredytowy { get; set; }
        public string Nazwa { get; set; }
        public string Nazwisko { get; set; }
        public string Nip { get; set; }
        public string OdbiorcaAdres { get; set; }
        public int OdbiorcaID { get; set; }
        public string OdbiorcaKodPocztowy { get; set; }
        public string OdbiorcaMiasto { get; set; }
        public string OdbiorcaNazwa { get; set; }
        public string OdbiorcaNip { get; set; }
        public int OkresSplaty { get; set; }
        public string Opis { get; set; }
        public string PlatnikAdres { get; set; }
        public int? PlatnikDomyslnaWalutaID { get; set; }
        public int? PlatnikFormaPlatnosciID { get; set; }
        public int? PlatnikGrupaCenID { get; set; }
        /// <summary>
        /// PlatnikID and OdbiorcaID are non-nullable ints, so a missing party shows as 0. The
        /// Platnik settings that follow use null instead.
        /// </summary>
        public int PlatnikID { get; set; }
        public string PlatnikKodPocztowy { get; set; }
        public string PlatnikMiasto { get; set; }
        public string PlatnikNazwa { get; set; }
        public string PlatnikNip { get; set; }
        public int? PlatnikOkresSplaty { get; set; }
        public int? PlatnikRodzajKlientaID { get; set; }
        public decimal? PlatnikUpust { get; set; }
        /// <summary>
        /// Holds the same PoleUzytkownikaWartoscDTO element type that ZdarzenieDTO uses.
        /// </summary>
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
        public int PracownikOpiekunID { get; set; }
        public int PracownikZnalazlID { get; set; }
        public string Regon { get; set; }
        public int RodzajKlientaID { get; set; }
        /// <summary>
        /// Nullable KlientTyp, unlike the non-nullable ID fields around it.
        /// </summary>
        public KlientTyp? StatusKlienta { get; set; }
        public string StronaWWW { get; set; }
        public string Telefon { get; set; }
        public TelefonDTO[] Telefony { get; set; }
        public decimal? Upust { get; set; }
        public decimal Zadluzenie { get; set; }
    }
}
