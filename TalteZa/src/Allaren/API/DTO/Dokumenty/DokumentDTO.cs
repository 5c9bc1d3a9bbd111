/*
 * Carries a full Dokument record as plain settable properties with no logic. It holds dates, ids,
 * two Klient groups, numbering fields, currency, totals and the Pozycje array. Value-type fields
 * default to 0, false or DateTime.MinValue, so only the nullable ones can show that a value is
 * absent.
 */
namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class DokumentDTO
    {
        public DateTime Data1 { get; set; }
        public DateTime Data2 { get; set; }
        public DateTime? Data3 { get; set; }
        public DateTime DataPlatnosci { get; set; }
        public int FormaPlatnosciID { get; set; }
        public int GrupaCenID { get; set; }
        public int HandlowiecID { get; set; }
        public int ID { get; set; }
        /// <summary>
        /// Klient1 is described by four properties (Adres, a nullable ID, Nazwa and Nip), and
        /// Klient2 mirrors them.
        /// </summary>
        public AdresDTO Klient1Adres { get; set; }
        public int? Klient1ID { get; set; }
        public string Klient1Nazwa { get; set; }
        public string Klient1Nip { get; set; }
        public AdresDTO Klient2Adres { get; set; }
        public int? Klient2ID { get; set; }
        public string Klient2Nazwa { get; set; }
        public string Klient2Nip { get; set; }
        public bool LiczenieVatProstaSuma { get; set; }
        public int? Magazyn2ID { get; set; }
        public int MagazynID { get; set; }
        /// <summary>
        /// Numer and Rok are nullable, while NumerPelny, Prefix and Seria are separate strings; no
        /// code in this type builds one from the others.
        /// </summary>
        public int? Numer { get; set; }
        public string NumerObcy { get; set; }
        public string NumerPelny { get; set; }
        public string NumerZamowienia { get; set; }
        public int OddzialID { get; set; }
        public string Opis { get; set; }
        public PoleUzytkownikaWartoscDTO[] PolaUzytkownika { get; set; }
        public string Prefix { get; set; }
        public int? RealizacjaPrzez { get; set; }
        public int RodzajID { get; set; }
        public int? Rok { get; set; }
        public string Seria { get; set; }
        public int StatusID { get; set; }
        public int WalutaID { get; set; }
        public string WalutaKod { get; set; }
        /// <summary>
        /// The three totals are independent decimals, and no code in this type computes one from
        /// another.
        /// </summary>
        public decimal WartoscBrutto { get; set; }
        public decimal WartoscNetto { get; set; }
        public decimal WartoscVat { get; set; }
        public bool WystawionyOdBrutto { get; set; }
        public bool Zamkniety { get; set; }
        public decimal Zaplacono { get; set; }
        public DokumentPozycjaDTO[] Pozycje { get; set; }
    }
}
