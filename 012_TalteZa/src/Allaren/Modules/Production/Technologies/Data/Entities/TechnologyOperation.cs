using Vendo.API.DTO;
using Vendo.API.DTO.Produkcja;

namespace Allaren.Modules.Production.Technologies.Data.Entities
{
    /// <summary>
    /// An operation of a technology (in its sequence Lp): a normal operation or a cooperation, with its times, costs and what is registered.
    /// </summary>
    public class TechnologyOperation : LogicEntity, ILogicEntity
    {
        public int? Id { get; set; }

        public int TechnologiaID { get; set; }

        public int? TechnologyOperationId { get; set; }

        public int? TechSequenceId { get; set; }

        public int? Lp { get; set; }

        public string Nazwa { get; set; }

        public string Description { get; set; }

        public KKWNodType? TypOperacji { get; set; }

        public int? UnitId { get; set; }

        public int? DomyslneStanowiskoID { get; set; }

        public int? DomyslnyKooperantID { get; set; }

        public int? IloscOsob { get; set; }

        public decimal? Tpz { get; set; }

        public decimal? CzasProdukcji { get; set; }

        public decimal? CzasRealizacjiKooperacji { get; set; }

        public decimal? Wydajnosc { get; set; }

        public decimal? ProcentBrakow { get; set; }

        public decimal? ZaangazowaniePracownikow { get; set; }

        public decimal? KosztAkordu { get; set; }

        public decimal? KosztKooperacji { get; set; }

        public decimal? KosztPracy { get; set; }

        public decimal? KosztStanowiska { get; set; }

        public int? UslugaPodZWID { get; set; }

        public decimal? UslugaPodZWIloscLicznik { get; set; }

        public decimal? UslugaPodZWIloscMianownik { get; set; }

        public decimal? UslugaPodZWIloscWspolczynnik { get; set; }

        public bool? OperacjaZPrzeniesieniemNaMagazyn { get; set; }

        public bool? KontrolaIlosciDobrych { get; set; }

        public bool? KontrolaIlosciDoWeryfikacji { get; set; }

        public bool? KontrolaIlosciBrakowNaprawialnych { get; set; }

        public bool? KontrolaIlosciBrakowNienaprawialnych { get; set; }

        public bool? RejestracjaIlosciDobrych { get; set; }

        public bool? RejestracjaIlosciDoWeryfikacji { get; set; }

        public bool? RejestracjaIlosciBrakowNaprawialnych { get; set; }

        public bool? RejestracjaIlosciBrakowNienaprawialnych { get; set; }

        public bool? RejestracjaPracownikow { get; set; }

        public bool? RejestracjaRBH { get; set; }

        public bool? RejestracjaStanowisk { get; set; }

        public bool? RejestracjaStartStop { get; set; }

        public bool? RejestracjaTPZ { get; set; }

        public override TypDanychRekordu GetDataType()
        {
            return unchecked((TypDanychRekordu)(-111));
        }

        public override string ToString()
        {
            return Nazwa;
        }
    }
}
