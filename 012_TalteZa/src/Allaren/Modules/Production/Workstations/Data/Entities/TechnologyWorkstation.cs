using Vendo.API.DTO;

namespace Allaren.Modules.Production.Workstations.Data.Entities
{
    /// <summary>
    /// A workstation of a technology's operation.
    /// </summary>
    public class TechnologyWorkstation : LogicEntity, ILogicEntity
    {
        public int? Id { get; set; }

        public int? StanowiskoID { get; set; }

        public int? TechnologiaID { get; set; }

        public int? OperacjaID { get; set; }

        public string OperacjaNazwa { get; set; }

        public int? OperacjaLp { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public decimal? Efficiency { get; set; }

        public decimal? Tpz { get; set; }

        public decimal? PersonelCount { get; set; }

        public override TypDanychRekordu GetDataType()
        {
            return unchecked((TypDanychRekordu)(-113));
        }

    }
}
