using System;
using ELMEVEX;
using Vendo.Entities;
using Vendo.Entities.Core;
using TalteZa.Entities.Core;
using ELMEVEX.Data.DB.Entity.Schema;
using Vendo.API.DTO;
using Vendo.API.DTO.CRM;
using Vendo.API.DB.Common;
using System.Collections.Generic;

namespace TalteZa.Entities
{
    /// <summary>
    /// Zdarzenie
    /// </summary>
    [Table("tb_event", Schema = "main")]
    public class Event : LogicEntity, ILogicEntity, IEntityContainer<Event>, ILogicEntityWithUserFields
    {
    #region Properties

		/// <summary>
		/// Id
		/// </summary>
		[Key]
		[Column("id")]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int? Id { get; set; }

		/// <summary>
		/// Flagi
		/// </summary>
		[Column("flag")]
		public int Flag { get; set; }

		/// <summary>
		/// Dynamiczne
		/// </summary>
		public bool? IsDynamic
		{
			get { return GetIsDynamic(Flag); }
			set
			{
				if (value != null)
					Flag = SetIsDynamic(Flag, value.Value);
				else
					Flag = SetIsDynamic(Flag, false);
			}
		}

		/// <summary>
		/// Sprawa
		/// </summary>
		[Column("case_id")]
		public int? CaseId { get; set; }

		/// <summary>
		/// Event nadrzędny
		/// </summary>
		public int? ParentId { get; set; }

		/// <summary>
		/// Stan realizacji
		/// </summary>
		[Column("realization_state")]
		public int RealizationState { get; set; }

		public ZdarzenieStanRealizacji ERealizationState
		{
			get { return (ZdarzenieStanRealizacji)RealizationState; }
			set { RealizationState = (int)value; }
		}

		/// <summary>
		/// Start
		/// </summary>
		[Column("start")]
		public DateTime? Start { get; set; }

		/// <summary>
		/// Finish
		/// </summary>
		[Column("finish")]
		public DateTime? Finish { get; set; }

		/// <summary>
		/// Termin
		/// </summary>
		[Column("deadline")]
		public DateTime? Deadline { get; set; }

		/// <summary>
		/// Temat
		/// </summary>
		[Column("topic")]
		public string Topic { get; set; }

		/// <summary>
		/// Opis
		/// </summary>
		[Column("description")]
		public string Description { get; set; }

		/// <summary>
		/// Miejsce
		/// </summary>
		[Column("place")]
		public string Place { get; set; }

		/// <summary>
		/// Kontrahent
		/// </summary>
		[Column("client_id")]
		public int? ClientId { get; set; }

		/// <summary>
		/// Osoba kontrahenta
		/// </summary>
		[Column("client_person_id")]
		public int? ClientPersonId { get; set; }

		/// <summary>
		/// Dokument
		/// </summary>
		[Column("order_id")]
		public int? OrderId { get; set; }

		/// <summary>
		/// Rodzaj Dokumentu
		/// </summary>
		public int? OrderKind { get; set; }

		/// <summary>
		/// Rodzaj
		/// </summary>
		[Column("kind_id")]
		public int KindId { get; set; }

		/// <summary>
		/// Twórca
		/// </summary>
		[Column("creator_id")]
		public int CreatorId { get; set; }

		/// <summary>
		/// Właściciel pracownik
		/// </summary>
		[Column("owner_employee_id")]
		public int? OwnerEmployeeId { get; set; }

		/// <summary>
		/// Właściciel dział
		/// </summary>
		[Column("owner_department_id")]
		public int? OwnerDepartmentId { get; set; }

		/// <summary>
		/// Właściciel rola
		/// </summary>
		[Column("owner_role_id")]
		public int? OwnerRoleId { get; set; }

		/// <summary>
		/// Właściciel typ
		/// </summary>
		[Column("owner_type")]
		public int OwnerType { get; set; }

		public PracownikLubGrupaTyp EOwnerType
		{
			get { return (PracownikLubGrupaTyp)OwnerType; }
			set { OwnerType = (int)value; }
		}

		/// <summary>
		/// Priorytet
		/// </summary>
		[Column("priority")]
		public int? Priority { get; set; }

		/// <summary>
		/// Numer
		/// </summary>
		[Column("number")]
		public string Number { get; set; }

		/// <summary>
		/// E-mail
		/// </summary>
		[Column("mail_id")]
		public int? MailId { get; set; }

