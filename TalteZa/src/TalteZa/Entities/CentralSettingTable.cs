/*
 * Stores key and value settings in tb_setting. CentralSetting holds one row, with a string key as
 * its primary key, and CentralSettingTable names the same columns for queries.
 */
using ELMEVEX.Sql;
using ELMEVEX.Data.DB.Entity.Schema;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Entities
{
	/// <summary>Centralna tabela ustawień.</summary>
	[Table("tb_setting", Schema = "main")]
	public class CentralSetting
	{
		/// <summary>Klucz ustawienia</summary>
		[Key, Column("key"), DatabaseGenerated(DatabaseGeneratedOption.None)]
		public string Key { get; set; }

		/// <summary>Wartość ustawienia</summary>
		[Column("value")]
		public string Value { get; set; }
	}

	/// <summary>
	/// Query-side description of tb_setting, whose identifier is the key column, not id.
	/// </summary>
	public class CentralSettingTable : VendoTable
	{
		#region DB

		/// <summary>Klucz ustawienia</summary>
		public SqlColumn Key { get { return Column("key"); } }
		/// <summary>Wartość ustawienia</summary>
		public SqlColumn Value { get { return Column("value"); } }

		#endregion DB

		/// <summary>Konstruktor</summary>
		public CentralSettingTable() : base("tb_setting") { }

		/// <summary>Pobiera kolumnę zawierającą identyfikator</summary>
		public override string GetIdColumnName()
		{
			// The row class has no numeric id, so the string key is what identifies each setting.
			return "key";
		}
	}
}
