/*
 * Maps tb_cashregister rows to CashRegister and exposes the same columns for queries through
 * CashRegisterTable. Several columns hold raw ints that CashRegister wraps in typed properties:
 * State and Type become StanPlatnosci and eCashRegisterType by casting, while the nullable Posted
 * and Storno become booleans that are true only when the value equals 1. SettlementID, Settlements
 * and UserFields carry no Column attribute, and CashRegisterTable lists no column for them.
 * GetKind returns Type, and GetDataType returns the record kind.
 */
using System;
using System.Collections.Generic;
using Vendo.API.DTO;
using TalteZa.Entities.Core;
using ELMEVEX.Data.DB.Entity.Schema;
using TalteZa.Data;
using ELMEVEX.Sql;
using Vendo.API.DTO.Platnosci;
using TalteZa.Modules.CashRegisters.Controllers;

namespace TalteZa.Entities
{
	/// <summary>Informacja o wpłacie/wypłacie gotówki z rejestru</summary>
	[Table("tb_cashregister", Schema = "main")]
	public class CashRegister : LogicEntity, ILogicEntity, Core.ILogicEntityWithUserFields
	{
		#region DB

		/// <summary>Id rekordu</summary>
		[Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int? Id { get; set; }

		/// <summary>Id rejestru</summary>
		[Column("registryId")]
		public int RegistryId { get; set; }

		/// <summary>Numer dokumentu</summary>
		[Column("number")]
		public string Number { get; set; }

		/// <summary>Kwota</summary>
		[Column("amount")]
		public decimal Amount { get; set; }

		/// <summary>Data operacji</summary>
		[Column("entry_date")]
		public DateTime EntryDate { get; set; }

		/// <summary>Opis</summary>
		[Column("description")]
		public string Description { get; set; }

		/// <summary>
		/// Nullable, so a row may have no client.
		/// </summary>
		[Column("client_id")]
		public int? ClientId { get; set; }

		/// <summary>Id waluty</summary>
		[Column("currency_id")]
		public int CurrencyID { get; set; }

		[Column("payment_form_id")]
		public int PaymentFormId { get; set; }

		[Column("remained")]
		public decimal Remained { get; set; }

		/// <summary>
		/// Nullable, so a row may have no linked document.
		/// </summary>
		[Column("document_id")]
		public int? DocumentId { get; set; }

		/// <summary>
		/// Nullable, so the absence of a synchronization date can be stored.
		/// </summary>
		[Column("synchronization_date")]
		public DateTime? SynchronizationDate { get; set; }

		/// <summary>
		/// Raw value behind IsStorno. A null, a 0 or any value other than 1 reads as not storno,
		/// and the setter only ever writes 1 or 0.
		/// </summary>
		[Column("storno")]
		public int? Storno { get; set; }

		/// <summary>
		/// Raw value behind EType and the value that GetKind returns.
		/// </summary>
		[Column("type")]
		public int Type { get; set; }

		[Column("creator_id")]
		public int CreatorId { get; set; }

		/// <summary>Kurs waluty</summary>
		[Column("course")]
		public decimal Course { get; set; }

		/// <summary>Stan rozliczania</summary>
		[Column("state")]
		public int State { get; set; }

		/// <summary>
		/// Raw value behind IsPosted. For example, null and 2 both read as not posted, and setting
		/// IsPosted to true stores 1.
		/// </summary>
		[Column("posted")]
		public int? Posted { get; set; }

		/// <summary>
		/// Infix and ShortNumber have no counterpart in CashRegisterTable, so queries built through
		/// it cannot reference them.
		/// </summary>
		[Column("infix")]
		public string Infix { get; set; }

		[Column("short_number")]
		public int? ShortNumber { get; set; }

		#endregion DB

		/// <summary>Stan obiektu</summary>
		public StanPlatnosci EState { get { return (StanPlatnosci)this.State; } set { this.State = (int)value; } }

		/// <summary>Typ obiektu</summary>
		public eCashRegisterType EType { get { return (eCashRegisterType)this.Type; } set { this.Type = (int)value; } }

		/// <summary>Wskazuje czy wpis został zaksięgowany</summary>
		public bool IsPosted { get { return Posted == 1; } set { Posted = value ? 1 : 0; } }

		/// <summary>Wskazuje czy wpis jest stornem</summary>
		public bool IsStorno { get { return Storno == 1; } set { Storno = value ? 1 : 0; } }

		/// <summary>Id MD w przypadku wpłaty lub rozliczenia</summary>
		public int? SettlementID { get; set; }

		/// <summary>
		/// Has no Column attribute, so it is not one of the mapped columns.
		/// </summary>
		public List<Settlement> Settlements { get; set; }

		/// <summary>Nazwa obiektu bazodanowego</summary>
		public override TypDanychRekordu GetDataType()
		{
			return TypDanychRekordu.RejestrKasowy;
		}

		/// <summary>Zwraca rodzaj rekordu</summary>
		public override int? GetKind()
		{
			// Type is non-nullable, so this override never returns null, even though the return
			// type allows it.
			return Type;
		}

		#region Custom Fields

		/// <summary>Pola użytkowika</summary>
		public IList<UserFieldValue> UserFields { get; set; }

		#endregion Custom Fields
	}

	/// <summary>Rejestry kasowe</summary>
	public class CashRegisterTable : VendoTable
	{
		/// <summary>Konstruktor</summary>
		public CashRegisterTable() : base("tb_cashregister") { }

		#region DB

		public SqlColumn Id { get { return Column("id"); } }
		/// <summary>
		/// Uses the camel case name registryId, unlike the snake case names of the other columns,
		/// and must match the row class exactly.
		/// </summary>
		public SqlColumn RegistryId { get { return Column("registryId"); } }
		public SqlColumn Number { get { return Column("number"); } }
		public SqlColumn Amount { get { return Column("amount"); } }
		public SqlColumn EntryDate { get { return Column("entry_date"); } }
		public SqlColumn Description { get { return Column("description"); } }
		public SqlColumn ClientId { get { return Column("client_id"); } }
		/// <summary>
		/// Named CurrencyId here but CurrencyID on the row class; both refer to currency_id.
		/// </summary>
		public SqlColumn CurrencyId { get { return Column("currency_id"); } }
		public SqlColumn PaymentFormId { get { return Column("payment_form_id"); } }
		public SqlColumn Remained { get { return Column("remained"); } }
		public SqlColumn DocumentId { get { return Column("document_id"); } }
		public SqlColumn SynchronizationDate { get { return Column("synchronization_date"); } }
		public SqlColumn Storno { get { return Column("storno"); } }
		public SqlColumn Type { get { return Column("type"); } }
		public SqlColumn CreatorId { get { return Column("creator_id"); } }
		public SqlColumn Course { get { return Column("course"); } }
		public SqlColumn State { get { return Column("state"); } }
		public SqlColumn Posted { get { return Column("posted"); } }

		#endregion DB

		/// <summary>Zwraca kolumne dla idenfytikatora</summary>
		public override string GetIdColumnName()
		{
			// Matches the column returned by the Id property.
			return "id";
		}
	}
}
