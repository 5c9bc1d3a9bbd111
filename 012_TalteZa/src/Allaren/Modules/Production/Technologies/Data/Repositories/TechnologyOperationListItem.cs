using Vendo.API.DTO.Produkcja;

namespace Allaren.Modules.Production.Technologies.Data.Repositories
{
    /// <summary>
    /// An operation of a technology as the list of operations shows it.
    /// </summary>
    public class TechnologyOperationListItem
    {
        public int? Id { get; set; }

        public int? Lp { get; set; }

        public string Nazwa { get; set; }

        public KKWNodType? TypOperacji { get; set; }

        public int? IloscOsob { get; set; }

        public decimal? Tpz { get; set; }

        public decimal? CzasProdukcji { get; set; }

        public decimal? QuantityCo { get; set; }

        public bool? RejestracjaPracownikow { get; set; }

        public bool? RejestracjaRBH { get; set; }

        public bool? RejestracjaStartStop { get; set; }

        public bool? RejestracjaTPZ { get; set; }
    }
}
