using Xamarin.Forms;
using ELMEVEX.UI.XamForms.Controls.Menu;

namespace ELMEVEX.UI.XamForms.Controls.Panels
{
	/// <summary>
	/// Контрол дополнен обработкой нажатия кнопки Back
	/// </summary>
	public class NavigationPageControl : NavigationPage
	{
		/// <summary>
		/// Initializes a new instance of <see cref="NavigationPageControl"/>.
		/// </summary>
		public NavigationPageControl(Page root)
			: base(root)
		{
			Popped += OnNavigation;
			PoppedToRoot += OnNavigation;
			Pushed += OnNavigation;
		}

		protected override bool OnBackButtonPressed()
		{
			return base.OnBackButtonPressed();
		}

		private void OnNavigation(object sender, NavigationEventArgs e)
		{
			IconToolbarItem.SendUpdateToolbarItemsMessage(sender);
		}
	}
}
