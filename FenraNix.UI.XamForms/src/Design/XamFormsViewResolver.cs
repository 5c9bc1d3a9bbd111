/*
 * Turns resolved window and view models into Xamarin.Forms pages and views, overriding
 * UIViewResolver where Forms differs, chiefly in that pages cannot sit inside views. For a window,
 * CreateView fills a master-detail page's master from the "Navigation" section and applies icon
 * and caption. It then either wraps the page in a navigation page or, when building into a view
 * container, returns a button that opens the page. Non-page content headed for a window, dock
 * element or detail container is wrapped into ContentPageControl, and that wrapper's no-scroll
 * choice feeds GetContainerPadding. The other overrides tune labels, buttons, lists and child
 * margins.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.BindingWrappers;
using FenraNix.UI.Controls.Common;
using FenraNix.UI.Design;
using FenraNix.UI.Design.Controls;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.ViewModels;
using FenraNix.UI.Design.Views;
using FenraNix.UI.Styles;
using FenraNix.UI.Windows;
using FenraNix.UI.XamForms.Controls;
using FenraNix.UI.XamForms.Controls.Common;
using FenraNix.UI.XamForms.Controls.Grids;
using FenraNix.UI.XamForms.Controls.Layouts;
using FenraNix.UI.XamForms.Controls.Panels;
using FenraNix.UI.XamForms.Controls.Pages;
using FenraNix.UI.XamForms.Controls.Views;
using FenraNix.UI.XamForms.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Design
{
    public class XamFormsViewResolver : UIViewResolver
    {
        protected override bool DiagnosticMode => false;
        /// <summary>
        /// Containers get an even 12-unit padding, while label, description and control margins are
        /// zero. Spacing is left to container padding and to SetChildLayout below.
        /// </summary>
        protected override Thickness DefaultContainerFullPadding => new Thickness(12);
        protected override Thickness DefaultContainerPadding => new Thickness(12);
        protected override Thickness DefaultLabelMargin => new Thickness(0, 0, 0, 0);
        protected override Thickness DefaultDescriptionMargin => new Thickness(0, 0, 0, 0);
        protected override Thickness DefaultControlMargin => new Thickness(0, 0, 0, 0);

        public override object CreateView(UIWindowModel model)
        {
            var v = base.CreateView(model);

            // The pattern variable is assigned again in the second test. So parent holds the
            // master-detail control whether it is the view itself or the content of a window view.
            if (v is MasterDetailPageControl parent || (parent = (v as IWindow)?.Content as MasterDetailPageControl) != null)
            {
                // Only the first section named "Navigation" is used; when none exists, the master
                // is left as the base built it.
                var nav = WindowModel.Sections.FirstOrDefault(x => x.Name == "Navigation");
                if (nav != null)
                    parent.Master = Accept(nav.View);
            }

            if (v is Page page)
            {
                // Bindings are added on the view control the builder registered for this page, so
                // icon and title follow the view model's members.
                var target = Builder.GetViewControl(page);

                // Only pages with a custom title take an icon. A bound member wins over a fixed
                // icon, and with neither the default window icon is used.
                if (model.Icon != null && page is IPageWithCustomTitle pt)
                {
                    if (model.Icon.IconMember != null)
                        target.AddBinding("Icon", model.Icon.IconMember);
                    else if (model.Icon.Icon != null)
                        pt.Icon = model.Icon.Icon;
                    else
                        pt.Icon = GetDefaultWindowIcon();
                }
                // A bound caption member wins over fixed text; empty text leaves the title as the
                // base set it.
                if (model.Caption != null)
                {
                    if (model.Caption.TextMember != null)
                        target.AddBinding("Title", model.Caption.TextMember);
                    else if (!model.Caption.Text.IsEmpty)
                        page.Title = model.Caption.Text.ToString();
                }

                // A Forms page cannot be placed inside a view. So when the container is a view, a
                // button carrying the caption stands in for the page and opens it when clicked.
                if (Builder.Settings.Container is View)
                {
                    var btn = new ButtonControl();
                    var bindings = RegisterRootControl(btn, null);

                    if (model.Caption != null)
                    {
                        if (model.Caption.TextMember != null)
                            bindings.AddBinding("Text", model.Caption.TextMember);
                        else if (!model.Caption.Text.IsEmpty)
                            btn.Text = model.Caption.Text.ToString();
                    }

                    // Over the shown window, as the platform shows its windows (XamFormsAppContext pushes them modally on the main page).
                    btn.Click += (s, e) => Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(page, false);

                    return btn;
                }

                v = new NavigationPageControl(page);
            }

            return v;
        }
        /// <summary>
        /// Takes the base content, gets the control behind its layout, and makes that the window's
        /// page, wrapping it in a content page unless it already is one. The cast throws
        /// InvalidCastException when the layout is not an IControlVisualController.
        /// </summary>
        protected override object CreateWindowContent(IWindow window, UIVisualModel model)
        {
            var content = base.CreateWindowContent(window, model);
            var f = ((IControlVisualController)GetControlLayout(content)).Control;

            content = WrapToContentPage(f, model);
            window.Content = content;

            return content;
        }
        /// <summary>
        /// Only content going into a dock element or a master-detail detail container becomes a
        /// page. Placeholders in a detail container stay as they are, and content for any other
        /// container is returned unchanged.
        /// </summary>
        protected override object CreateView(UIVisualModel model)
        {
            var content = base.CreateView(model);
            var container = Builder.Settings.Container;

            var wrap = container is FenraNix.UI.Controls.Panels.IDockElement || (container is BindingMasterDetailControl.DetailContainer && !(content is IPlaceholderControl));

            if (wrap)
            {
                content = WrapToContentPage(content, model);
            }

            return content;
        }

        /// <summary>
        /// Pages pass through untouched; anything else becomes the content of a new
        /// ContentPageControl. The final cast holds because both paths end with a Page.
        /// </summary>
        Page WrapToContentPage(object content, UIVisualModel model)
        {
            if (!(content is Page))
            {
                // Scrolling is turned off only for a content page whose content is a grid layout
                // using containers. Such a page gives ContentPageControl(false), and
                // GetContainerPadding then returns empty padding for it.
                var noScroll = model is UIContentPageModel cp && cp.Content is UIGridLayoutModel gm && gm.UseContainers;

                var p = new ContentPageControl(!noScroll);
                p.Content = content;

                SetContainerLayout(p, content);
                SetChildLayout(p, content, model);

                content = p;
            }

            return (Page)content;
        }
        protected override object VisitContentPageModel(UIContentPageModel model)
        {
            var v = VisitContentPageModelCore(model);
            
            if (Builder.Settings.PartialView)
                return v;

            return v;
        }
        protected object VisitContentPageModelCore(UIContentPageModel model)
        {
            // Partial views skip the centering check and return the content as built.
            if (Builder.Settings.PartialView)
                return Accept(model.Content);

            // With no UIWindowLayoutAttribute on the context model the value is null, which
            // GetValueOrDefault turns into false, so centering is off.
            var center = (Builder.ContextDescriptor.Model.GetAttribute<UIWindowLayoutAttribute>()?.CenterCardView).GetValueOrDefault();

            if (center)
            {
                var grid = Accept(model.Content);
                // Centering applies only when the content is a Forms view: it gets a 50-unit
                // margin on every side and is centered vertically.
                if (grid is View v)
                {
                    v.Margin = new Xamarin.Forms.Thickness(50);
                    v.VerticalOptions = LayoutOptions.Center;
                }

                return grid;
            }
            else
                return Accept(model.Content);
        }

        protected override object VisitStackLayoutModel(UIStackLayoutModel model)
        {
            if (model.Children.Count != 1)
                return base.VisitStackLayoutModel(model);

            // Forms' layouts take views only: a page (the dock manager's master-detail page) that is a layout's one child
            // takes the layout's place, and so becomes the window's page (CreateView, PageWindow).
            var child = Accept(model.Children[0]);
            if (child is Page)
                return child;

            // A single non-page child still gets its own stack from the control factory,
            // registered and laid out before the child is added.
            var stack = ControlFactory.CreateStackLayoutControl();
            RegisterControl(stack);
            SetChildLayout(stack, child, model.Children[0]);
            stack.Children.Add(child);
            return stack;
        }
        protected override object VisitLabelModel(UILabelModel model)
        {
            var result = base.VisitLabelModel(model);
            var l = result as LabelControl;
            
            // Inside list items, a label keeps any color it was given, but one left at the default
            // takes the primary text color. IsLabel is cleared either way.
            if (l != null && Builder.Settings.ListItem)
            {
                if (l.Color.IsDefault)
                    l.Color = UIStyleManager.PrimaryTextColor;
                l.IsLabel = false;
            }

            return result;
        }
        protected override object VisitButtonModel(UIButtonModel model)
        {
            var result = base.VisitButtonModel(model);

            // Image-only buttons get a transparent 32 by 30 box, a 1-unit bottom margin, and the
            // image on the right with no spacing. The cast assumes the base returned a
            // ButtonControl.
            if (model.ImageOnly.GetValueOrDefault())
            {
                var btn = (ButtonControl)result;
                btn.BackgroundColor = Color.Transparent;
                btn.HeightRequest = 30;
                btn.WidthRequest = 32;
                btn.Margin = new Xamarin.Forms.Thickness(0, 0, 0, 1);
                btn.ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Right, 0);
            }

            return result;
        }
        protected override object VisitGroupViewModel(UIGroupViewModel model)
        {
            return base.VisitGroupViewModel(model);
        }
        protected override object VisitDataControlModel(UIDataControlModel model)
        {
            return base.VisitDataControlModel(model);
        }

        protected override UIViewControl CreateListControl(UIDataControlModel model, ListControlSettings settings)
        {
            // Stacked lists use ListStackViewControl; every other view type uses ListViewControl,
            // which also takes the item template and grouping.
            if (settings.ViewType == UIListViewType.Stacked)
            {
                var listView = new ListStackViewControl();

                var viewControl = RegisterRootControl(listView, model.Property);

                // Selection follows SelectMode. Manual turns selection off, and Multi or CheckOnly
                // allow several items. Any other mode gives AllowSelect true and MultiSelect
                // false.
                listView.AllowSelect = !(settings.SelectMode == UIListSelectMode.Manual);
                listView.MultiSelect = (settings.SelectMode == UIListSelectMode.Multi || settings.SelectMode == UIListSelectMode.CheckOnly);
                listView.ItemMenu = CreateContextMenu(settings.ItemMenu);
                // Focus and selection members are bound only when given, the data source is bound
                // to the model's property, and an enter command is wired to item clicks.
                if (settings.FocusedItemMember != null)
                    viewControl.AddBinding("FocusedItem", settings.FocusedItemMember, false);
                if (settings.SelectedRowsMember != null)
                    viewControl.AddBinding("SelectedRows", settings.SelectedRowsMember, false);
                viewControl.AddBinding("DataSource", model.Property);
                if (settings.EnterCommand != null)
                    Builder.AddActionBinding(listView, "ItemClick", settings.EnterCommand);

                return viewControl;
            }
            else
            {
                var listView = new ListViewControl();
                listView.ItemViewModel = settings.ItemTemplate;

                var viewControl = RegisterRootControl(listView, model.Property);

                listView.AllowSelect = !(settings.SelectMode == UIListSelectMode.Manual);
                listView.MultiSelect = (settings.SelectMode == UIListSelectMode.Multi || settings.SelectMode == UIListSelectMode.CheckOnly);
                listView.ItemMenu = CreateContextMenu(settings.ItemMenu);
                if (settings.GroupMemberProperty != null)
                    viewControl.AddBinding("GroupMember", settings.GroupMemberProperty, false);
                else
                    listView.GroupMember = settings.GroupMember;
                if (settings.FocusedItemMember != null)
                    viewControl.AddBinding("FocusedItem", settings.FocusedItemMember, false);
                if (settings.SelectedRowsMember != null)
                    viewControl.AddBinding("SelectedRows", settings.SelectedRowsMember, false);
                viewControl.AddBinding("DataSource", model.Property);
                if (settings.EnterCommand != null)
                    Builder.AddActionBinding(listView, "ItemClick", settings.EnterCommand);

                return viewControl;
            }
        }
        
        protected override Thickness GetContainerPadding(object container, object content)
        {
            // Content pages without scrolling, as chosen in WrapToContentPage, get no padding;
            // every other container falls back to the base.
            if (container is ContentPageControl c && !c.HasScroll)
                return Thickness.Empty;

            return base.GetContainerPadding(container, content);
        }

        protected override void SetChildLayout(object container, object content, UIVisualModel contentModel)
        {
            // The base runs first so that the margins set below replace any margin it set.
            base.SetChildLayout(container, content, contentModel);

            if (content is GroupPanelControl groupPanel)
                groupPanel.Margin = new Xamarin.Forms.Thickness(0, 0, 0, 16);
            else if (content is ButtonControl button)
                button.Margin = new Xamarin.Forms.Thickness(0, 10, 0, 0);
            else if (content is ListView list && container is IControlWithPadding cp)
            {
                var m = cp.Padding;
                list.Margin = new Xamarin.Forms.Thickness(-m.Left, -m.Top, -m.Right, -m.Bottom);
            }
        }
    }
}
