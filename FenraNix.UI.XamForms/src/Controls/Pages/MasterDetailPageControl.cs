/*
 * Hosts a slide-out menu page beside a swappable detail page, the menu drawing a header with icon,
 * title and subtitle, a body, and an optional footer of toolbar buttons with one status caption.
 * The outer control forwards Icon, Title, Master and RebuildMenu to the nested MasterPage, which
 * owns every menu view. The nested page toggles its body between the caller's content and a menu
 * built lazily from the last items passed in. Tapping the header switches between them. Setting
 * Detail closes the drawer, and a null or placeholder detail is shown as an empty page.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Styles;
using FenraNix.UI.XamForms.Controls.Menus;
using FenraNix.UI.XamForms.Controls.Panels;
using FenraNix.UI.XamForms.Controls.Views;
using FenraNix.UI.XamForms.Extensions;
using FenraNix.UI.XamForms.Utils;
using FenraNix.UI.Controls.Common;
using Xamarin.Forms;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Panels;
using FenraNix.UI.Controls.Menus;
using System.ComponentModel;
using System.Linq;

namespace FenraNix.UI.XamForms.Controls.Pages
{
    using TextAlignment = Xamarin.Forms.TextAlignment;

    /// <summary>
    /// Exposes the menu and detail as untyped objects, so callers must pass a View for Master and a
    /// Page, a placeholder or null for Detail, or the casts throw.
    /// </summary>
    public class MasterDetailPageControl : MasterDetailPage, IPageWithCustomTitle, IMasterDetailControl
    {
        private readonly MasterPage _master;
        private object _detail;

        public IControlVisualController VisualController { get; }


        public object Icon
        {
            get => _master.Icon;
            set => _master.Icon = value;
        }
        public string Title
        {
            get => _master.Title;
            set => _master.Title = value;
        }
        public object Master
        {
            get => _master.Content;
            set => _master.Content = (View)value;
        }
        /// <summary>
        /// Returns what the caller last set, not what is on screen. A placeholder is kept here
        /// while an EmptyMainPage is displayed in its place, and an unchanged value is ignored.
        /// </summary>
        public object Detail
        {
            get => _detail;
            set
            {
                if (_detail != value)
                {
                    if (value == null || value is IPlaceholderControl)
                    {
                        _detail = value;
                        base.Detail = new EmptyMainPage();
                    }
                    else
                    {
                        _detail = ((Page)value);
                        base.Detail = (Page)value;
                    }
                }
            }
        }


        public MasterDetailPageControl()
        {
            VisualController = new XamFormsControlInfo(this);
            Visual = VisualMarker.Material;

            // The menu page must be assigned before anything else touches Master, because
            // OnPropertyChanging throws on any later change to Master once one is set.
            base.Master = _master = new MasterPage();
            var detail = new EmptyMainPage();
            base.Detail = detail;
            _detail = detail;
        }


        public void RebuildMenu(IList<MenuSourceItem> items, IList<MenuSourceItem> quickToolbar, IList<MenuSourceItem> status, IList<MenuSourceItem> statusBar)
        {
            _master.RebuildMenu(items, quickToolbar, status, statusBar);
        }

        /// <summary>
        /// Guards layout so a null Detail never leaves the base detail empty. An EmptyMainPage is
        /// substituted, and only once, since the type check skips it on later passes.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            if (Detail == null && !(base.Detail is EmptyMainPage))
                base.Detail = new EmptyMainPage();

            base.LayoutChildren(x, y, width, height);
        }
        protected override void OnPropertyChanging(string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);

            if (propertyName == nameof(Master) && base.Master != null)
                throw new InvalidOperationException();
        }
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Showing a new detail closes the drawer, so picking a page from the menu returns the
            // user to the detail view.
            if (propertyName == nameof(Detail))
                IsPresented = false;
        }


        #region MasterPage

        /// <summary>
        /// Owns all views of the drawer. The body shows either Content or the lazily built app
        /// menu, chosen by RefreshContent from AppMenuVisible and whether any menu items exist.
        /// </summary>
        private class MasterPage : ContentPage
        {
            private const string ArrowDown = "▼";
            private const string ArrowUp = "▲";


            private readonly CircleImageViewControl _iconView;
            private readonly Label _titleLabel, _subtitleLabel;
            private readonly Label _switchMenuLabel;
            private readonly ContentView _contentView;
            private View _content;
            private MenuControl _appMenu;
            private IList<MenuSourceItem> _appMenuItems;
            private readonly RelativeLayout _footerView;
            private readonly ToolboxMenuControl _footerMenu;
            private readonly Label _footerStatus;
            private string _title;
            private MenuSourceButton _footerStatusSource;


            private MasterDetailPageControl Parent => ((MasterDetailPageControl)base.Parent);
            public object Icon
            {
                get => _iconView.Image;
                set => _iconView.Image = value;
            }
            public string Title
            {
                get => _title;
                set
                {
                    if (_title != value)
                    {
                        _title = value;
                        // Empty lines are dropped, so "Home\n\nAdmin" gives title "Home" and
                        // subtitle "Admin". Any third line is ignored. "Home\n" splits to one
                        // entry, so the whole value, newline included, goes to the title and the
                        // subtitle is cleared.
                        var splitted = value?.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        if (splitted?.Length > 1)
                        {
                            _titleLabel.Text = splitted[0];
                            _subtitleLabel.Text = splitted[1];
                        }
                        else
                        {
                            _titleLabel.Text = value;
                            _subtitleLabel.Text = null;
                        }
                    }
                }
            }
            private bool AppMenuVisible { get; set; }
            public View Content
            {
                get => _content;
                set
                {
                    if (_content != value)
                    {
                        _content = value;
                        RefreshContent();
                    }
                }
            }


            public MasterPage()
            {
                var color = XamFormsTypesConverter.ToColor(UIStyleManager.PrimaryTextColor);

                // All header text and the icon border share the primary text color read once here,
                // so later style changes are not picked up by an existing page.
                _iconView = new CircleImageViewControl { Size = 48, BorderThickness = 0, BorderColor = color };
                _titleLabel = new Label { TextColor = color, FontSize = 14, FontAttributes = FontAttributes.Bold, VerticalTextAlignment = TextAlignment.Center };
                _subtitleLabel = new Label { TextColor = color, FontSize = 14, VerticalTextAlignment = TextAlignment.Center };
                _switchMenuLabel = new Label { TextColor = color, FontSize = 14, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start, HorizontalTextAlignment = TextAlignment.End, Text = ArrowDown };
                var line = new BoxView { Color = Color.Silver, HeightRequest = 1, VerticalOptions = LayoutOptions.End, HorizontalOptions = LayoutOptions.Fill };
                var tap = new BoxView { Color = Color.Transparent };
                var tapGesture = new TapGestureRecognizer();
                // Passes the negation of the stored flag, so each tap flips between the app menu
                // and Content.
                tapGesture.Tapped += (s, e) => RefreshContent(!AppMenuVisible);
                tap.GestureRecognizers.Add(tapGesture);
                _contentView = new ContentView();


                _footerView = new RelativeLayout { BackgroundColor = XamFormsTypesConverter.ToColor(UIStyleManager.DarkPrimaryColor), HeightRequest = 56, IsVisible = false };

                _footerMenu = new ToolboxMenuControl { DefaultButtonColor = UIStyleManager.TextColor };
                // The menu sits at width − 120 with a fixed width of 104 and height 24, centered
                // vertically. With a 320 wide, 56 high footer it spans x 200 to 304 at y 16.
                _footerView.Children.Add(_footerMenu, Constraint.RelativeToParent(x => x.Width - 3 * 24 - 2 * 24), Constraint.RelativeToParent(x => (x.Height - 24) / 2), Constraint.Constant(104), Constraint.Constant(24));
                _footerStatus = new Label { TextColor = XamFormsTypesConverter.ToColor(UIStyleManager.TextColor), FontSize = 14, VerticalTextAlignment = TextAlignment.Center };
                // The status label starts at x 16 and is as wide as the parent minus the menu
                // width minus 48. At width 320 that is 320 − 104 − 48 = 168, ending at 184, left
                // of the menu.
                _footerView.Children.Add(_footerStatus, Constraint.Constant(16), Constraint.RelativeToParent(x => (x.Height - 24) / 2), Constraint.RelativeToView(_footerMenu, (p, v) => p.Width - v.Width - 2 * 24), Constraint.Constant(24));


                // iOS gets a 44 top margin and no bottom margin. Other platforms get 16 and 9.
                var marginTop = XamFormsPlatform.Instance.Type == XamFormsPlatformType.Ios ? 44 : 16;
                var marginBottom = XamFormsPlatform.Instance.Type == XamFormsPlatformType.Ios ? 0 : 9;

                var layout = new Grid { RowSpacing = 0 };
                layout.AddColumns(10, 48, 4, GridLength.Star, GridLength.Auto, 24);
                layout.AddRows(marginTop, GridLength.Auto, GridLength.Auto, 16, GridLength.Star, GridLength.Auto, marginBottom);

                layout.AddChild(_iconView, 1, 1, 1, 2);
                layout.AddChild(_titleLabel, 3, 1);
                layout.AddChild(_subtitleLabel, 3, 2);
                layout.AddChild(_switchMenuLabel, 4, 2);
                layout.AddChild(line, 0, 3, 6, 1);
                // The transparent box spans the header rows above the separator and is added after
                // the header labels, so it sits on top and catches taps meant to toggle the menu.
                layout.AddChild(tap, 0, 0, 6, 4);
                layout.AddChild(_contentView, 0, 4, 6, 1);
                layout.AddChild(_footerView, 0, 5, 6, 1);

                base.Title = "Menu";
                base.Content = layout;
            }


            /// <summary>
            /// Drops the cached menu and clears its bindings so GetAppMenu rebuilds from the new
            /// items the next time the menu is shown. The body is refreshed at once, with the
            /// stored visibility flag.
            /// </summary>
            public void RebuildMenu(IList<MenuSourceItem> items, IList<MenuSourceItem> quickToolbar, IList<MenuSourceItem> status, IList<MenuSourceItem> statusBar)
            {
                _appMenuItems = items;
                _appMenu?.ClearBindings();
                _appMenu = null;
                RefreshContent();

                RefreshFooter(quickToolbar, status, statusBar);
            }
            /// <summary>
            /// A non-null argument also updates the stored flag. The menu is shown only when the
            /// flag is set and items exist. With no items the arrow is hidden and Content is shown,
            /// even if the flag stays true.
            /// </summary>
            private void RefreshContent(bool? toggleAppMenu = null)
            {
                if (toggleAppMenu != null)
                    AppMenuVisible = toggleAppMenu.Value;

                var appMenuVisibility = _appMenuItems?.Count > 0;
                var showAppMenu = (toggleAppMenu ?? AppMenuVisible) && appMenuVisibility;
                _switchMenuLabel.IsVisible = appMenuVisibility;
                _switchMenuLabel.Text = showAppMenu ? ArrowUp : ArrowDown;
                _contentView.Content = showAppMenu ? GetAppMenu() : _content;
            }
            /// <summary>
            /// Only the first status entry is used, and only if it is a MenuSourceButton. Toolbar
            /// buttons are the quick toolbar followed by the status bar items, or either list alone
            /// when the other is null.
            /// </summary>
            private void RefreshFooter(IList<MenuSourceItem> quickToolbar, IList<MenuSourceItem> status, IList<MenuSourceItem> statusBar)
            {
                var currentStatusItem = (status?.FirstOrDefault() as MenuSourceButton);
                var items = quickToolbar;
                if (statusBar != null)
                    items = items?.Concat(statusBar).ToList() ?? statusBar;

                // Detaches from the previous status source before rebinding, so an old button no
                // longer rewrites the caption and repeated rebuilds never stack handlers.
                if (_footerStatusSource != null)
                {
                    _footerStatusSource.PropertyChanged -= FooterStatusSource_PropertyChanged;
                    _footerStatusSource = null;
                }

                _footerMenu.ClearBindings();
                // The footer is hidden unless there is a status caption or a non-empty status bar.
                // Quick toolbar items alone do not show it.
                if (currentStatusItem == null && (statusBar == null || statusBar.Count == 0))
                {
                    _footerMenu.ClearBindings();
                    _footerView.IsVisible = false;
                }
                else
                {
                    _footerMenu.RebuildMenu(items);
                    _footerStatusSource = currentStatusItem;
                    if (_footerStatusSource != null)
                        _footerStatusSource.PropertyChanged += FooterStatusSource_PropertyChanged;

                    RefreshFooterStatus();
                    _footerView.IsVisible = true;
                }
            }
            private void RefreshFooterStatus()
            {
                _footerStatus.Text = _footerStatusSource?.Caption;
                // With no status source the label is hidden, while enabled falls back to true.
                _footerStatus.IsVisible = _footerStatusSource?.IsVisible ?? false;
                _footerStatus.IsEnabled = _footerStatusSource?.IsEnabled ?? true;
            }

            /// <summary>
            /// Creates the menu on first request and caches it until RebuildMenu clears it. It
            /// returns null when there are no items.
            /// </summary>
            private View GetAppMenu()
            {
                if (_appMenu != null)
                    return _appMenu;
                if (!(_appMenuItems?.Count > 0))
                    return null;

                _appMenu = new MenuControl { ItemExecutor = OnItemClicked };
                _appMenu.Rebuild(_appMenuItems);
                return _appMenu;
            }
            private void OnItemClicked(MenuSourceItem item) => ContextMenuHelper.Execute(item);


            private void FooterStatusSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                RefreshFooterStatus();
            }
        }

        #endregion
    }
}
