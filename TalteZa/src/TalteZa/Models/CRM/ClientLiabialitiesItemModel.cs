/*
 * A list row for a Document that carries display values and loads the full entity on demand
 * through UnitOfWork.Instance.
 */
using System;

using Allaren.Data.Repositories;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Models.CRM
{
	public class ClientLiabialitiesItemModel : IEntityContainer<Document>
	{
		#region Properties

		public Document Model => _model ?? (_model = UnitOfWork.Instance.DocumentRepository.Get(Id));

		public int Id { get; set; }

		public string FullNumber { get; set; }

		public DateTime Date1 { get; set; }

		public DateTime PaymentDate { get; set; }

		public string NetCurrency { get; set; }

		public string ToPaid { get; set; }

		public decimal ToPaidRaw { get; set; }

		/// <summary>
		/// Counts whole days since the date part of PaymentDate, ignoring its time, and never goes
		/// below zero: a payment date three days before today gives 3, and tomorrow gives -1, which
		/// becomes 0.
		/// </summary>
		public int OverdueDays => Math.Max(0, (DateTime.Today - PaymentDate.Date).Days);
		#endregion

		#region Fields

		private Document _model;

		#endregion
	}
}