		/// <summary>
		/// Czas trwania
		/// </summary>
		public TimeSpan Duration
		{
			get { return Start == null || Finish == null ? TimeSpan.Zero : Finish.Value - Start.Value; }
		}

		/// <summary>
		/// Czy jest sprawą
		/// </summary>
		public bool IsCase
		{
			get { return KindId >= 10000; }
		}

		/// <summary>
		/// Czy jest w sprawie
		/// </summary>
		public bool IsInCase
		{
			get { return CaseId != null; }
		}

		/// <summary>
		/// Czy jest wiadomością e-mail
		/// </summary>
		public bool IsMail
		{
			get { return KindId == (int)ZadarzenieRodzaj.Email; }
		}

		/// <summary>
		/// Rodzaj Dokumentu
		/// </summary>
		public EOrderType? EOrderType
		{
			get { return (EOrderType?)OrderKind; }
			set { OrderKind = (int?)value; }
		}

		/// <summary>
		/// Dodatkowe pola użytkownika
		/// </summary>
		public IList<UserFieldValue> UserFields { get; set; }

		/// <summary>
		/// Zaplanowany czas trwania w minutach
		/// </summary>
		public int? PlannedDurationInMinutes { get; set; }
		
		/// <summary>
		/// Przepracowany czas trwana w minutach
		/// </summary>
		public int? WorkedDurationInMinutes { get; set; }

		/// <summary>
		/// Czy jest w strukturze dokumentu
		/// </summary>
		public bool IsInOrderStructure { get; set; }

		/// <summary>The kind of the event (its settings).</summary>
		public IEventKind Kind => TalteZa.Data.DbDictionaries.GetEventKind(KindId);

		/// <summary>At the fixed date and hour: the event is not dynamic.</summary>
		public bool? IsFixedDateTime { get => !IsDynamic; set => IsDynamic = !value; }

		[Column("is_important")]
		public bool? IsImportant { get; set; }

		[Column("is_confirmed")]
		public bool? IsConfirmed { get; set; }

		[Column("is_in_person")]
		public bool? IsInPerson { get; set; }

		[Column("is_away")]
		public bool? IsAway { get; set; }

		[Column("is_on_b2b")]
		public bool? IsOnB2B { get; set; }

		[Column("mail_was_read")]
		public bool? MailWasRead { get; set; }

    #endregion
        
    #region Navigation properties

    	/// <summary>
		/// E-mail
		/// </summary>
		public Mail Mail { get; set; }

		/// <summary>
		/// Sprawa
		/// </summary>
		public Event Case { get; set; }

		/// <summary>
		/// Event nadrzędny
		/// </summary>
		public Event Parent { get; set; }

		Event IEntityContainer<Event>.Model
		{
			get { return this; }
		}

    #endregion

    #region Methods
		/// <summary>
		/// Zwraca rodzaj tabeli danych
		/// </summary>
		public override TypDanychRekordu GetDataType()
		{
			return TypDanychRekordu.Zdarzenie;
		}

		/// <summary>
		/// Zwraca rodzaj zdarzenia
		/// </summary>
		/// <remarks>
		/// Na podstawie Id rodzaju zdarzenia można odczytać ustawienia modyfikatora zdarzenia.
		/// Standardowe rodzaje zdarzeń i ich Id podane są w stałej <see cref="ZdarzenieRodzaj"/>.
		/// </remarks>
		public override int? GetKind()
		{
			return KindId;
		}

		/// <summary>
		/// Pobiera wartość flagi opisującej flagę IsDynamic
		/// </summary>
		/// <param name="flag">Bieżąca wartość flag</param>
		/// <returns></returns>
		public static bool GetIsDynamic(int flag)
		{
			return flag.FlagGetBit(0);
		}

		/// <summary>
		/// Ustawia wartość flagi opisującej flagę IsDynamic
		/// </summary>
		/// <param name="flag">Bieżąca wartość flag</param>
		/// <param name="value">Nowa wartość flagi</param>
		/// <returns>Zmieniona wartość bitu flagi</returns>
		public static int SetIsDynamic(int flag, bool value)
		{
			return flag.FlagSetBit(0, value);
		}

		/// <summary>
		/// Zwraca tekstową reprezentację obiektu
		/// </summary>
		public override string ToString()
		{
			return Number ?? string.Empty;
		}

    #endregion
    }
}
