/*
 * Email list filter whose IsActive is fixed at false; the constructor seeds Start and End from a
 * Month DateTimeRange with offset 0.
 */
using System;
using ELMEVEX;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;

namespace TalteZa.Models.CRM
{
	public class EmailListFilter : IFilter
	{
		#region Properties

		public bool IsActive => false;

		/// <summary>
		/// InRealization starts true, while Executed and Canceled start false.
		/// </summary>
		public bool InRealization { get; set; } = true;

		public DateTime Start { get; set; }

		public DateTime End { get; set; }

		public bool Executed { get; set; }

		public bool Canceled { get; set; }
		#endregion

		#region Constructor

		public EmailListFilter()
		{
			var range = new DateTimeRange(DateTimePart.Month, 0);
			var interval = range.GetInterval();
			this.Start = interval.Start;
			this.End = interval.End;
		}

		#endregion
	}
}
