/*
 * Maps one row of main.tb_technology_operation, an operation within a technology, to a logic
 * entity. TechnologiaID ties it to its technology, and Lp gives its place in that technology's
 * sequence. TypOperacji tells a normal operation from a cooperation, and DomyslnyKooperantID holds
 * the default cooperant that the cooperant list shows for cooperation operations. The remaining
 * columns hold times, costs and nullable control and registration flags.
 * TechnologyOperationListItem inherits these mappings, so the operation list reads the same
 * columns.
 */
using Vendo.API.DTO;
using Vendo.API.DTO.Produkcja;
using ELMEVEX.Data.DB.Entity.Schema;

namespace Allaren.Modules.Production.Technologies.Data.Entities
{
    /// <summary>
    /// An operation of a technology (in its sequence Lp): a normal operation or a cooperation, with its times, costs and what is registered.
    /// </summary>
    [Table("tb_technology_operation", Schema = "main")]
    public class TechnologyOperation : LogicEntity, ILogicEntity
    {
        /// <summary>
        /// Marked as not generated by the database, so a new operation needs its Id set before it
        /// is saved.
        /// </summary>
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int? Id { get; set; }

        /// <summary>
        /// This column is not nullable, so an operation with no technology id set holds 0. The
        /// operation list and the Lp numbering both select by this value.
        /// </summary>
        [Column("technologia_id")]
        public int TechnologiaID { get; set; }

        [Column("technology_operation_id")]
        public int? TechnologyOperationId { get; set; }

        [Column("tech_sequence_id")]
        public int? TechSequenceId { get; set; }

        /// <summary>
        /// Position in the technology's sequence. The operation repository fills a null Lp with one
        /// more than the highest Lp of the same technology, and the lists sort by Lp with nulls
        /// first.
        /// </summary>
        [Column("lp")]
        public int? Lp { get; set; }

        [Column("nazwa")]
        public string Nazwa { get; set; }

        [Column("description")]
        public string Description { get; set; }

        /// <summary>
        /// Only Kooperacja operations that have a default cooperant appear in the cooperant list.
        /// </summary>
        [Column("typ_operacji")]
        public KKWNodType? TypOperacji { get; set; }

        [Column("unit_id")]
        public int? UnitId { get; set; }

        [Column("domyslne_stanowisko_id")]
        public int? DomyslneStanowiskoID { get; set; }

        /// <summary>
        /// The cooperant list looks this id up in tb_client to show the cooperant's name.
        /// </summary>
        [Column("domyslny_kooperant_id")]
        public int? DomyslnyKooperantID { get; set; }

        [Column("ilosc_osob")]
        public int? IloscOsob { get; set; }

        [Column("tpz")]
        public decimal? Tpz { get; set; }

        [Column("czas_produkcji")]
        public decimal? CzasProdukcji { get; set; }

        [Column("czas_realizacji_kooperacji")]
        public decimal? CzasRealizacjiKooperacji { get; set; }

        [Column("wydajnosc")]
        public decimal? Wydajnosc { get; set; }

        [Column("procent_brakow")]
        public decimal? ProcentBrakow { get; set; }

        [Column("zaangazowanie_pracownikow")]
        public decimal? ZaangazowaniePracownikow { get; set; }

        [Column("koszt_akordu")]
        public decimal? KosztAkordu { get; set; }

        [Column("koszt_kooperacji")]
        public decimal? KosztKooperacji { get; set; }

        [Column("koszt_pracy")]
        public decimal? KosztPracy { get; set; }

        [Column("koszt_stanowiska")]
        public decimal? KosztStanowiska { get; set; }

        [Column("usluga_pod_zw_id")]
        public int? UslugaPodZWID { get; set; }

        [Column("usluga_pod_zw_ilosc_licznik")]
        public decimal? UslugaPodZWIloscLicznik { get; set; }

        [Column("usluga_pod_zw_ilosc_mianownik")]
        public decimal? UslugaPodZWIloscMianownik { get; set; }

        [Column("usluga_pod_zw_ilosc_wspolczynnik")]
        public decimal? UslugaPodZWIloscWspolczynnik { get; set; }

        /// <summary>
        /// This flag and the Kontrola and Rejestracja flags below are bool?, so an unset flag stays
        /// null rather than false. Code that reads them must choose how to treat null.
        /// </summary>
        [Column("operacja_z_przeniesieniem_na_magazyn")]
        public bool? OperacjaZPrzeniesieniemNaMagazyn { get; set; }

        [Column("kontrola_ilosci_dobrych")]
        public bool? KontrolaIlosciDobrych { get; set; }

        [Column("kontrola_ilosci_do_weryfikacji")]
        public bool? KontrolaIlosciDoWeryfikacji { get; set; }

        [Column("kontrola_ilosci_brakow_naprawialnych")]
        public bool? KontrolaIlosciBrakowNaprawialnych { get; set; }

        [Column("kontrola_ilosci_brakow_nienaprawialnych")]
        public bool? KontrolaIlosciBrakowNienaprawialnych { get; set; }

        [Column("rejestracja_ilosci_dobrych")]
        public bool? RejestracjaIlosciDobrych { get; set; }

        [Column("rejestracja_ilosci_do_weryfikacji")]
        public bool? RejestracjaIlosciDoWeryfikacji { get; set; }

        [Column("rejestracja_ilosci_brakow_naprawialnych")]
        public bool? RejestracjaIlosciBrakowNaprawialnych { get; set; }

        [Column("rejestracja_ilosci_brakow_nienaprawialnych")]
        public bool? RejestracjaIlosciBrakowNienaprawialnych { get; set; }

        [Column("rejestracja_pracownikow")]
        public bool? RejestracjaPracownikow { get; set; }

        [Column("rejestracja_rbh")]
        public bool? RejestracjaRBH { get; set; }

        [Column("rejestracja_stanowisk")]
        public bool? RejestracjaStanowisk { get; set; }

        [Column("rejestracja_start_stop")]
        public bool? RejestracjaStartStop { get; set; }

        [Column("rejestracja_tpz")]
        public bool? RejestracjaTPZ { get; set; }

        /// <summary>
        /// Fixed code for operations, next to the codes of the technology and the material.
        /// </summary>
        public override TypDanychRekordu GetDataType()
        {
            return unchecked((TypDanychRekordu)(-111));
        }

        /// <summary>
        /// Returns Nazwa, which can be null. The cooperant and material lists also show Nazwa as
        /// the operation's name.
        /// </summary>
        public override string ToString()
        {
            return Nazwa;
        }
    }
}
