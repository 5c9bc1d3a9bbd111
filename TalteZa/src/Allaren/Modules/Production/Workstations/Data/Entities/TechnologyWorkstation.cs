/*
 * Database entity for one workstation row of a technology operation. It holds keys to the
 * workstation, technology and operation, plus the code, name, efficiency, Tpz and staff count. The
 * database does not generate Id, so it must be given before the row is saved. OperacjaNazwa and
 * OperacjaLp carry no Column attribute; the offline repository copies them from the matching
 * operation after reading.
 */
using Vendo.API.DTO;
using ELMEVEX.Data.DB.Entity.Schema;

namespace Allaren.Modules.Production.Workstations.Data.Entities
{
    /// <summary>
    /// A workstation of a technology's operation.
    /// </summary>
    [Table("tb_technology_workstation", Schema = "main")]
    public class TechnologyWorkstation : LogicEntity, ILogicEntity
    {
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int? Id { get; set; }

        [Column("stanowisko_id")]
        public int? StanowiskoID { get; set; }

        [Column("technologia_id")]
        public int? TechnologiaID { get; set; }

        [Column("operacja_id")]
        public int? OperacjaID { get; set; }

        public string OperacjaNazwa { get; set; }

        public int? OperacjaLp { get; set; }

        [Column("code")]
        public string Code { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Column("efficiency")]
        public decimal? Efficiency { get; set; }

        [Column("tpz")]
        public decimal? Tpz { get; set; }

        [Column("personel_count")]
        public decimal? PersonelCount { get; set; }

        public override TypDanychRekordu GetDataType()
        {
            // Every workstation row reports the same fixed record data type; unchecked allows the
            // negative constant to convert to the enum.
            return unchecked((TypDanychRekordu)(-113));
        }

    }
}
