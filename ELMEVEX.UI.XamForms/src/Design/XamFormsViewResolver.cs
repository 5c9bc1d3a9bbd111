/*
 * Adapts the shared UIViewResolver to Xamarin.Forms by overriding its visit and create hooks,
 * letting the base build each control and then adjusting it. CreateView wraps a root-level,
 * non-partial View in a ContentPageControl, then sets colours and a Title binding on any resulting
 * page. Content pages that have hot commands are layered in a RelativeLayout with floating action
 * buttons stacked at the bottom right. Other overrides apply styling to scroll views, list-item
 * labels, image-only buttons, group-panel command buttons, entry colours and placeholders.
 * CreateListControl builds and binds a ListViewControl. Every control passed to RegisterControl
 * also gets Focused and Unfocused action bindings.
 */
using System;
using System.Linq;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI.Attributes;
using ELMEVEX.UI.Design;
using ELMEVEX.UI.Design.Models.Controls;
using ELMEVEX.UI.Desktop.Controls.Grids;
using ELMEVEX.UI.Desktop.Controls.Layouts;
using ELMEVEX.UI.Design.ViewModels;
using ELMEVEX.UI.Design.Views;
using ELMEVEX.UI.XamForms.Controls.Common;
using ELMEVEX.UI.XamForms.Controls.Editors;
using ELMEVEX.UI.XamForms.Controls.Grids;
using ELMEVEX.UI.XamForms.Controls.Panels;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Design
{
    public class XamFormsViewResolver : UIViewResolver
    {
        protected override bool DiagnosticMode => false;

        protected override Thickness DefaultContainerFullPadding => new Thickness(0, 0, 0, 0);

        protected override Thickness DefaultContainerPadding => new Thickness(0, 0, 0, 0);

        protected override Thickness DefaultLabelMargin => new Thickness(0, 0, 0, 0);

        protected override Thickness DefaultDescriptionMargin => new Thickness(0, 0, 0, 0);

        protected override Thickness DefaultControlMargin => new Thickness(0, 0, 0, 0);

        protected override object CreateView(IUIViewBuilder context, UIVisualModel model)
        {
            object resultView = base.Accept(context, model);

            // True when the model itself, or any child returned by GetChildren, is a data control
            // of kind ButtonEdit. It is used only to drop the page padding.
            bool hasLabel = (model as UIDataControlModel)?.ControlSettings.Kind == UIControlKind.ButtonEdit 
                || (model is IUIVisualModelTree tree && tree.GetChildren().Any(x => (x as UIDataControlModel)?.ControlSettings.Kind == UIControlKind.ButtonEdit));
            // Wrapping applies only to the outermost view (ViewLevel 0) of a full build; partial
            // views and nested levels return the bare view.
            if (resultView is View && !context.Settings.PartialView && context.Settings.ViewLevel == 0)
            {
                var page = new ContentPageControl()
                {
                    Content = (View)resultView,
                    Padding = !hasLabel && !(resultView is PlaceholderControl) ? XamFormsTypesConverter.ToThickness(DefaultContainerFullPadding) : default(Thickness),
                };
                resultView = page;
            }

            // Covers both the page just created above and a Page the base produced directly.
            if (resultView is Page resultPage)
            {
                if (resultPage is ContentPageControl)
                {
                    ((ContentPageControl)resultPage).ForegroundColor = (model.Style?.Color) ?? StyleColor.Default;
                    ((ContentPageControl)resultPage).BackgroundImage = model.Style?.BackgroundImage;
                }

                // Every page gets its Title bound with a null member and a ToString descriptor.
                context.AddDataBinding(resultPage, nameof(ContentPage.Title), null, ReflectionMemberDescriptor.CreateToStringDescriptor(), false, true);
            }

            return resultView;
        }

        /// <summary>
        /// For full builds with at least one hot command, the page content is layered under
        /// floating action buttons. Partial builds and builds with no commands return the content
        /// from VisitContentPageModelCore unchanged.
        /// </summary>
        protected override object VisitContentPageModel(IUIViewBuilder context, UIContentPageModel model)
        {
            var resultView = VisitContentPageModelCore(context, model);

            if (context.Settings.PartialView)
                return resultView;

            var commands = context.ModelDescriptor.GetHotCommands().ToList();
            if (commands.Count == 0)
                return resultView;

            var relativeLayout = new RelativeLayout();
            RegisterControl(context, relativeLayout);
            // Null x and y constraints with width and height tied to the parent make the content
            // fill the whole layout.
            relativeLayout.Children.Add(
                (View)resultView,
                null,
                null,
                Constraint.RelativeToParent(x => x.Width),
                Constraint.RelativeToParent(x => x.Height));

            for (var i = 0; i < commands.Count; i++)
            {
                var actionView = new FloatingActionButtonControl();
                RegisterControl(context, actionView);
                actionView.ImageOnly = true;
                actionView.Command = commands[i].Command;
                context.AddActionBinding(actionView, "Click", actionView.Command.Name, true);
                var margin = 16;

                var height = actionView.HeightRequest;
                // Each button is lifted by its index. With a HeightRequest of 56, button 0 gets 0,
                // button 1 gets 72 and button 2 gets 144; on iOS the step is 10 smaller (62, 124).
                var offsetY = (height + margin - (XamFormsPlatform.Instance.Type == XamFormsPlatformType.Ios ? 10 : 0)) * i;

                // Right and bottom edges sit 16 in from the parent's. The constraints read the
                // button's actual Width and Height, which are known only after layout.
                relativeLayout.Children.Add(
                    actionView,
                    Constraint.RelativeToParent(x => x.Width - actionView.Width - margin),
                    Constraint.RelativeToParent(x => x.Height - actionView.Height - margin - offsetY));

                // Re-runs the layout once a button gets its real size, so the constraints above
                // are recomputed with it.
                actionView.SizeChanged += (sender, args) => relativeLayout.ForceLayout();
            }

            return relativeLayout;
        }

        /// <summary>
        /// Partial builds return the content alone. If the component's UIWindowLayout attribute
        /// (looked up with inheritance) sets CenterCardView, the content gets a margin of 50 and
        /// vertical centring. AutoSize content is wrapped in a new scroll view model, and anything
        /// else is built as is.
        /// </summary>
        protected object VisitContentPageModelCore(IUIViewBuilder context, UIContentPageModel model)
        {
            if (context.Settings.PartialView)
                return base.Accept(context, model.Content);

            var isCentered = context.ModelDescriptor.Model.Component
                                 .GetCustomAttribute<UIWindowLayout>(true)?.CenterCardView ?? false;
            if (isCentered)
            {
                var view = base.Accept(context, model.Content);
                if (view is View v)
                {
                    v.Margin = new Thickness(50);
                    v.VerticalOptions = LayoutOptions.Center;
                }

                return view;
            }

            // A null Content counts as not AutoSize.
            if (model.Content?.AutoSize ?? false)
                return base.Accept(context, new UIScrollViewModel { Content = model.Content });

            return base.Accept(context, model.Content); 
        }

        protected override object VisitScrollViewModel(IUIViewBuilder context, UIScrollViewModel model)
        {
            var resultView = base.VisitScrollViewModel(context, model);

            // Scroll View container style
            if (resultView is ScrollViewControl scrollView)
                scrollView.Padding = new Thickness(10);

            return resultView;
        }

        protected override object VisitLabelModel(IUIViewBuilder context, UILabelModel model)
        {
            var resultView = base.VisitLabelModel(context, model);

            // List item style
            if (resultView is LabelControl labelControl && context.Settings.ListItem)
            {
                if (labelControl.Color.IsDefault)
                    labelControl.Color = UIStyleManager.PrimaryTextColor;

                labelControl.IsLabel = false;
            }
            return resultView;
        }

        protected override object VisitButtonModel(IUIViewBuilder context, UIButtonModel model)
        {
            var resultView = base.VisitButtonModel(context, model);

            // Image only buttons style
            if (model.ImageOnly == true)
            {
                ((Button)resultView).BackgroundColor = Color.Transparent;
                ((ButtonControl)resultView).HeightRequest = 30;
                ((ButtonControl)resultView).WidthRequest = 32;
                ((View)resultView).Margin = new Thickness(0, 0, 0, 1);
                ((ButtonControl)resultView).ContentLayout =
                    new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Right, 0);
            }
            return resultView;
        }

        protected override object VisitGroupViewModel(IUIViewBuilder context, UIGroupViewModel model)
        {
            var resultView = base.VisitGroupViewModel(context, model);

            // Each group command is built as an image-only button model through base.Accept and
            // appended to the panel's ButtonsContainer; groups with no commands are left
            // untouched.
            if (model.Commands != null && model.Commands.Count > 0 && resultView is GroupPanelControl groupPanel)
            {
                var buttonsContainer = groupPanel.ButtonsContainer;
                foreach (var item in model.Commands)
                {
                    var buttonModel = new UIButtonModel
                    {
                        ImageOnly = true,
                        Command = item
                    };
                    var button = (ButtonControl)base.Accept(context, buttonModel);
                    button.Margin = new Thickness(3, 10, 0, 1);
                    buttonsContainer.Children.Add(button);
                }
            }
            return resultView;
        }

        protected override object VisitDataControlModel(IUIViewBuilder context, UIDataControlModel model)
        {
            var resultView = base.VisitDataControlModel(context, model);

            // Only an Entry with a non-default style colour has its text colour overridden.
            if (model.Style != null 
                && resultView is Entry entry)
            {
                if (!model.Style.Color.IsDefault)
                    entry.TextColor = XamFormsTypesConverter.ToColor(model.Style.Color);
            }

            return resultView;
        }

        protected override object CreateStringControl(IUIViewBuilder context, UIDataControlModel model, UIStringControlSettings settings)
        {
            var resultView = base.CreateStringControl(context, model, settings);

            // With a non-empty Display, the placeholder is bound to TextMember when one is given,
            // otherwise it is set once from Display.Text.
            if (model.Display != null && !model.Display.IsEmpty
                && resultView is TextEditControl textControl)
            {
                if (model.Display.TextMember != null)
                    context.AddDataBinding(textControl, "Placeholder", model.DataMember, model.Display.TextMember, false, true);
                else
                    textControl.Placeholder = model.Display.Text.ToString();
            }

            return resultView;
        }

        protected override object CreateNumericControl(IUIViewBuilder context, UIDataControlModel model, UINumericControlSettings settings)
        {
            var resultView = base.CreateNumericControl(context, model, settings);

            // Same placeholder rule as for string editors, applied to numeric editors.
            if (model.Display != null && !model.Display.IsEmpty 
                && resultView is NumericEditControl richNumericControl)
            {
                if (model.Display.TextMember != null)
                    context.AddDataBinding(richNumericControl, "Placeholder", model.DataMember, model.Display.TextMember, false, true);
                else
                    richNumericControl.Placeholder = model.Display.Text.ToString();
            }
            return resultView;
        }

        /// <summary>
        /// Builds the list directly instead of using the base, and returns it both as the result
        /// and through realControl.
        /// </summary>
        protected override object CreateListControl(IUIViewBuilder context, UIDataControlModel model, UIListControlSettings settings, out object realControl)
        {
            var listControl = new ListViewControl();
            realControl = listControl;

            listControl.HasUnevenRows = false;
            // SelectMode None disables selection; MultiCheckBoxes and MultiSelect enable
            // multi-select, and any other mode allows single selection.
            listControl.AllowSelect = settings.SelectMode != UIListSelectMode.None;
            listControl.MultiSelect = settings.SelectMode == UIListSelectMode.MultiCheckBoxes
                                      || settings.SelectMode == UIListSelectMode.MultiSelect;
            ((IListViewControl)listControl).ItemTemplate = settings.ItemTemplate;
            // The delete command, when present, is added ahead of the item commands, so it is
            // first in the list.
            if (settings.DeleteCommand != null)
                listControl.Commands.Add(settings.DeleteCommand.Command);
            listControl.Commands.AddRange(settings.ItemCommands.Select(x => x.Command));

            // A bound GroupMemberProperty takes precedence over the static GroupMember value.
            if (settings.GroupMemberProperty != null)
                context.AddDataBinding(listControl, nameof(listControl.GroupMember), model.DataMember, settings.GroupMemberProperty, false, false);
            else
                listControl.GroupMember = settings.GroupMember;

            if (settings.FocusedRowMember != null)
                context.AddDataBinding(listControl, nameof(listControl.FocusedRow), model.DataMember, settings.FocusedRowMember, false, false);

            if (settings.SelectedRowsMember != null)
                context.AddDataBinding(listControl, nameof(listControl.SelectedRows), model.DataMember, settings.SelectedRowsMember, false, false);

            // DataSource is always bound to the model's DataMember; the focused-row and
            // selected-rows bindings are added only when their members are set.
            context.AddDataBinding(listControl, nameof(listControl.DataSource), model.DataMember, model.DataMember, true, true);

            // RowEnter is bound only when the enter command has a non-empty name.
            if (!string.IsNullOrEmpty(settings.EnterCommand?.CommandName))
                context.AddActionBinding(listControl, nameof(listControl.RowEnter), settings.EnterCommand?.CommandName, false);

            return listControl;
        }

        protected override void RegisterControl(IUIViewBuilder context, object control)
        {
            base.RegisterControl(context, control);

            // Every control registered through this resolver, including the layout and the
            // floating buttons above, has its focus changes routed to the "@Focused" and
            // "@Unfocused" actions.
            context.AddActionBinding(control, nameof(View.Focused), "@Focused", false);
            context.AddActionBinding(control, nameof(View.Unfocused), "@Unfocused", false);
        }

        protected override void SetChildLayout(ILayoutControl container, object childControl, UIViewModel child)
        {
            base.SetChildLayout(container, childControl, child);

            // Add space between panels
            if (childControl is GroupPanelControl panel)
                panel.Margin = new Thickness(0, 0, 0, 16);
        }
    }
}
