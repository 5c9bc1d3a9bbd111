/*
 * Presents a menu as a popup page that can drill into nested groups. It starts at the given
 * sections under a "Menu" header. Execute is fed by MenuControl.ItemExecutor: it runs a button's
 * click and closes the popup, or treats any other item as a group and navigates into it, changing
 * the header and the items. The menu height is recomputed on each navigation but never drops below
 * a height already shown, and the menu's bindings are cleared when the page disappears.
 */
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.Styles;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Menus
{
    using Thickness = Xamarin.Forms.Thickness;
    using TextAlignment = Xamarin.Forms.TextAlignment;

    public class PopupMenuScreen : PopupPage
    {
        private readonly Label _headerText;
        private readonly MenuControl _menu;
        /// <summary>
        /// Largest height applied so far; keeps the frame from shrinking when a smaller subgroup
        /// opens.
        /// </summary>
        private double _minMenuSize;
        /// <summary>
        /// Root items shown when Navigate gets null.
        /// </summary>
        private readonly IList<MenuSourceItem> _sections;

        private readonly RelativeLayout _layout = new RelativeLayout();

        public PopupMenuScreen(IList<MenuSourceItem> sections)
        {
            _sections = sections;

            CloseWhenBackgroundIsClicked = true;
            InputTransparent = false;
            BackgroundInputTransparent = false;
            // The bottom padding clears AppBottomMenu.MenuHeight plus 16, so the popup sits above
            // the bar.
            Padding = new Thickness(56, 112, 56, AppBottomMenu.MenuHeight + 16);

            var borderColor = UIStyleManager.DividerColor.ToColor();

            _headerText = new Label
            {
                TextColor = UIStyleManager.PrimaryTextColor.ToColor(),
                Text = "Menu",
                Margin = new Thickness(16, 12, 16, 8),
                VerticalTextAlignment = TextAlignment.Center
            };

            var separator = new BoxView
            {
                BackgroundColor = borderColor,
                HeightRequest = 1
            };

            _menu = new MenuControl();
            _menu.VerticalOptions = LayoutOptions.StartAndExpand;
            _menu.ItemExecutor = Execute;
            // Fills the menu before the frame is assembled; Navigate reads the main page's height,
            // so MainPage must already be set.
            Navigate(null);

            var frame = new Frame()
            {
                BorderColor = borderColor,
                CornerRadius = 2,
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.Center,

                HasShadow = true
            };
            frame.Content = new StackLayout
            {
                Children =
                {
                    _headerText,
                    separator,
                    _menu
                }
            };

            Content = frame;
        }

        public async void ShowDialog()
        {
            // Pushed through the Rg popup navigation; as async void, callers cannot await it.
            await PopupNavigation.Instance.PushAsync(this);
        }

        public async void Close()
        {
            await PopupNavigation.Instance.RemovePageAsync(this);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs whenever the page leaves, including after Close.
            _menu.ClearBindings();
        }

        private void Execute(MenuSourceItem item)
        {
            if (item is MenuSourceButton menuscreenButton)
            {
                menuscreenButton.OnClick(_menu);
                Close();
            }
            else
            {
                // Any item that is not a MenuSourceButton is cast to MenuSourceGroup; any other
                // type throws InvalidCastException.
                Navigate((MenuSourceGroup)item);
            }
        }

        private void Navigate(MenuSourceGroup group)
        {
            _headerText.Text = group?.Caption ?? "Menu";
            _menu.Rebuild(group?.Items ?? _sections);

            // Example: page height 800 with vertical padding 112 + 100 = 212 caps at 588; a
            // TotalHeight of 288 gives 318. A later subgroup with 96 gives 126, but the max keeps
            // 318.
            var height = System.Math.Max(_minMenuSize, System.Math.Min(Xamarin.Forms.Application.Current.MainPage.Height - Padding.VerticalThickness, _menu.TotalHeight + 30));
            _menu.HeightRequest = height;
            _minMenuSize = height;
        }
    }
}
