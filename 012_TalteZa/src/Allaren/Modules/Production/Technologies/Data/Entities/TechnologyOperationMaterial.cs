using Vendo.API.DTO;
using Vendo.API.DTO.Produkcja;

namespace Allaren.Modules.Production.Technologies.Data.Entities
{
    /// <summary>
    /// A material of a technology (an income, an outgoing or a tool; <see cref="Typ"/>), optionally of one operation.
    /// </summary>
    public class TechnologyOperationMaterial : LogicEntity, ILogicEntity
    {
        public int? Id { get; set; }

        public int TechnologiaID { get; set; }

        public int? OperacjaID { get; set; }

        public MaterialowkaRodzaj Typ { get; set; }

        public int? SkladnikID { get; set; }

        public int? MagazynID { get; set; }

        public int? MagazynPodReID { get; set; }

        public decimal IloscLicznik { get; set; }

        public decimal IloscMianownik { get; set; }

        public decimal IloscWspolczynnik { get; set; }

        public decimal IloscMinimalna { get; set; }

        public MaterialowkaSposobLiczenia? SposobLiczenia { get; set; }

        public string Opis { get; set; }

        public override TypDanychRekordu GetDataType()
        {
            return unchecked((TypDanychRekordu)(-112));
        }

    }
}
