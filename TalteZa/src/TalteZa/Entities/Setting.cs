/*
 * Maps tb_setting as plain key/value string pairs keyed by the key text, and SettingTable gives
 * matching column references, with key as its id column.
 */
using ELMEVEX.Data.DB.Entity.Schema;
using TalteZa.Data;

namespace TalteZa.Entities
{
    [Table("tb_setting", Schema = "main")]
    public class Setting
    {
        [DatabaseGenerated(DatabaseGeneratedOption.None), Key, Column("key")]
        public string Key { get; set; }

        [Column("value")]
        public string Value { get; set; }
}

    public class SettingTable : VendoTable
    {
        public ELMEVEX.Sql.SqlColumn Key { get { return Column("key"); } }
        public ELMEVEX.Sql.SqlColumn Value { get { return Column("value"); } }

        public SettingTable() : base("tb_setting") { }

        /// <summary>
        /// The table has no numeric id, so the string key column acts as the identifier.
        /// </summary>
        public override string GetIdColumnName()
        {
            return "key";
        }
    }
}
