/*
 * Hosts a page's content in a wrapper, scrolling or plain as chosen when the page is built,
 * stacked above a bottom menu inside a RelativeLayout that becomes the real page content. The
 * wrapper's height shrinks by the menu's requested height less an overlap offset while the menu
 * counts as visible, and the menu is pinned to the bottom edge. Back presses go to a callback on
 * this page or, if none is set, on the parent tabbed page, before default handling. The nested
 * wrapper types use a controller that reports the page's visibility as their own and relays its
 * change events.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.XamForms.Controls.Common;
using FenraNix.UI.XamForms.Controls.Menus;
using FenraNix.UI.XamForms.Controls.Pages;
using FenraNix.UI.XamForms.Controls.Views;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Page = Xamarin.Forms.Page;
using VisualElement = Xamarin.Forms.VisualElement;

namespace FenraNix.UI.XamForms.Controls.Panels
{
    public class ContentPageControl : ContentPage, IControlWithPadding, IControl, IPageWithCustomTitle
    {
        #region Fields

        public static BindableProperty ForegroundColorProperty = BindableProperty.Create(nameof(ForegroundColor), typeof(UIColor), typeof(ContentPageControl), UIColor.Default, BindingMode.TwoWay);
        public static BindableProperty BackgroundImageProperty = BindableProperty.Create(nameof(BackgroundImage), typeof(object), typeof(ContentPageControl), null, BindingMode.TwoWay);
        /// <summary>
        /// The Icon setter converts the value into IconImageSource; this happens in the setter, not
        /// in a property-changed callback.
        /// </summary>
        public static BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(object), typeof(ContentPageControl), null, BindingMode.TwoWay);

        /// <summary>
        /// When it returns true the back press is consumed. While it is null, the parent
        /// TabbedPageControl's callback is used in its place.
        /// </summary>
        internal Func<bool> ExecuteBackButtonFunc { get; set; }

        /// <summary>
        /// Starts true. The wrapper's height constraint reads it, and HideMenu and ShowMenu flip it
        /// before their slide animations.
        /// </summary>
        private bool _bottomMenuIsVisible = true;
        private readonly RelativeLayout _layout;
        private readonly IPageContentWrapper _scroll;
        private readonly AppBottomMenu _bottomMenu;

        #endregion
        #region Properties

        public IControlVisualController VisualController { get; protected set; }

        internal AppBottomMenu Menu => _bottomMenu;
        public bool IsActive { get; private set; }

        public UIColor ForegroundColor
        {
            get => (UIColor)GetValue(ForegroundColorProperty);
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
            set
            {
                // Both sides are typed object, so this compares references. The same instance
                // skips the conversion, but an equal boxed value is converted again.
                if (Icon == value) return;

                SetValue(IconProperty, value);

                // Converted as a small white icon for the platform page.
                base.IconImageSource = XamFormsTypesConverter.ToImage(value, UIIconSize.Small, Color.White);
            }
        }

        public bool HasScroll => _scroll is PageContentWrapperWithScroll;
        public object Content
        {
            get => _scroll.Content;
            // This hides ContentPage.Content. The page's real content is the layout set in the
            // constructor, so this property reads and writes the wrapper's content, and any value
            // that is not a View fails the cast.
            set => _scroll.Content = (View)value;
        }

        public Thickness Padding
        {
            // Only a wrapper that is a Layout carries padding. Otherwise the getter gives
            // Thickness.Empty and the setter does nothing.
            get => _scroll is Layout layout ? XamFormsTypesConverter.FromThickness(layout.Padding) : Thickness.Empty;
            set
            {
                if (_scroll is Layout layout)
                    layout.Padding = XamFormsTypesConverter.ToThickness(value);
            }
        }

        #endregion
        #region Constructor

        public ContentPageControl(bool withScroll)
        {
            VisualController = new XamFormsControlInfo(this);

            Visual = VisualMarker.Material;

            _layout = new RelativeLayout();
            _scroll = !withScroll ? (IPageContentWrapper)new PageContentWrapper(this) : new PageContentWrapperWithScroll(this);
            _bottomMenu = new AppBottomMenu();

            // Constraints are evaluated when the layout lays out its children. Example: with a
            // parent height of 800, a menu HeightRequest of 56 and the menu visible, the wrapper
            // height is 800 - (56 - MenuFrameOffset), so the wrapper reaches MenuFrameOffset under
            // the menu's top. An unset HeightRequest is -1 in Xamarin.Forms, so the > 0 test then
            // gives the full 800, as does a hidden menu.
            _layout.Children.Add((View)_scroll, Constraint.Constant(0), Constraint.Constant(0), Constraint.RelativeToParent(x => x.Width), Constraint.RelativeToParent(x => x.Height - (_bottomMenuIsVisible && _bottomMenu.HeightRequest > 0 ? _bottomMenu.HeightRequest - AppBottomMenu.MenuFrameOffset : 0)));
            // The menu sits at y = parent height - HeightRequest, with its requested height. For
            // example, 800 and 56 put its top at 744. Hiding the menu only translates it, so its
            // slot stays where it is.
            _layout.Children.Add(_bottomMenu, Constraint.Constant(0), Constraint.RelativeToParent(x => x.Height - _bottomMenu.HeightRequest), Constraint.RelativeToParent(x => x.Width), Constraint.RelativeToParent(x => _bottomMenu.HeightRequest));
            // Keeps the layout inside the iOS safe area.
            On<iOS>().SetUseSafeArea(true);

            // Sets the inherited property directly, because the Content property here is
            // redirected to the wrapper.
            base.Content = _layout;
        }

        private async void HideMenu()
        {
            // The flag is set before awaiting, so a repeat call returns at once. Aborting the
            // named animation stops a running show slide, and the menu then moves down by its
            // rendered height over 250 ms.
            if (!_bottomMenuIsVisible)
                return;

            _bottomMenuIsVisible = false;
            _bottomMenu.AbortAnimation("TranslateTo");
            await _bottomMenu.TranslateTo(0, _bottomMenu.Height, 250);
        }
        private async void ShowMenu()
        {
            if (_bottomMenuIsVisible)
                return;

            _bottomMenuIsVisible = true;
            _bottomMenu.AbortAnimation("TranslateTo");
            await _bottomMenu.TranslateTo(0, 0, 250);
        }

        #endregion
        #region Menu

        internal void RebuildMenu(IList<MenuSourceItem> navigationItems, IList<MenuSourceItem> moreItems)
        {
            _bottomMenu.Rebuild(navigationItems, moreItems);
        }

        #endregion
        #region Others

        /// <summary>
        /// Lets CustomTitleView's back button run the protected back handling and learn whether the
        /// press was consumed.
        /// </summary>
        internal bool CallBackButtonPressed()
        {
            return OnBackButtonPressed();
        }
        /// <summary>
        /// Always reports the navigation back press as not handled.
        /// </summary>
        protected internal bool OnNavigationBackButtonPressed()
        {
            return false;
        }

        #endregion
        #region Events

        protected override bool OnBackButtonPressed()
        {
            // The ?? picks a callback by whether it is set, not by its result. If this page's
            // callback exists and returns false, the tabbed parent's callback is not asked and the
            // base handler runs.
            if ((ExecuteBackButtonFunc ?? (Parent as TabbedPageControl)?.ExecuteBackButtonFunc)?.Invoke() == true)
                return true;

            return base.OnBackButtonPressed();
        }
        protected override void OnAppearing()
        {
            IsActive = true;
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            IsActive = false;
            base.OnDisappearing();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }

        #endregion

        #region Interface: IPageWithCustomTitle

        string IPageWithCustomTitle.Title
        {
            get => Title;
            set => Title = value;
        }

        #endregion

        private class PageContentWrapperWithScroll : ScrollViewControl, IPageContentWrapper
        {
            public ContentPageControl Owner { get; }

            public PageContentWrapperWithScroll(ContentPageControl owner)
            {
                Owner = owner;
                VisualController = new Controller(this);
            }
        }
        private class PageContentWrapper : ContentViewControl, IPageContentWrapper
        {
            public ContentPageControl Owner { get; }

            public PageContentWrapper(ContentPageControl owner)
            {
                Owner = owner;
                VisualController = new Controller(this);
            }
        }

        /// <summary>
        /// Gives Controller the owning page for either kind of wrapper.
        /// </summary>
        private interface IPageContentWrapper : IContentControl
        {
            ContentPageControl Owner { get; }
        }

        /// <summary>
        /// Controller for the wrappers: their visibility state and change events come from the
        /// owning page's controller rather than from the wrapper's own.
        /// </summary>
        private class Controller : XamFormsControlInfo
        {
            private IPageContentWrapper Control => (IPageContentWrapper)base.Control;

            public override ControlVisibilityState State => Control.Owner.VisualController.State;

            public Controller(VisualElement control)
                : base(control)
            {
            }


            protected override void AttachVisibleChanged()
            {
                base.AttachVisibleChanged();
                Control.Owner.VisualController.VisibleChanged += Owner_VisualController_VisibleChanged;
            }
            protected override void DetachVisibleChanged()
            {
                Control.Owner.VisualController.VisibleChanged -= Owner_VisualController_VisibleChanged;
                base.DetachVisibleChanged();
            }

            private void Owner_VisualController_VisibleChanged(object sender, EventArgs e)
            {
                OnVisibleChanged();
            }
        }
    }
}
