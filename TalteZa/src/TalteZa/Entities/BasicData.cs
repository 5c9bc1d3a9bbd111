/*
 * Maps tb_basic_data rows, where each text dictionary entry is keyed by both id and data_type, and
 * offers BasicDataTable for building queries on the same columns. EDataType is a typed view over
 * the integer DataType, so setting either one changes the same stored value.
 */
using TalteZa.Data;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using TalteZa.Entities.Core;
using Vendo.API.DTO;

namespace TalteZa.Entities
{
	/// <summary>Tabela słowników tekstowych (równoważnik Fm_BasicData)</summary>
	[Table("tb_basic_data", Schema = "main")]
	public class BasicData : IBasicData, IDictionaryItem
	{
		/// <summary>Konstruktor</summary>
		public BasicData() { }

		#region DB

		/// <summary>Id oryginalne</summary>
		[Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int Id { get; set; }

		/// <summary>Słownik</summary>
		[Key, Column("data_type"), DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int DataType { get; set; }

		/// <summary>Kod elementu</summary>
		[Column("code")]
		public string Code { get; set; }

		/// <summary>Nazwa</summary>
		[Column("name")]
		public string Name { get; set; }

		/// <summary>Rodzaj rekordu jako <see cref="TypDanychRekordu"/></summary>
		public TypDanychRekordu EDataType
		{
			get
			{
				// The cast does no validation, so an int with no matching TypDanychRekordu member
				// comes back as an unnamed enum value instead of failing.
				return (TypDanychRekordu)this.DataType;
			}
			set
			{
				// Writes through to DataType, which is the second part of the key, so assigning it
				// changes which dictionary the row belongs to.
				this.DataType = (int)value;
			}
		}

		#endregion DB
	}

	/// <summary>Słowniki tekstowe</summary>
	public class BasicDataTable : VendoTable
	{
		#region DB

		/// <summary>Id oryginalne</summary>
		public SqlColumn Id { get { return Column("id"); } }

		/// <summary>Słownik</summary>
		public SqlColumn DataType { get { return Column("data_type"); } }

		/// <summary>Kod elementu</summary>
		public SqlColumn Code { get { return Column("code"); } }

		/// <summary>Nazwa</summary>
		public SqlColumn Name { get { return Column("name"); } }

		#endregion DB

		/// <summary>Konstruktor</summary>
		public BasicDataTable() : base("tb_basic_data") { }

		/// <summary>Zwraca kolumne dla idenfytikatora</summary>
		public override string GetIdColumnName()
		{
			// Returns only id, even though the row class also marks data_type with Key.
			return "id";
		}
	}
}
