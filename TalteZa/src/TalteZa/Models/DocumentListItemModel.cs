/*
 * A document row with values and payment totals; it derives the amount still owed and a text
 * color.
 */
using System;
using FenraNix.UI;
using FenraNix.UI.Styles;
using FenraNix.Utils;

using Allaren.Data.Repositories;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Entities;

namespace TalteZa.Models
{
	public class DocumentListItemModel : IEntityContainer<Document>
	{
		#region Properties

		private Document _model;

		public Document Model => _model ?? (_model = UnitOfWork.Instance.DocumentRepository.Get(Id));

		public int Id { get; set; }

		public int KindId { get; set; }

		public string FullNumber { get; set; }

		public DateTime Date1 { get; set; }

		public DateTime Date2 { get; set; }

		public decimal NetValue { get; set; }

		public decimal GrossValue { get; set; }

		public decimal Paid { get; set; }

		public string CurrencyCode { get; set; }

		public string ClientName { get; set; }

		public int EKindId { get; set; }

		public bool IsClosed { get; set; }

		/// <summary>
		/// Gross minus paid: 120 gross with 100 paid leaves 20, and an overpayment gives a negative
		/// value.
		/// </summary>
		public decimal ToPay => GrossValue - Paid;

		public UIColor ThirdTextColor
		{
			get
			{
				// Checked in order: KindId.In(1, 7) with a positive ToPay gives red, then a closed
				// document gives the secondary text color, else indigo chosen by dark mode.
				if (KindId.In(1, 7) && ToPay > 0)
					return Allaren.AppColors.Red;
				if (IsClosed)
					return UIStyleManager.SecondaryTextColor;
				return TalteZa.Data.Settings.CentralSettingsManager.IsDarkMode ? Allaren.AppColors.LightIndigo : Allaren.AppColors.Indigo;
			}
		}
		#endregion
	}
}
