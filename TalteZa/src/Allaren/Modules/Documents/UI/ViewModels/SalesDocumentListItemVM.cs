/*
 * List item for sales documents that adds an amount-due line on mobile only, right aligned and
 * coloured by ThirdTextColor.
 */
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Modules.Documents.Data.Models;
using Allaren.Utils;

namespace Allaren.Modules.Documents.UI.ViewModels
{
	public class SalesDocumentListItemVM : DocumentListItemVM
	{
		#region UI

		[UILayout(3, ColumnSpan = 2, Alignment = UILayoutAlignment.Right)]
		[UIStyle(ColorProperty = nameof(ThirdTextColor))]
		[UISupportedOn(UIPlatformKind.Mobile)]
		public string ToPayMobile
		{
			// The amount uses the "0.00" format followed by the currency code. For example, 12.5
			// becomes 12.50 under a culture that uses a dot separator.
			get { return TX("Do zapłaty: {0} {1}").SafeTranslationFormat(Model.ToPay.ToString("0.00"), Model.CurrencyCode); }
		}

		#endregion

		#region Constructors

		public SalesDocumentListItemVM(DocumentListItemModel model) : base(model) { }

		#endregion

		#region Public

		public UIColor ThirdTextColor { get { return Model.ThirdTextColor; } }

		#endregion
	}
}
