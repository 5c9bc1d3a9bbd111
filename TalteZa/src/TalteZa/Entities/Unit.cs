/*
 * Maps tb_unit rows, holding a code, a name and an optional accuracy, and UnitTable exposes the
 * same columns for building queries, with id as its id column.
 */
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using TalteZa.Data;

namespace TalteZa.Entities
{
    [Table("tb_unit", Schema = "main")]
    public class Unit : IUnit
    {
        #region Columns

        [DatabaseGenerated(DatabaseGeneratedOption.None), Key, Column("id")]
        public int Id { get; set; }

        [Column("code")]
        public string Code { get; set; }

        [Column("name")]
        public string Name { get; set; }

        /// <summary>
        /// Nullable, unlike the other columns, so a unit row can leave it unset.
        /// </summary>
        [Column("accuracy")]
        public int? Accuracy { get; set; }
        #endregion
    }

    /// <summary>
    /// Column names here must match the Column attributes on Unit.
    /// </summary>
    public class UnitTable : VendoTable
    {
        public SqlColumn Id { get { return Column("id"); } }
        public SqlColumn Code { get { return Column("code"); } }
        public SqlColumn Name { get { return Column("name"); } }
        public SqlColumn Accuracy { get { return Column("accuracy"); } }

        public UnitTable() : base("tb_unit") { }

        public override string GetIdColumnName()
        {
            return "id";
        }
    }
}
