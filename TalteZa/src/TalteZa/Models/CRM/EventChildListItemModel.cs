/*
 * A child event row; ParentEventId links it to a parent event and may be null, and Model loads the
 * full Event lazily by Id.
 */
using System;

using Allaren.API.DTO.CRM;
using Allaren.Data.Repositories;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Models.CRM
{
	public class EventChildListItemModel : IEntityContainer<Event>
	{
		#region Properties

		public Event Model => _model ?? (_model = UnitOfWork.Instance.EventRepository.Get(Id));

		public int Id { get; set; }

		public DateTime? Created { get; set; }

		public string EmployeeName { get; set; }

		public string Subject { get; set; }

		public string Description { get; set; }

		public ZdarzenieStanRealizacji RealizationState { get; set; }

		/// <summary>
		/// OrdinalNumber and OrdinalNumberPrefix are kept as separate values; this class has no
		/// combined form of them.
		/// </summary>
		public int OrdinalNumber { get; set; }

		public string OrdinalNumberPrefix { get; set; }

		public int? ParentEventId { get; set; }
		#endregion

		#region Fields

		private Event _model;

		#endregion
	}
}
