using FenraNix.UI.Components;
using System;
using System.Collections.Generic;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.Views;

namespace FenraNix.UI.Design
{
    /// <summary>
    /// Collects what the view resolver creates into the UIView: the controls with their bindings, partial views, sections,
    /// read/write variants, menu and command bindings, control event bindings and tool tips.
    /// </summary>
    public class UIViewBuilder
    {
        private readonly Dictionary<object, UIViewControl> _controls = new Dictionary<object, UIViewControl>();
        private List<Action> _finishActions;

        // Properties

        public UIView View { get; }
        public UIPlatform Platform { get; }
        public UIViewModelResolverSettings Settings { get; }
        public UIContextDescriptor ContextDescriptor => View.ContextDescriptor;

        public MenuSource Menu
        {
            get => View.Menu;
            set => View.Menu = value;
        }
        /// <summary>
        /// Containers get no padding and contents no margins.
        /// </summary>
        public bool NoMargins { get; set; }

        // Ctor

        public UIViewBuilder(UIView view, UIPlatform platform, UIViewModelResolverSettings settings)
        {
            View = view ?? throw new ArgumentNullException(nameof(view));
            Platform = platform ?? throw new ArgumentNullException(nameof(platform));
            Settings = settings ?? new UIViewModelResolverSettings();
            View.ReadOnlyMode = Settings.ReadOnly;
            View.InitialWindowOptions = Settings.WindowOptions;
        }

        // Controls

        /// <summary>
        /// Registers a control of the view (a layout or container without own binding).
        /// </summary>
        public void RegisterControl(object control) => RegisterControlInfo(control, null);
        /// <summary>
        /// Registers a control of the view with the model member it shows; a control is registered once.
        /// </summary>
        public UIViewControl RegisterControlInfo(object control, IPropertyDescriptor property)
        {
            if (control == null)
                throw new ArgumentNullException(nameof(control));

            if (_controls.TryGetValue(control, out var viewControl))
            {
                if (property != null && viewControl.RootProperty == null)
                    viewControl.RootProperty = property;
                return viewControl;
            }

            viewControl = new UIViewControl(control) { RootProperty = property };
            _controls.Add(control, viewControl);
            View.Controls.Add(viewControl);
            return viewControl;
        }
        /// <summary>
        /// The registered information of a control (registered now when it was not yet).
        /// </summary>
        public UIViewControl GetViewControl(object control)
        {
            if (control == null)
                throw new ArgumentNullException(nameof(control));

            return _controls.TryGetValue(control, out var viewControl) ? viewControl : RegisterControlInfo(control, null);
        }

        // Partial views and sections

        /// <summary>
        /// A placeholder where a child view shows the value of the member (a child section of the dynamic view).
        /// </summary>
        public UIViewControl AddPartial(IPropertyDescriptor property, object placeholder)
        {
            if (property == null)
                throw new ArgumentNullException(nameof(property));

            var viewControl = RegisterControlInfo(placeholder, property);
            View.Partials.Add(viewControl);
            return viewControl;
        }
        /// <summary>
        /// A named section (UIViewSectionAttribute) rendered by a control of this or a parent view.
        /// </summary>
        public UIViewSection AddSection(string name, object content)
        {
            var section = new UIViewSection(name, content);
            View.Sections.Add(section);
            return section;
        }

        // Access variants

        public void AddVariantBinding(UIViewControl viewControl, UIElementAccess readAccess, UIElementAccess writeAccess)
        {
            AddVariantBinding(viewControl, readAccess?.Member, readAccess?.Value, writeAccess?.Member, writeAccess?.Value);
        }
        public void AddVariantBinding(object control, IPropertyDescriptor readMember, object readValue, IPropertyDescriptor writeMember, object writeValue)
        {
            var viewControl = control as UIViewControl ?? GetViewControl(control);

            if (readMember != null)
            {
                viewControl.CanReadConditionValue = readValue;
                GetVariant(readMember).CanReadControls.Add(viewControl);
            }
            if (writeMember != null)
            {
                viewControl.CanWriteConditionValue = writeValue;
                GetVariant(writeMember).CanWriteControls.Add(viewControl);
            }
        }
        private UIViewVariant GetVariant(IPropertyDescriptor member)
        {
            foreach (var variant in View.Variants)
            {
                if (variant.VariantMember == member)
                    return variant;
            }

            var item = new UIViewVariant(member);
            View.Variants.Add(item);
            return item;
        }

        // Menu and commands

        public UIViewCommandBinding AddCommandBinding(IMenuElement control, IUICommand command)
        {
            if (command == null)
                return null;

            var binding = new UIViewCommandBinding((IButton)control, command);
            View.CommandBindings.Add(binding);
            return binding;
        }
        public UIViewCommandGroupBinding AddCommandGroupBinding(MenuSourceGroup control, IUICommandGroup group)
        {
            if (group == null)
                return null;

            var binding = new UIViewCommandGroupBinding(control, group);
            View.CommandGroupBindings.Add(binding);
            return binding;
        }
        public UIViewContextMenuBinding AddContextMenuBinding(IControlWithContextMenu control, ContextMenuSource menu)
        {
            var binding = new UIViewContextMenuBinding(control, menu);
            View.ContextMenuBindings.Add(binding);
            return binding;
        }

        /// <summary>
        /// The control event executes the command; nothing is bound when there is no command.
        /// </summary>
        public UIViewControlEventBinding AddActionBinding(object control, string controlEventName, UIElementCommand command)
        {
            if (command?.Command == null)
                return null;

            if (!View.Commands.Contains(command))
                View.Commands.Add(command);

            var binding = new UIViewControlEventBinding(control, controlEventName, command.Command);
            View.ControlsEventsBindings.Add(binding);
            return binding;
        }
        /// <summary>
        /// The control event opens a link (its member or value is given on the returned binding).
        /// </summary>
        public UIViewControlEventBinding AddActionBinding(object control, string controlEventName)
        {
            var binding = new UIViewControlEventBinding(control, controlEventName, SpecialActionsNames.Link);
            View.ControlsEventsBindings.Add(binding);
            return binding;
        }

        // Tool tips

        public UIViewDataToolTip AddToolTip(object control, IPropertyDescriptor property, string tooltip = null, IPropertyDescriptor tooltipMemberProvider = null, IDisplayProvider tooltipProvider = null)
        {
            var toolTip = new UIViewDataToolTip(control, property?.Name, tooltip, tooltipMemberProvider, tooltipProvider);
            View.ToolTips.Add(toolTip);
            return toolTip;
        }

        // Finish

        /// <summary>
        /// Runs the action when the whole view is built (for links between controls).
        /// </summary>
        public void ExecuteOnFinish(Action action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            (_finishActions ??= new List<Action>()).Add(action);
        }
        public void Finish()
        {
            var actions = _finishActions;
            _finishActions = null;
            if (actions == null)
                return;

            foreach (var action in actions)
                action();
        }
    }
}
