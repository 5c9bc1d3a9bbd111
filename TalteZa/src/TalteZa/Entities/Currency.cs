/*
 * Maps the rows of main.tb_currency to Currency objects, and CurrencyTable gives column accessors
 * for building queries on the same table.
 */
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX;
using TalteZa.Data;

namespace TalteZa.Entities
{
    [Table("tb_currency", Schema = "main")]
    public class Currency : ICurrency
    {
        /// <summary>
        /// With DatabaseGeneratedOption.None the database does not generate the ID, so it must be
        /// set before saving.
        /// </summary>
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        [Column("code")]
        public string Code { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Column("exchange")]
        public decimal Exchange { get; set; }

        /// <summary>
        /// Never null: if the helper returns null for both Code and Name, an empty string is used.
        /// </summary>
        public override string ToString()
            => DataHelper.FirstNotNullOrEmpty(new string[] { this.Code, this.Name }) ?? string.Empty;
    }

    public class CurrencyTable : AllarenTable
    {
        public ELMEVEX.Sql.SqlColumn Id => Column("id");
        public ELMEVEX.Sql.SqlColumn Code => Column("code");
        public ELMEVEX.Sql.SqlColumn Name => Column("name");
        public ELMEVEX.Sql.SqlColumn Exchange => Column("exchange");
        
        public CurrencyTable()
            : base("tb_currency")
        { }

        public override string GetIdColumnName() => "id";
    }
}
