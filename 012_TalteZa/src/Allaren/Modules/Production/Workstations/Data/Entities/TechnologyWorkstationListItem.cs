
namespace Allaren.Modules.Production.Workstations.Data.Entities
{
    /// <summary>
    /// A workstation of a technology's operation as the list of workstations shows it.
    /// </summary>
    public class TechnologyWorkstationListItem
    {
        public int? Id { get; set; }

        public int? OperacjaID { get; set; }

        public string OperacjaNazwa { get; set; }

        public int? OperacjaLp { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public decimal? Efficiency { get; set; }

        public decimal? Tpz { get; set; }

        public decimal? PersonelCount { get; set; }
    }
}
