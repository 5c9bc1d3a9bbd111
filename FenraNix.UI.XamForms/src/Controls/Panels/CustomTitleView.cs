/*
 * A horizontal bar made of a back button and a bold, centred, tail-truncated title, for a page
 * inside a navigation page. It tracks whichever Page becomes its parent: it mirrors that page's
 * Title through PropertyChanged and takes the bar text colour from the page's NavigationPage. When
 * reparented, it drops its subscription to the previous parent.
 */
using System;
using System.ComponentModel;
using FenraNix.UI.XamForms.Controls.Common;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Panels
{
    using Thickness = Xamarin.Forms.Thickness;
    using TextAlignment = Xamarin.Forms.TextAlignment;

    public class CustomTitleView : StackLayout
    {
        #region Fields

        private Page _parent;
        private readonly ImageButtonControl _backLabel;
        private readonly Label _titleLabel;

        #endregion

        #region Constructors

        /// <summary>
        /// The colour read here is only a starting value. OnParentSet replaces it when the parent
        /// page sits in a NavigationPage.
        /// </summary>
        public CustomTitleView(NavigationPage page)
        {
            Orientation = StackOrientation.Horizontal;
            HorizontalOptions = LayoutOptions.Fill;

            _backLabel = new ImageButtonControl { Icon = new UIIconWithColor(UIPlatformIcons.ArrowBack, UIColors.White) };
            _backLabel.Clicked += BackLabel_Clicked;
            _backLabel.SizeChanged += BackLabel_SizeChanged;
            Children.Add(_backLabel);

            _titleLabel = new Label
            {
                TextColor = page.BarTextColor,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Children.Add(_titleLabel);
        }

        #endregion

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // Detaching first stops a former parent's Title changes from writing into this view.
            if (_parent != null)
            {
                _parent.PropertyChanged -= Parent_PropertyChanged;
                _parent = null;
            }
            if (Parent is Page page)
            {
                _parent = page;
                _parent.PropertyChanged += Parent_PropertyChanged;
                _titleLabel.Text = page.Title;
                if (page.Parent is NavigationPage navigationPage)
                {
                    _titleLabel.TextColor = navigationPage.BarTextColor;
                }
            }
        }

        /// <summary>
        /// Pages of this library run their own back handling, and its result is ignored here. Any
        /// other page is popped as a modal, without animation and without awaiting.
        /// </summary>
        private void BackLabel_Clicked(object sender, EventArgs e)
        {
            if (_parent is ContentPageControl contentPageControl)
                contentPageControl.CallBackButtonPressed();
            else
            {
                if (_parent is TabbedPageControl tabbedPageControl)
                    tabbedPageControl.CallBackButtonPressed();
                else
                    _parent.Navigation.PopModalAsync(false);
            }
        }
        private void BackLabel_SizeChanged(object sender, EventArgs e)
        {
            // A right margin equal to the button width balances the button on the left, so the
            // centred text sits at the bar's centre. For example, a 48-wide button gives a right
            // margin of 48.
            _titleLabel.Margin = new Thickness(0, 0, _backLabel.Width, 0);
        }

        private void Parent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Page.Title))
                _titleLabel.Text = _parent.Title;
        }
    }
}
