using GlobalDataHelper = ELMEVEX.DataHelper;
using ELMEVEX.UI.Commands;
using ELMEVEX.UI.Controllers;

namespace ELMEVEX.UI.XamForms.Controls.Panels
{
	/// <summary>
	/// Контрол на форме.
	/// </summary>
	public class ContentPageControl : Xamarin.Forms.ContentPage, ICommandExecutor
	{
		public static Xamarin.Forms.BindableProperty ForegroundColorProperty =
			Xamarin.Forms.BindableProperty.Create("ForegroundColor", typeof(StyleColor), typeof(ContentPageControl), StyleColor.Default, Xamarin.Forms.BindingMode.TwoWay);

		public static Xamarin.Forms.BindableProperty BackgroundImageProperty =
			Xamarin.Forms.BindableProperty.Create("BackgroundImage", typeof(object), typeof(ContentPageControl), null, Xamarin.Forms.BindingMode.TwoWay);

		public static Xamarin.Forms.BindableProperty IconProperty =
			Xamarin.Forms.BindableProperty.Create("Icon", typeof(object), typeof(ContentPageControl), null, Xamarin.Forms.BindingMode.TwoWay);

		/// <summary>
		/// Флаг активности (отображения) страницы.
		/// </summary>
		/// <value>
		/// 	<c>true</c> если страница активна; иначе, <c>false</c>.
		/// </value>
		public bool IsActive { get; private set; }

		public StyleColor ForegroundColor
		{
			get => (StyleColor)GetValue(ForegroundColorProperty);
			set => SetValue(ForegroundColorProperty, value);
		}

		public object BackgroundImage
		{
			get => GetValue(BackgroundImageProperty);
			set => SetValue(BackgroundImageProperty, value);
		}

		public object Icon
		{
			get => GetValue(IconProperty);
			set => SetValue(IconProperty, value);
		}

		/// <summary>
		/// See <see cref="ICommandExecutor.CommandExecutionContext"/>.
		/// </summary>
		public ICommandExecutionContext CommandExecutionContext { get; set; }

		/// <summary>
		/// Представилась возможность обработата нажатие кнопки Back, до обработки событием самой страницей.
		/// </summary>
		protected internal bool OnNavigationBackButtonPressed() => false;

		protected override bool OnBackButtonPressed()
		{
			var controller = (CommandExecutionContext as IDynamicViewSection)?.ViewContext?.Controller as IControllerWithSystemBackCommandSupport;
			if (controller != null)
				if (controller.OnBackButton())
					return true;
			return base.OnBackButtonPressed();
		}

		/// <summary>
		/// Обработка отображения страницы.
		/// </summary>
		protected override void OnAppearing()
		{
			IsActive = true;
			base.OnAppearing();
		}

		/// <summary>
		/// Обработка закрытия страницы.
		/// </summary>
		protected override void OnDisappearing()
		{
			IsActive = false;
			base.OnDisappearing();
		}
	}
}
