/*
 * Maps client groups in main.tb_client_group and provides ClientGroupTable for building queries on
 * the same four columns, including a nullable parent_id.
 */
using ELMEVEX.Data.DB.Entity.Schema;
using TalteZa.Data;

namespace TalteZa.Entities
{
    [Table("tb_client_group", Schema = "main")]
    public class ClientGroup : IClientGroup
    {
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        [Column("code")]
        public string Code { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Column("parent_id")]
        public int? ParentId { get; set; }
    }

    /// <summary>
    /// Derives straight from SqlTable, unlike the other table classes here, and has no
    /// GetIdColumnName override.
    /// </summary>
    public class ClientGroupTable : ELMEVEX.Sql.SqlTable
    {
        public ELMEVEX.Sql.SqlColumn Id => Column("id");
        public ELMEVEX.Sql.SqlColumn Code => Column("code");
        public ELMEVEX.Sql.SqlColumn Name => Column("name");
        public ELMEVEX.Sql.SqlColumn ParentId => Column("parent_id");
        
        public ClientGroupTable()
            : base("tb_client_group")
        { }
    }
}
