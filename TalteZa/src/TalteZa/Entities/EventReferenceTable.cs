using System;
using TalteZa.Entities.Core;
using ELMEVEX.Sql;
using ELMEVEX.Data.DB.Entity.Schema;

namespace TalteZa.Entities
{
	/// <summary>
	/// Definicja tabeli EventReference
	/// </summary>
	public class EventReferenceTable : SqlTable
	{
	/// <summary>
	/// Nazwa tabeli w bazie danych
	/// </summary>
	public const string TableName = "tb_event_reference";

	/// <summary>
	/// Nazwa schematu w bazie danych
	/// </summary>
	public const string SchemaName = "main";

	/// <summary>
	/// Tabela razem z nazwą schematu
	/// </summary>
	public const string SchemaAndTableName = "main.tb_event_reference";

	/// <summary>
	/// Kolumna Id
	/// </summary>
	public const string IdColumn = "id";

	/// <summary>
	/// Kolumna EventId 
	/// </summary>
	public const string EventIdColumn = "event_id";

	/// <summary>
	/// Kolumna ReferenceId 
	/// </summary>
	public const string ReferenceIdColumn = "ref_id";

	/// <summary>
	/// Kolumna ReferenceType 
	/// </summary>
	public const string ReferenceTypeColumn = "ref_type";


        /// <summary>
        /// Definicja kolumny Id
        /// </summary>
        public SqlColumn Id { get {return Column(IdColumn);} }
                /// <summary>
        /// Definicja kolumny EventId
        /// </summary>
        public SqlColumn EventId { get {return Column(EventIdColumn);} }
                /// <summary>
        /// Definicja kolumny ReferenceId
        /// </summary>
        public SqlColumn ReferenceId { get {return Column(ReferenceIdColumn);} }
                /// <summary>
        /// Definicja kolumny ReferenceType
        /// </summary>
        public SqlColumn ReferenceType { get {return Column(ReferenceTypeColumn);} }
        
		public EventReferenceTable(String alias) : base(TableName, alias)
		{
		}

		public EventReferenceTable() : base(TableName)
		{
		}
	}
}
