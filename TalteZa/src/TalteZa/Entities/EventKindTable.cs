using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using TalteZa.Data;

namespace TalteZa.Entities
{
	/// <summary>
	/// Definicja tabeli EventKind
	/// </summary>
	public class EventKindTable : VendoTable
	{
        /// <summary>
        /// Nazwa tabeli w bazie danych
        /// </summary>
		public EventKindTable() : base("tb_event_kind")
		{
		}

        /// <summary>
        /// Nazwa kolumny klucza
        /// </summary>
		public override string GetIdColumnName()
		{
			return "id";
		}

        /// <summary>
        /// Definicja kolumny Id
        /// </summary>
        public SqlColumn Id { get {return Column("id");} }
        /// <summary>
        /// Definicja kolumny Flag
        /// </summary>
        public SqlColumn Flag { get {return Column("flag");} }
        /// <summary>
        /// Definicja kolumny Code
        /// </summary>
        public SqlColumn Code { get {return Column("code");} }
        /// <summary>
        /// Definicja kolumny Name
        /// </summary>
        public SqlColumn Name { get {return Column("name");} }
        }
}
