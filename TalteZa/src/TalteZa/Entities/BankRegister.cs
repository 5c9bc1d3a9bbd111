/*
 * Maps tb_bankregister rows to BankRegister and describes the same columns for queries through
 * BankRegisterTable. BankRegister stores the type and the default marker as raw ints and wraps
 * each in a typed property: EType casts Type to eTypBankKasa, and IsDefault is true only when
 * Default equals 1. It also implements IDictionaryItem with a non-nullable Id and reports its
 * record kind through GetDataType.
 */
using System;
using Vendo.API.DTO.Platnosci;
using TalteZa.Entities.Core;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX;
using TalteZa.Data;
using ELMEVEX.Sql;
using Vendo.API.DTO;

namespace TalteZa.Entities
{
	/// <summary>Rejestry DB</summary>
	[Table("tb_bankregister", Schema = "main")]
	public class BankRegister : LogicEntity, ILogicEntity, IDictionaryItem
	{
		#region DB

		/// <summary>Id</summary>
		[Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int? Id { get; set; }

		/// <summary>Nazwa kasy</summary>
		[Column("name")]
		public string Name { get; set; }

		/// <summary>Numer kasy</summary>
		[Column("code")]
		public string Code { get; set; }

		/// <summary>
		/// Raw value behind EType. An enum cast does not check range, so a stored value with no
		/// eTypBankKasa member still converts without error.
		/// </summary>
		[Column("type")]
		public int Type { get; set; }

		/// <summary>Czy jest to rejestr gotowkowy domyślny</summary>
		[Column("default_")]
		public int Default { get; set; }

		#endregion DB

		/// <summary>Warianty rejestrów kasowych</summary>
		public eTypBankKasa EType { get { return (eTypBankKasa)this.Type; } set { this.Type = (int)value; } }

		/// <summary>Wskazuje czy ten rejestr jest domyślny</summary>
		public bool IsDefault { get { return this.Default == 1; } set { this.Default = value ? 1 : 0; } }

		#region IDictionaryItem

		/// <summary>
		/// Explicit implementation that turns a null Id into 0, because IDictionaryItem expects a
		/// plain int.
		/// </summary>
		int IDictionaryItem.Id { get { return this.Id ?? 0; } }

		#endregion IDictionaryItem

		#region Methods

		/// <summary>Nazwa obiektu bazodanowego</summary>
		public override TypDanychRekordu GetDataType()
		{
			return TypDanychRekordu.RejestrBankowy;
		}

		#endregion Methods
	}

	/// <summary>Rejestry bankowe</summary>
	public class BankRegisterTable : VendoTable
	{
		/// <summary>Konstruktor</summary>
		public BankRegisterTable() : base("tb_bankregister") { }

		#region DB

		public SqlColumn Id { get { return Column("id"); } }
		public SqlColumn Name { get { return Column("name"); } }
		public SqlColumn Code { get { return Column("code"); } }
		public SqlColumn Type { get { return Column("type"); } }
		/// <summary>
		/// The column name has a trailing underscore and must match the Column attribute on the
		/// Default property; IsDefault reads a stored 2 as false, while its setter only writes 1 or
		/// 0.
		/// </summary>
		public SqlColumn Default { get { return Column("default_"); } }

		#endregion DB

		/// <summary>Zwraca kolumne dla idenfytikatora</summary>
		public override string GetIdColumnName()
		{
			// Matches the column returned by the Id property.
			return "id";
		}
	}
}
