/*
 * An event row with timing, client, owner and state fields; Model fetches the Event lazily and
 * caches a non-null result.
 */
using System;

using Allaren.API.DTO.CRM;
using Allaren.Data.Repositories;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Models.CRM
{
	public class EventListItemModel : IEntityContainer<Event>
	{
		#region Properties

		public Event Model => _model ?? (_model = UnitOfWork.Instance.EventRepository.Get(Id));

		public int Id { get; set; }

		public DateTime Start { get; set; }

		public DateTime End { get; set; }

		public DateTime Deadline { get; set; }

		public string Subject { get; set; }

		public string Description { get; set; }

		public int Priority { get; set; }

		/// <summary>
		/// ClientId, ClientCode and ClientName are set independently; ClientLink uses only
		/// ClientId.
		/// </summary>
		public int? ClientId { get; set; }

		public string ClientCode { get; set; }

		public string ClientName { get; set; }

		public string OwnerName { get; set; }

		public int? OwnerEmployeeId { get; set; }

		public ZdarzenieStanRealizacji RealizationState { get; set; }

		/// <summary>
		/// Returns RealizationState unchanged under a second name.
		/// </summary>
		public ZdarzenieStanRealizacji ERealizationState => RealizationState;

		public DateTime CreatedAt { get; set; }

		public string Number { get; set; }

		public string CreatorName { get; set; }

		public int KindId { get; set; }

		/// <summary>
		/// Casts the stored state to EventRealizationState by numeric value, so both enums must
		/// keep matching values.
		/// </summary>
		public Allaren.Modules.CRM.Events.EventRealizationState RealizationStateName => (Allaren.Modules.CRM.Events.EventRealizationState)RealizationState;

		/// <summary>The event is at the specified hour (it is not dynamic), or null when not known.</summary>
		public bool? AtSpecifiedHour { get; set; }

		/// <summary>
		/// Built anew on each read from the Klient record type and ClientId, which may be null.
		/// </summary>
		public Allaren.UI.EntityUI.IRecordInfo ClientLink => Allaren.UI.EntityUI.RecordInfo.Create(Allaren.API.DTO.TypDanychRekordu.Klient, ClientId);
		#endregion

		#region Fields

		private Event _model;

		#endregion
	}
}
