/*
 * Implements a nav bar as a grouped ListView. Each group is an observable collection of items. A
 * header template draws each group as a separator and caption, and an item template draws each
 * item as an icon, a caption and an arrow when the item has more. Groups assigned through the
 * property become the list's items source directly. Tapping a row raises the item's Click, then
 * closes the flyout when the control sits in the master page of a MasterDetailPage. CreateGroup
 * and CreateItem hand out the Group and Item types the templates bind to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Navigations;
using FenraNix.UI.Styles;
using FenraNix.UI.XamForms.Controls.Common;
using FenraNix.UI.XamForms.Extensions;
using FenraNix.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Navigators
{
    using Thickness = Xamarin.Forms.Thickness;
    using TextAlignment = Xamarin.Forms.TextAlignment;

    public class XamFormsNavBarControl : ContentView, INavBarControl
    {
        /// <summary>
        /// Used for header height, default row height and the negative top padding.
        /// </summary>
        internal const int GroupHeight = 48;

        public IControlVisualController VisualController { get; }

        private IList<INavBarGroup> _groups;

        public IList<INavBarGroup> Groups
        {
            get => _groups;
            set
            {
                // A reference check, so reassigning the same list does nothing; changes inside an
                // ObservableCollection reach the ListView through its collection notifications.
                if (_groups != value)
                {
                    _groups = value;
                    _listView.ItemsSource = value;
                }
            }
        }

        public INavBarItem ActiveItem { get; set; }

        /// <summary>
        /// Always false, and the setter ignores its value.
        /// </summary>
        public bool FindPanelVisible { get => false; set { } }

        private readonly ListView _listView = new ListView();

        public XamFormsNavBarControl()
        {
            VisualController = new XamFormsControlInfo(this);

            _listView.IsPullToRefreshEnabled = false;
            _listView.HasUnevenRows = true;
            // Fallback height only; HasUnevenRows lets each ViewCell's own Height apply.
            _listView.RowHeight = GroupHeight;
            _listView.SeparatorVisibility = SeparatorVisibility.None;
            _listView.IsGroupingEnabled = true;
            _listView.GroupHeaderTemplate = CreateHeaderTemplate(false);
            _listView.ItemTemplate = CreateMenuTemplate();
            _listView.Footer = new StackLayout { HeightRequest = 16 };

            // Starts with an empty collection, so Groups is not null until a caller sets it so.
            Groups = new ObservableCollection<INavBarGroup>();

            // The negative top padding moves the list up by one header height, so the first
            // group's header lies above the visible area and is clipped.
            Padding = new Thickness(0, -GroupHeight, 0, 0);
            IsClippedToBounds = true;

            Content = _listView;
        }

        DataTemplate CreateHeaderTemplate(bool hide)
        {
            // Zero-height header variant; the constructor uses the visible one.
            if (hide)
                return new DataTemplate(() => new ViewCell { Height = 0, View = new Grid() });

            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // The header copies the list's background color at the time the cell is created.
                grid.BackgroundColor = _listView.BackgroundColor;
                grid.Padding = new Thickness(0, 0);

                // Columns 16, star, 16 and rows 8, 1, star: the separator fills the 1-unit row
                // across all three columns, and the caption sits bottom-aligned in the middle
                // column of the last row.
                grid.AddColumns(16, GridLength.Star, 16);
                grid.AddRows(8);
                grid.AddRows(1);
                grid.AddRows(GridLength.Star);

                var sep = new BoxView();
                sep.BackgroundColor = Color.Silver;
                grid.AddChild(sep, 0, 1, 3, 1);

                var label = new Label();
                label.FontSize = XamFormsPlatform.Instance.Type switch
                {
                    XamFormsPlatformType.Ios => 16,
                    _ => 14
                };
                label.TextColor = UIStyleManager.SecondaryTextColor.ToColor();
                label.VerticalTextAlignment = TextAlignment.End;
                label.SetBinding(Label.TextProperty, "Caption", BindingMode.OneWay);
                grid.AddChild(label, 1, 2, 1, 1);

                return new ViewCell { View = grid, Height = GroupHeight };
            });
        }

        DataTemplate CreateMenuTemplate()
        {
            return new DataTemplate(() =>
            {
                // Columns are icon 48, gap 16, caption star, arrow auto and a right margin of 16;
                // one 40-unit row inside 8 units of top and bottom padding makes the 48-unit cell.
                var c1W = 48;
                var c2W = 16;

                var primaryColor = UIStyleManager.PrimaryTextColor.ToColor();

                var grid = new Grid();
                grid.ColumnSpacing = 0;
                grid.RowSpacing = 0;
                grid.MinimumHeightRequest = 48;
                grid.Padding = new Thickness(16, 8, 16, 8);

                grid.RowDefinitions.Clear();
                grid.ColumnDefinitions.Clear();

                grid.AddRows(40);
                grid.AddColumns(c1W, c2W, GridLength.Star, GridLength.Auto, 16);

                var image = new ImageViewControl();
                image.DefaultColor = UIStyleManager.SecondaryTextColor;
                image.HeightRequest = 24;
                image.WidthRequest = image.HeightRequest;
                image.VerticalOptions = LayoutOptions.Center;
                image.SetBinding(ImageViewControl.ColorProperty, nameof(Item.Color), BindingMode.OneWay);
                image.SetBinding(ImageViewControl.ImageProperty, nameof(Item.Icon), BindingMode.OneWay);

                var label = new Label();
                label.FontSize = XamFormsPlatform.Instance.Type switch
                {
                    XamFormsPlatformType.Ios => 16,
                    _ => 14
                };
                label.TextColor = primaryColor;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.SetBinding(Label.TextProperty, "Caption", BindingMode.OneWay);

                var more = new Label();
                more.FontSize = XamFormsPlatform.Instance.Type switch
                {
                    XamFormsPlatformType.Ios => 16,
                    _ => 14
                };
                more.TextColor = primaryColor;
                more.VerticalTextAlignment = TextAlignment.Center;
                more.Text = "▶";
                // The arrow shows only when the bound item's HasMore is true.
                more.SetBinding(IsVisibleProperty, "HasMore", BindingMode.OneWay);

                grid.Children.Add(image, 0, 0);
                grid.Children.Add(label, 2, 0);
                grid.Children.Add(more, 3, 0);

                grid.AddTapGesture(x =>
                {
                    if (((BindableObject) x).BindingContext is Item item)
                    {
                        item.RaiseClick();

                        // Starts from this control's Parent, follows Parent links through
                        // Recursive and takes the first Page.
                        var page = base.Parent
                            .Recursive(y => y.Parent)
                            .FirstOrDefault(y => y is Page);
                        var masterPage = page?.Parent as MasterDetailPage;

                        // Closes the flyout only when that page is the Master of its
                        // MasterDetailPage; detail pages are left alone.
                        if (masterPage != null && masterPage.Master == page)
                            masterPage.IsPresented = false;
                    }
                });

                var cell = new ViewCell { View = grid, Height = 48 };

                return cell;
            });
        }

        public INavBarGroup CreateGroup()
        {
            return new Group();
        }

        public INavBarItem CreateItem()
        {
            return new Item();
        }

        /// <summary>
        /// The group is its own Items list, so items added to it raise collection notifications
        /// that the grouped ListView follows.
        /// </summary>
        internal class Group : ObservableCollection<INavBarItem>, INavBarGroup
        {
            public bool IsVisible { get; set; } = true;
            public string Caption { get; set; }
            public object Icon { get; set; }
            public object Tag { get; set; }
            public bool Expanded { get; set; }
            public IList<INavBarItem> Items => this;
            public override string ToString()
            {
                return Caption;
            }
        }

        internal class Item : INavBarItem
        {
            public bool IsVisible { get; set; } = true;
            public bool IsEnabled { get; set; } = true;
            public object Icon { get; set; }
            public string Caption { get; set; }
            public UIColor Color { get; set; }
            public bool HasMore { get; set; }
            public object Tag { get; set; }

            public event EventHandler Click;
            internal void RaiseClick()
            {
                // Disabled items ignore taps, and no Click is raised.
                if (!IsEnabled)
                    return;

                Click?.Invoke(this, EventArgs.Empty);
            }
            public override string ToString()
            {
                return Caption;
            }
        }
    }
}
