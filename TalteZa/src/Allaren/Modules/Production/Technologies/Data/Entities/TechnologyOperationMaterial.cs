/*
 * Maps one row of main.tb_technology_operation_material, a material of a technology, to a logic
 * entity. Typ selects the kind, and OperacjaID, when set, ties the material to one operation. The
 * material list filters on both.
 */
using Vendo.API.DTO;
using Vendo.API.DTO.Produkcja;
using ELMEVEX.Data.DB.Entity.Schema;

namespace Allaren.Modules.Production.Technologies.Data.Entities
{
    /// <summary>
    /// A material of a technology (an income, an outgoing or a tool; <see cref="Typ"/>), optionally of one operation.
    /// </summary>
    [Table("tb_technology_operation_material", Schema = "main")]
    public class TechnologyOperationMaterial : LogicEntity, ILogicEntity
    {
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int? Id { get; set; }

        /// <summary>
        /// The material list matches a parent id against this column and against OperacjaID, so one
        /// filter serves both a technology id and an operation id.
        /// </summary>
        [Column("technologia_id")]
        public int TechnologiaID { get; set; }

        [Column("operacja_id")]
        public int? OperacjaID { get; set; }

        [Column("typ")]
        public MaterialowkaRodzaj Typ { get; set; }

        [Column("skladnik_id")]
        public int? SkladnikID { get; set; }

        [Column("magazyn_id")]
        public int? MagazynID { get; set; }

        [Column("magazyn_pod_re_id")]
        public int? MagazynPodReID { get; set; }

        [Column("ilosc_licznik")]
        public decimal IloscLicznik { get; set; }

        [Column("ilosc_mianownik")]
        public decimal IloscMianownik { get; set; }

        /// <summary>
        /// This is the only quantity the material list shows, formatted with up to four decimals.
        /// </summary>
        [Column("ilosc_wspolczynnik")]
        public decimal IloscWspolczynnik { get; set; }

        [Column("ilosc_minimalna")]
        public decimal IloscMinimalna { get; set; }

        [Column("sposob_liczenia")]
        public MaterialowkaSposobLiczenia? SposobLiczenia { get; set; }

        [Column("opis")]
        public string Opis { get; set; }

        /// <summary>
        /// Fixed code for materials, next to the codes of the technology and the operation.
        /// </summary>
        public override TypDanychRekordu GetDataType()
        {
            return unchecked((TypDanychRekordu)(-112));
        }

    }
}
