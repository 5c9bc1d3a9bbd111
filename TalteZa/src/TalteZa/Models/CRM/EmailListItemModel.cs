/*
 * An email row backed by an Event: the list shows Start, Number, Subject, ClientName, Type and
 * WasRead, and Model fetches the Event through EventRepository only when first read.
 */
using System;

using Allaren.Data.Repositories;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Models.CRM
{
	public class EmailListItemModel : IEntityContainer<Event>
	{
		#region Properties

		public Event Model => _model ?? (_model = UnitOfWork.Instance.EventRepository.Get(Id));

		public int Id { get; set; }

		public DateTime Start { get; set; }

		public string Number { get; set; }

		public string Subject { get; set; }

		public string ClientName { get; set; }

		public EMailType Type { get; set;}

		public bool WasRead { get; set; }
		#endregion

		#region Fields

		private Event _model;

		#endregion
	}
}
