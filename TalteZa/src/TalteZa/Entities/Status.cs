/*
 * Maps tb_status rows, where each status is scoped by a record data type code and a kind id and
 * also carries an Lp number and a name. Status casts the raw data type to the DataAPITypes
 * record-type enum and back. StatusTable exposes the same columns for queries and names id as its
 * id column.
 */
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using TalteZa.Data;
using DataAPITypes = Allaren.API.DTO;

namespace TalteZa.Entities
{
    [Table("tb_status", Schema = "main")]
    public class Status : IStatus
    {
        #region Columns

        [DatabaseGenerated(DatabaseGeneratedOption.None), Key, Column("id")]
        public int Id { get; set; }

        [Column("data_type")]
        public int DataType { get; set; }

        [Column("kind_id")]
        public int KindId { get; set; }

        [Column("lp")]
        public int Lp { get; set; }

        [Column("name")]
        public string Name { get; set; }
        #endregion

        #region Logic friendly wrappers

        /// <summary>
        /// An int with no named TypDanychRekordu member still casts without error, and assigning
        /// writes the enum's int value back to DataType.
        /// </summary>
        public DataAPITypes.TypDanychRekordu EDataType
        {
            get { return (DataAPITypes.TypDanychRekordu)DataType; }
            set { DataType = (int)value; }
        }
        #endregion
    }

    /// <summary>
    /// Column names here must stay in step with the Column attributes on Status.
    /// </summary>
    public class StatusTable : VendoTable
    {
        public SqlColumn Id { get { return Column("id"); } }
        public SqlColumn DataType { get { return Column("data_type"); } }
        public SqlColumn KindId { get { return Column("kind_id"); } }
        public SqlColumn Lp { get { return Column("lp"); } }
        public SqlColumn Name { get { return Column("name"); } }

        public StatusTable() : base("tb_status") { }

        public override string GetIdColumnName()
        {
            return "id";
        }
    }
}
