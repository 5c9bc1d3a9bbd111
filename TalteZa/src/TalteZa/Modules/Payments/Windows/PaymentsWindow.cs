/*
 * Exported app window for payments, at order 12, whose availability follows
 * PaymentsPageVM.PageAvailable. Unlike the orders window, it wraps the new page view model in a
 * UIModelContext before returning it as content.
 */
using ELMEVEX.UI;
using FenraNix.UI.Design;
using FenraNix.UI.Design.Views;
using ELMEVEX.App.Windows;
using TalteZa.Modules.Payments.ViewModels;
using Allaren.UI.Windows;
using Allaren.Framework;


namespace TalteZa.Modules.Payments.Windows
{
	[VendoAppWindowExport]
	public class PaymentsWindow : VendoAppWindowBase
	{
		public override string Caption => "Płatności";

		public override object Image => AppIcons.Payments;

		public override float Order => 12;

		public override bool Available => PaymentsPageVM.PageAvailable;

		public override object CreateContent(IAppWindowContainer container)
		{
			return new FenraNix.UI.UIModelContext(
				new PaymentsPageVM()
			);
		}
	}
}
