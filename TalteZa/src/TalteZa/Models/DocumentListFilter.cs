/*
 * Document list filter with kind, client, payment and date criteria plus Opened and Closed flags,
 * both true by default; IsActive is fixed at false.
 */
using System;

using ELMEVEX;

using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.UI.Enums;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;

namespace TalteZa.Models
{
	public class DocumentListFilter : IFilter
	{
		#region Properties

		bool IFilter.IsActive => false;

		public int? DocumentKind { get; set; }

		/// <summary>
		/// Typed view over DocumentKind: both accessors read and write the same int?, and null maps
		/// to null in either direction.
		/// </summary>
		public EDocumentKind? EDocumentKind
		{
			get => (EDocumentKind?)DocumentKind;
			set => DocumentKind = (int?)value;
		}

		public int? ClientId { get; set; }

		public int? PaymentFormId { get; set; }

		public ePaymentStatus? PaymentStatus { get; set; }

		[Obsolete]
		public FilterIntervals? IntervalKind { get; set; }

		public DateTime? Start { get; set; }
		public DateTime? End { get; set; }

		public FilterDateTimePart? DateTimePart { get; set; }

		public int DateTimeOffset { get; set; }

		public bool IsInfinityStart { get; set; }

		public bool Opened { get; set; } = true;
		public bool Closed { get; set; } = true;

		#endregion

		#region Constructor

		public DocumentListFilter()
		{
			// IntervalKind is set to CurrentMonth next to DateTimePart Month and offset 0; Start
			// and End then come from the Month range at offset 0.
			FilterIntervals interval = FilterIntervals.CurrentMonth;
			var part = new DateTimeRange(FenraNix.UI.DateTimePrecision.Month, 0);
			DateTimePart = FilterDateTimePart.Month;
			DateTimeOffset = 0;
			IntervalKind = interval;

			var interval1 = part.GetInterval();
			Start = interval1.Start;
			End = interval1.End;
		}

		#endregion
	}
}
