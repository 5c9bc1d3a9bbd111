/*
 * Builds a UIModel (view elements, menu commands, controllers and their event hooks) from a
 * UIContextDescriptor by reading attributes and naming conventions on the model type and its
 * controllers. Resolve stores the descriptor and a fresh model in shared properties. FillModel
 * then runs a fixed sequence of virtual Fill steps, each reading ContextDescriptor and writing
 * into Model, so later steps see what earlier ones produced. Controllers and their commands are
 * filled before properties and groups, because element command links and command bindings look up
 * entries already in Model.MenuElements. Related members are found by a prefix or suffix on a
 * member's name, and most problems are reported through Output calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using FenraNix.UI.Design.Controls;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    /// <summary>
    /// Each Resolve call replaces ContextDescriptor and Model, so one instance resolves one context
    /// at a time. The virtual Fill and Create methods let a subclass change a single step without
    /// redoing the whole sequence.
    /// </summary>
    public class UIModelResolver : ModelResolverBase
    {
        /// <summary>
        /// Holds the property that CreateProperty is filling, only for the span of that call, so
        /// GetProperty can return it before it is added to Model.ViewElements.
        /// </summary>
        private UIProperty _currentProperty;

        /// <summary>
        /// Naming-convention defaults for related command members. For a command method named Save,
        /// the status lookup tries CanSave, then SaveStatus, then GetSaveStatus; the icon, caption
        /// and checked members use the suffixes below in the same way.
        /// </summary>
        private const string DefaultPrefixForCommandStatus = "Can";
        private const string DefaultSuffixForCommandStatus = "Status";
        private const string DefaultSuffixForCommandIcon = "Icon";
        private const string DefaultSuffixForCommandCaption = "Caption";
        private const string DefaultSuffixForCommandChecked = "Checked";

        /// <summary>
        /// Must be set before Resolve: FillModel reads IsFeatureControllerResolveMode,
        /// FillModelCommon may raise ReadOnly (it is only ORed, never lowered here), and
        /// FillPropertyControl and IsUIProperty read ReadOnly and ListItem.
        /// </summary>
        internal UIViewModelResolverSettings Settings { get; set; }
        protected UIContextDescriptor ContextDescriptor { get; private set; }
        /// <summary>
        /// Hands the context's model descriptor to the base class; it is only valid once Resolve
        /// has set ContextDescriptor.
        /// </summary>
        protected override UIModelDescriptor RootModel => ContextDescriptor.Model;
        public UIModel Model { get; private set; }

        /// <summary>
        /// The platform goes to the base class; FillPropertyControl later reads its
        /// ControlSettingsResolvers through Platform.
        /// </summary>
        public UIModelResolver(UIPlatform platform) : base(platform)
        {
        }

        public UIModel Resolve(UIContextDescriptor contextDescriptor)
        {
            // The descriptor is stored before CreateModel and FillModel, since every Fill step
            // reads it through ContextDescriptor.
            ContextDescriptor = contextDescriptor;
            Model = CreateModel();

            FillModel();

            // OnResolved runs after the model is complete, so an override of it sees every
            // element, command and access rule in place.
            OnResolved();

            return Model;
        }

        /// <summary>
        /// Virtual factory so a subclass can supply a derived UIModel; FillModel then fills
        /// whatever instance it returns.
        /// </summary>
        protected virtual UIModel CreateModel()
        {
            return new UIModel();
        }
        protected virtual void FillModel()
        {
            // In feature-controller mode only controllers are filled, and FillControllers then
            // skips the main model's controller. No properties, groups, layout or window data are
            // filled in that mode, while experimental flags are added in both modes.
            if (Settings.IsFeatureControllerResolveMode)
            {
                FillControllers();
            }
            else
            {
                FillModelCommon();
                FillModelFocusAndStartup();

                // Controllers and their commands come before properties and groups, because
                // CreateProperty and CreateGroup link commands by ContextMemberName and by command
                // name from Model.MenuElements, which must already be filled.
                FillControllers();
                FillFeatureControllers();

                FillModelGroupsAndProperties();
                // Parent groups are wired only after all groups and properties exist, since a
                // group path may name a group declared later in the property list.
                FillModelParentGroups();
                FillModelCommands();

                FillModelStyle();
                FillModelClass();

                FillModelLayout();

                FillWindowInfo();

                // Runs last because it reads the group hierarchy built by FillModelParentGroups
                // and the access rules set on each element by CreateGroup and CreateProperty.
                ResolveGroupsAccess();
            }

            FillExperimentalFlags();
        }

        /// <summary>
        /// Fill common elements like: Caption, Icon, ...
        /// </summary>
        protected virtual void FillModelCommon()
        {
            // Model.Icon is non-null after this method, with or without UIIconAttribute.
            Model.Icon = new UIElementIcon();

            // Icon
            {
                var iconAttr = ContextDescriptor.Model.GetAttribute<UIIconAttribute>();
                if (iconAttr != null)
                {
                    // An empty IconProperty means no icon member; a non-empty one is checked
                    // against the model's properties by CheckModelProperty with no required type.
                    Model.Icon.IconMember = string.IsNullOrEmpty(iconAttr.IconProperty) ? null : CheckModelProperty(iconAttr.IconProperty, null, iconAttr, nameof(iconAttr.IconProperty));
                    Model.Icon.Icon = iconAttr.GetIcon(null);
                }
            }

            // Caption
            {
                // Looks up the public parameterless ToString visible on the model type. If it is
                // declared anywhere other than System.Object, the model overrides it and the
                // caption is bound to its result; otherwise the caption is the type's static
                // display name. For example, a type whose ToString returns its order number gets a
                // caption that follows each instance.
                var toStringMethod = ContextDescriptor.Model.ModelType.GetMethod(nameof(ToString), BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
                Model.Caption = toStringMethod != null && toStringMethod.DeclaringType != typeof(object)
                    ? new UIElementDisplay
                    {
                        TextMember = ReflectionMemberDescriptor.CreateToStringProperty()
                    }
                    : new UIElementDisplay { Text = UIMemberDisplayDescriptorProvider.GetDescriptor(ContextDescriptor.Model.ModelType).DisplayName };
            }

            // Access
            var (readAccess, writeAccess) = GetModelAccess();
            Model.ReadAccess = readAccess;
            Model.WriteAccess = writeAccess;

            // StateContainerMember
            {
                var attribute = ContextDescriptor.Model.GetAttribute<UIStateAttribute>();
                if (attribute != null)
                {
                    Model.StateContainerMember = string.IsNullOrEmpty(attribute.StateContainerProperty) ? null : CheckModelProperty(attribute.StateContainerProperty, null, attribute, nameof(attribute.StateContainerProperty));
                    // The state container is propagated only when a state member was found and the
                    // attribute asks for propagation; without a member the flag stays false
                    // whatever the attribute says.
                    Model.PropagateStateContainer = Model.StateContainerMember != null && attribute.PropagateStateContainer;
                }
            }

            // Access
            {
                var attribute = ContextDescriptor.Model.GetAttribute<UIReadOnlyAttribute>();
                if (attribute != null)
                {
                    Model.ReadOnlyMember = string.IsNullOrEmpty(attribute.IsReadOnlyProperty) ? null : CheckModelProperty(attribute.IsReadOnlyProperty, typeof(bool), attribute, nameof(attribute.IsReadOnlyProperty));
                    // ReadOnly can only turn on here. It becomes true when already set, when the
                    // attribute says IsReadOnly, or when the IsReadOnlyProperty member evaluates
                    // to true on Settings.Model. The member is read once, now, and only when a
                    // model instance is present, so Settings.ReadOnly reflects just this value
                    // when FillPropertyControl later chooses controls.
                    Settings.ReadOnly = Settings.ReadOnly || attribute.IsReadOnly || (Model.ReadOnlyMember is { } readOnlyMember && Settings.Model != null && (bool)readOnlyMember.Getter(Settings.Model)!);
                }
            }

            // Custom settings
            foreach (var setting in ContextDescriptor.Model.Model.GetAttributes<UIControlSettingAttribute>())
                Model.CustomViewSettings.Add(new UIControlCustomSetting(setting.Name, setting.Value));
        }
        /// <summary>
        /// Fill properties and properties groups.
        /// </summary>
        protected virtual void FillModelGroupsAndProperties()
        {
            // Each property is tested as a group first, so a string property carrying a group
            // definition becomes a group and never a field. Properties that are neither, but carry
            // UIFeatureControllerAttribute, are recorded as feature controller members. The Create
            // methods may return null, and null results are not added.
            foreach (var property in ContextDescriptor.Model.Properties)
            {
                if (IsUIGroup(property))
                {
                    var propertyGroup = CreateGroup(Model, property);
                    if (propertyGroup != null)
                        Model.ViewElements.Add(propertyGroup);
                }
                else if (IsUIProperty(property))
                {
                    var uiProperty = CreateProperty(Model, property);
                    if (uiProperty != null)
                        Model.ViewElements.Add(uiProperty);
                }
                else if (property.GetAttribute<UIFeatureControllerAttribute>() != null)
                    Model.FeatureControllerMembers.Add(property.BindingDescriptor);
            }

            // List item display can be empty - in this case fill with default view :ToString()
            if (Settings.ListItem && Model.ViewElements.Count == 0)
            {
                // A list item with no UI elements falls back to a single field bound to ToString,
                // so each row still shows the item's text.
                var property = ReflectionMemberDescriptor.CreateToStringProperty();
                var propertyDescriptor = new UIModelPropertyDescriptor(ContextDescriptor.Model, property, UIMemberDisplayDescriptorProvider.GetStaticDescriptor(property));
                var p = CreateProperty(Model, propertyDescriptor);
                Model.ViewElements.Add(p);
            }
        }
        /// <summary>
        /// In group attribute name can contains parent group. We have to organize them.
        /// </summary>
        protected virtual void FillModelParentGroups()
        {
            // Root node group
            var groups = Model.ViewElements.OfType<UIPropertyGroup>().ToList();
            // Loops over a snapshot, because GetOrCreateCustomGroup appends newly created path
            // groups to Model.ViewElements while the loop runs. Those new groups are already
            // linked to their parent and are not revisited.
            foreach (var child in groups)
            {
                if (child.ParentGroup != null)
                    continue;

                var descriptor = child.Descriptor;
                if (descriptor == null)
                    continue;

                var attr = descriptor.GetAttribute<UIGroupAttribute>();
                if (attr == null || string.IsNullOrWhiteSpace(attr.GroupName))
                    continue;

                var parent = GetOrCreateCustomGroup(ContextDescriptor.Model, attr.GroupName);
                // A group whose path resolves to itself or to one of its own descendants (the
                // child appears among the parent's ancestors) stays at the root to avoid a cycle.
                // For example, if B already sits under A and A now names B as its parent, A is
                // skipped.
                if (parent == child || parent.Recursive(x => x.ParentGroup).Contains(child))
                    continue;

                parent.Children.Add(child);
            }

            // Root node not group / command
            var elements = Model.ViewElements.OfType<UIProperty>().ToList();
            // Properties have no children, so no cycle check is needed here. A property with a
            // group name is attached to the deepest group of that path, which is created when
            // missing.
            foreach (var child in elements)
            {
                if (child.ParentGroup != null)
                    continue;

                // Mixed node with group definition in UIGroupAttribute
                var descriptor = child.Descriptor;
                var attr = descriptor.GetAttribute<UIGroupAttribute>();
                if (attr != null && !string.IsNullOrWhiteSpace(attr.GroupName))
                {
                    var parent = GetOrCreateCustomGroup(ContextDescriptor.Model, attr.GroupName);
                    parent?.Children.Add(child);
                }
            }

            // Sort
            var orderAttr = ContextDescriptor.Model.GetAttribute<UIGroupOrderAttribute>();
            if (orderAttr != null)
            {
                var order = 0;
                // Listed names are trimmed of slashes, so "/Main/Details/" matches the group whose
                // FullName is Main/Details. Numbers go only to matched groups that have no layout
                // or an order of -1. For [A, Missing, B] with B already at 5, A gets 0, Missing is
                // skipped and B keeps 5, leaving the counter at 1.
                foreach (var fullGroupName in orderAttr.Groups.Select(x => x.Trim('/')))
                {
                    var group = Model.ViewElements.OfType<UIPropertyGroup>().FirstOrDefault(x => x.FullName == fullGroupName);
                    if (group != null)
                    {
                        if (group.Layout == null)
                            group.Layout = new UIElementLayout { Order = order++ };
                        else if (group.Layout.Order == -1)
                            group.Layout.Order = order++;
                    }
                }
            }
        }
        /// <summary>
        /// Fill commands and commands parent groups.
        /// </summary>
        protected virtual void FillModelCommands()
        {

        }
        /// <summary>
        /// Fil style.
        /// </summary>
        protected virtual void FillModelStyle()
        {
            // Style and class are resolved for the model itself, with null passed in place of a
            // property descriptor.
            FillPrimitiveStyle(Model, null);
        }
        /// <summary>
        /// Fil class.
        /// </summary>
        protected virtual void FillModelClass()
        {
            FillPrimitiveClass(Model, null);
        }
        /// <summary>
        /// Fil Model.ActiveMember and default focus from attributes.
        /// </summary>
        protected virtual void FillModelFocusAndStartup()
        {
            // UIViewAttribute names members by string. A name that matches no model property
            // leaves FocusedMember or InstanceMember null instead of reporting an error.
            var attr = ContextDescriptor.Model.GetAttribute<UIViewAttribute>();
            if (attr != null)
            {
                if (!string.IsNullOrEmpty(attr.ActiveMemberProperty))
                    Model.FocusedMember = ContextDescriptor.Model.GetProperty(attr.ActiveMemberProperty)?.BindingDescriptor;

                if (!string.IsNullOrEmpty(attr.StartupActiveMember))
                    Model.StartupActiveMemberName = attr.StartupActiveMember;

                if (!string.IsNullOrEmpty(attr.ViewInstanceProperty))
                    Model.InstanceMember = ContextDescriptor.Model.GetProperty(attr.ViewInstanceProperty)?.BindingDescriptor;
            }

            // DefaultPropertyAttribute is only a fallback when UIViewAttribute set no startup
            // member, and its name is used only if such a property exists on the model.
            if (Model.StartupActiveMemberName == null)
            {
                var defaultPropertyAttr = ContextDescriptor.Model.GetAttribute<DefaultPropertyAttribute>();
                if (!string.IsNullOrEmpty(defaultPropertyAttr?.Name))
                    Model.StartupActiveMemberName = ContextDescriptor.Model.GetProperty(defaultPropertyAttr.Name)?.Name;
            }
        }
        /// <summary>
        /// Fill Width, Height for window.
        /// </summary>
        protected virtual void FillModelLayout()
        {
            // The layout object is taken from the model and filled in place; this method does not
            // create it.
            var layout = Model.Layout;
            var attr = ContextDescriptor.Model.GetAttribute<UIWindowLayoutAttribute>();
            if (attr != null)
            {
                layout.MinWidth = attr.MinWidth;
                layout.MinHeight = attr.MinHeight;
                layout.Width = attr.Width;
                layout.Height = attr.Height;
                layout.CenterCardView = attr.CenterCardView;
                // LabelsOnTop comes from the attribute only when it was set there
                // (HasLabelsOnTop); otherwise the overridable GetLabelsOnTopDefault decides, which
                // returns false here.
                layout.LabelsOnTop = attr.HasLabelsOnTop ? attr.LabelsOnTop : GetLabelsOnTopDefault();
                layout.LayoutType = attr.LayoutType;
            }
            else
                layout.LabelsOnTop = GetLabelsOnTopDefault();
        }
        /// <summary>
        /// Fill Model.WindowType.
        /// </summary>
        protected virtual void FillWindowInfo()
        {
            var windowAttr = ContextDescriptor.Model.GetAttribute<UIWindowAttribute>();
            if (windowAttr == null)
                return;

            Model.WindowType = windowAttr.Type;
        }
        /// <summary>
        /// Fill experimental flags.
        /// </summary>
        protected virtual void FillExperimentalFlags()
        {
            foreach (var attr in ContextDescriptor.Model.Model.GetAttributes<UIExperimentalFlagAttribute>())
                Model.ExperimentalFlags.Add(attr.FlagName);
        }

        /// <summary>
        /// Set group access when all children have same access. The first parent witch procedures this situation has to implicit inject access: GetCustom(ModelAccessGetter) where CustomModelProperty.Getter = "SomeProperty == true".
        /// </summary>
        private void ResolveGroupsAccess()
        {
            // Collects groups that have a control, each paired with its depth (the length of its
            // ParentGroup chain), sorted shallowest first. The write pass walks this list forward
            // and the read pass walks it backward.
            var groups = Model.ViewElements.OfType<UIPropertyGroup>().Where(x => x.HasControl).Select(x => (group: x, level: x.ParentGroup.RecursiveCount(y => y.ParentGroup))).OrderBy(x => x.level).ToList();

            // Write
            foreach (var groupWithLevel in groups)
            {
                var group = groupWithLevel.group;
                // Write access flows downward: the group's rule is merged into each child and then
                // cleared on the group. Because parents come first, a rule reaches grandchildren
                // when the child group takes its turn. Example: A (rule W) contains group B, which
                // contains field C. A's turn gives B CombineAccess(W, null, true) and clears A;
                // B's turn then merges that into C.
                if (group.WriteAccess == null)
                    continue;

                foreach (var child in group.Children)
                    child.WriteAccess = CombineAccess(group.WriteAccess, child.WriteAccess, true);

                group.WriteAccess = null;
            }

            // Read
            for (var i = groups.Count - 1; i >= 0; i--)
            {
                var group = groups[i].group;
                // Read access flows upward. A group is handled only when each child has a read
                // rule or is a field shown with a ViewControlSettings control; a single child
                // without either skips the group. Walking deepest first means a nested group's
                // rule is already set when its parent reads it as a child's access.
                if (!group.Children.All(x => x.ReadAccess != null || x is UIProperty { Control: ViewControlSettings }))
                    continue;

                UIElementAccess access = null;
                foreach (var child in group.Children)
                {
                    var childAccess = child.ReadAccess;
                    if (childAccess == null && child is UIProperty { Control: ViewControlSettings } uiProperty)
                    {
                        // A view-control field without its own read rule gets a generated bool
                        // member that is true when the field's bound value is non-null, so the
                        // combined rule depends on whether that nested object exists.
                        var accessMember = new DelegatePropertyDescriptor(uiProperty.Descriptor.BindingDescriptor.ComponentType, typeof(bool), GetNextGeneratedPropertyName(), x => uiProperty.Descriptor.BindingDescriptor.Getter(x) != null);
                        childAccess = new UIElementAccess(accessMember);
                    }

                    // Children are merged with false as the last CombineAccess argument, and the
                    // result is then merged into the group's own rule with true. An empty Children
                    // list passes the All check and contributes null.
                    access = CombineAccess(access, childAccess, false);
                }

                group.ReadAccess = CombineAccess(group.ReadAccess, access, true);
            }
        }

        /// <summary>
        /// Get LabelsOnTop default value.
        /// </summary>
        protected virtual bool GetLabelsOnTopDefault() => false;
        /// <summary>
        /// Fill model feature controller members.
        /// </summary>
        protected virtual void FillFeatureControllers()
        {
            // Copies the context's default feature controller types into the model. FillModel does
            // not call this in feature-controller mode.
            Model.DefaultFeatureControllerTypes.AddRange(ContextDescriptor.DefaultFeatureControllerTypes);
        }
        /// <summary>
        /// Fill model controllers and related members (events and injections).
        /// </summary>
        protected virtual void FillControllers()
        {
            foreach (var controllerDescriptor in ContextDescriptor.Controllers)
            {
                // Omit main controller
                if (Settings.IsFeatureControllerResolveMode && controllerDescriptor == ContextDescriptor.Model)
                    continue;

                // Each controller is added to Model.Controllers before it is filled.
                // Model.Controllers[0] is later used as the owner of generated link commands.
                var controller = new UIModelController(controllerDescriptor);
                Model.Controllers.Add(controller);

                FillController(controller);
            }
        }
        protected virtual void FillController(UIModelController controller)
        {
            // Order matters: command groups exist before commands; the older menu sections then
            // override sections set by CreateCommand; and parent-group wiring needs both this
            // controller's groups and its commands to be in Model.MenuElements.
            FillCommandsGroups(controller);
            FillCommands(controller);
            FillOlderMenuSections(controller);
            FillCommandsParentGroups(controller);
            FillInjections(controller);
            FillEvents(controller);
        }
        protected virtual void FillInjections(UIModelController controller)
        {
            // Each property with UIInjectAttribute becomes an injection from the attribute's
            // Source into that property's binding; properties without it are ignored.
            foreach (var property in controller.Descriptor.Properties)
            {
                var attribute = property.GetAttribute<UIInjectAttribute>();
                if (attribute is null)
                    continue;

                var injection = new UIPropertyInject(attribute.Source, property.BindingDescriptor);
                controller.Injections.Add(injection);
            }
        }
        protected virtual void FillEvents(UIModelController controller)
        {
            var controllerDescriptor = controller.Descriptor;
            var viewEventsAttr = controllerDescriptor?.GetAttribute<UIViewEventsAttribute>();
            var viewWindowEventsAttr = controllerDescriptor?.GetAttribute<UIWindowEventsAttribute>();
            var controllerEventsAttr = controllerDescriptor?.GetAttribute<UIControllerEventsAttribute>();
            var autoRefreshAttr = controllerDescriptor?.GetAttribute<UIAutoRefreshAttribute>();

            // UIViewEventsAttribute
            controller.Events.OnViewCreating = GetEventMethod(controllerDescriptor, viewEventsAttr?.OnViewCreating, "OnViewCreating");
            // Each hook uses the name given in its attribute when present. Otherwise the event's
            // convention name is tried, then its Async form. With no attribute, for example,
            // OnViewCreated is looked up first and OnViewCreatedAsync second.
            controller.Events.OnViewCreated = GetEventMethod(controllerDescriptor, viewEventsAttr?.OnViewCreated, "OnViewCreated");
            controller.Events.OnViewAttached = GetEventMethod(controllerDescriptor, viewEventsAttr?.OnViewAttached, "OnViewAttached");
            controller.Events.OnViewDetached = GetEventMethod(controllerDescriptor, viewEventsAttr?.OnViewDetached, "OnViewDetached");
            controller.Events.OnViewDestroyed = GetEventMethod(controllerDescriptor, viewEventsAttr?.OnViewDestroyed, "OnViewDestroyed");

            // UIWindowEventsAttribute
            controller.Events.OnShowing = GetEventMethod(controllerDescriptor, viewWindowEventsAttr?.OnShowing, "OnShowing");
            controller.Events.OnShown = GetEventMethod(controllerDescriptor, viewWindowEventsAttr?.OnShown, "OnShown");
            controller.Events.OnApply = GetEventMethod(controllerDescriptor, viewWindowEventsAttr?.OnApply, "OnApply");
            controller.Events.OnClosing = GetEventMethod(controllerDescriptor, viewWindowEventsAttr?.OnClosing, "OnClosing");
            controller.Events.OnClosed = GetEventMethod(controllerDescriptor, viewWindowEventsAttr?.OnClosed, "OnClosed");

            // UIControllerEventsAttribute
            controller.Events.OnMenuAttaching = GetEventMethod(controllerDescriptor, controllerEventsAttr?.OnMenuAttaching, "OnMenuAttaching");
            controller.Events.OnMenuAttached = GetEventMethod(controllerDescriptor, controllerEventsAttr?.OnMenuAttached, "OnMenuAttached");
            controller.Events.OnMenuDetached = GetEventMethod(controllerDescriptor, controllerEventsAttr?.OnMenuDetached, "OnMenuDetached");

            // AutoRefresh
            if (autoRefreshAttr != null)
            {
                // A non-positive Interval falls back to 500 milliseconds: Interval 0 gives 500 ms,
                // while Interval 2000 gives two seconds.
                controller.Events.AutoRefreshInterval = autoRefreshAttr.Interval > 0
                    ? TimeSpan.FromMilliseconds(autoRefreshAttr.Interval)
                    : TimeSpan.FromMilliseconds(500);

                // The refresh method has no convention name, so only an OnRefresh name enables it.
                // That name is passed as the default name, which means its Async form is tried
                // too: "Reload" finds Reload, or else ReloadAsync.
                if (!string.IsNullOrEmpty(autoRefreshAttr.OnRefresh))
                    controller.Events.OnRefresh = GetEventMethod(controllerDescriptor, null, autoRefreshAttr.OnRefresh);
            }
        }
        protected IMethodDescriptor GetEventMethod(UIControllerDescriptor controller, string name, string defaultName)
        {
            // With no explicit name, the convention name is tried and then the same name with
            // Async; an explicit name is looked up exactly, without the Async fallback.
            var method = name is null
                ? controller.GetMethod(defaultName) ?? controller.GetMethod(defaultName + "Async")
                : controller.GetMethod(name);

            // Invalid method or return type
            if (method == null || !method.ReturnType.In(typeof(void), typeof(bool), typeof(Task), typeof(Task<bool>))
                && !typeof(IUICommandResult).IsAssignableFrom(method.ReturnType) && !typeof(IUICommandResult).IsAssignableFrom(TypeUtils.GetUnderlyingType(method.ReturnType, typeof(Task<>))))
                return null;

            // Invalid arguments
            if (method.Parameters.Count > 1 || method.Parameters.Count == 1 && !method.Parameters[0].ParameterType.IsAssignableFrom(ContextDescriptor.Model.ModelType))
                return null;

            // Reached only when the method returns void, bool, Task, Task<bool>, an
            // IUICommandResult or a Task of one, and takes either no parameter or one that can
            // receive the model type. For example, Task OnShownAsync(OrderVM vm) qualifies when
            // the model is OrderVM, while a method with two parameters yields null.
            return method.MethodDescriptor;
        }

        /// <summary>
        /// Fill command groups.
        /// </summary>
        protected virtual void FillCommandsGroups(UIModelController controller)
        {
            foreach (var property in controller.Descriptor.Properties)
            {
                // Only string properties carrying a group definition become command groups here;
                // every other property of the controller is skipped.
                if (!IsUIGroup(property))
                    continue;

                var group = CreateCommandGroup(controller, property);
                if (group != null)
                    Model.MenuElements.Add(group);
            }
        }
        /// <summary>
        /// Fill commands parent groups.
        /// </summary>
        protected virtual void FillCommandsParentGroups(UIModelController controller)
        {
            // Root node group
            var groups = Model.MenuElements.OfType<UIElementCommandGroup>().ToList();
            // Loops over a snapshot because GetOrCreateCustomCommandGroup may append new groups to
            // Model.MenuElements. Elements of every controller are scanned, but those already
            // given a parent are skipped.
            foreach (var child in groups)
            {
                if (child.ParentGroup != null)
                    continue;

                if (string.IsNullOrEmpty(child.ParentGroupName))
                    continue;

                var parent = GetOrCreateCustomCommandGroup(controller, child.ParentGroupName);
                // A parent that is the group itself, or lies beneath it, would form a cycle; the
                // group is then reported as an error and left unparented.
                if (parent == child || parent.Recursive(x => x.ParentGroup).Contains(child))
                {
                    Output(DataStateType.Error, "Circular group dependency (\"" + child.Name + "\" <> \"" + child.ParentGroupName + "\").");
                    continue;
                }

                // Unlike the view-group pass, the link is set on the child's ParentGroup as well
                // as added to the parent's Items.
                child.ParentGroup = parent;
                parent.Items.Add(child);
            }
            // Root node not group / command
            {
                var commands = Model.MenuElements.OfType<UIElementCommand>().ToList();
                foreach (var child in commands)
                {
                    if (child.ParentGroup != null)
                        continue;

                    if (string.IsNullOrEmpty(child.ParentGroupName))
                        continue;

                    // Commands hold no items, so no cycle check is needed. A command naming a
                    // missing path gets that path created for this controller.
                    var parent = GetOrCreateCustomCommandGroup(controller, child.ParentGroupName);
                    if (parent != null)
                    {
                        child.ParentGroup = parent;
                        parent.Items.Add(child);
                    }
                }
            }

            // Sort
            var orderAttr = controller.Descriptor.GetAttribute<UIGroupOrderAttribute>();
            if (orderAttr != null)
            {
                var order = 0;
                foreach (var fullGroupName in orderAttr.Groups.Select(x => x.Trim('/')))
                {
                    var group = Model.MenuElements.OfType<UIElementCommandGroup>().FirstOrDefault(x => x.FullName == fullGroupName);
                    // Only groups still at the default order -1 are numbered, so an explicit
                    // UIOrderAttribute wins; the counter advances only when a group is numbered.
                    if (group != null && group.Order == -1)
                        group.Order = order++;
                }
            }
        }

        protected virtual UIElementCommandGroup CreateCommandGroup(UIModelController controller, UIModelPropertyDescriptor property)
        {
            var item = new UIElementCommandGroup(controller);
            var groupBuilder = new UICommandGroupBuilder();

            // Group name
            item.Name = property.Name;
            // An empty group name counts as none (NullIfEmpty), so the group stays at the root.
            item.ParentGroupName = property.GetAttribute<UIGroupAttribute>()?.GroupName.NullIfEmpty();

            // Attributes
            var section = property.GetAttribute<UICommandSectionAttribute>()?.Section ?? UICommandSection.None;
            // Primary on its own means a primary command in the container section: Primary becomes
            // Primary|Container, and the Primary flag is then split off into IsPrimary. With
            // Primary|Toolbar no Container is added, giving IsPrimary true and Section Toolbar.
            // Without the attribute the section is None.
            if (section == UICommandSection.Primary)
                section |= UICommandSection.Container;

            item.IsPrimary = (section & UICommandSection.Primary) != 0;
            item.Section = section & ~UICommandSection.Primary;

            // -1 marks an unordered group; FillCommandsParentGroups numbers only such groups from
            // UIGroupOrderAttribute.
            item.Order = property.GetAttribute<UIOrderAttribute>()?.Order ?? -1;

            // Display
            FillCommandGroupDisplay(groupBuilder, property);
            FillCommandGroupIcon(groupBuilder, property);

            // Result
            item.Group = groupBuilder.Create();
            return item;
        }
        private static void FillCommandGroupDisplay(UICommandGroupBuilder group, UIModelPropertyDescriptor property)
        {
            // The static display name becomes the caption, and the property's binding is also
            // handed to the builder as a caption descriptor.
            group.Caption = property.DisplayDescriptor.DisplayName;
            group.SetCaptionDescriptor(property.BindingDescriptor);
        }
        private static void FillCommandGroupIcon(UICommandGroupBuilder group, UIModelPropertyDescriptor property)
        {
            // UIIconAttribute
            var iconAttribute = property.GetAttribute<UIIconAttribute>();
            // The icon is resolved with the property name; a group without UIIconAttribute gets no
            // icon here.
            if (iconAttribute != null)
                group.Icon = iconAttribute.GetIcon(property.Name);
        }

        private UIElementCommandGroup GetOrCreateCustomCommandGroup(UIModelController controller, string groupName)
        {
            // The path is split on '/' and rebuilt one segment at a time, so "File/Export" looks
            // up File, then File/Export. A segment matches an existing group of this controller,
            // or of the main model's controller, by FullName or by plain Name; a missing segment
            // is created under the previous one. Returns the deepest group.
            var groupNames = groupName.SplitWithSelfEscape('/');
            groupName = string.Empty;
            UIElementCommandGroup parent = null;

            foreach (var g in groupNames)
            {
                groupName = DataHelper.JoinWithoutNullOrEmpty("/", new[] { groupName, g });
                var group = Model.MenuElements.OfType<UIElementCommandGroup>().FirstOrDefault(x => (x.Controller == controller || x.Controller.Descriptor == ContextDescriptor.Model) && (x.FullName == groupName || x.Name == groupName));
                if (group is null)
                {
                    // Only a newly created group is linked under the previous segment; an existing
                    // group keeps its current place.
                    Model.MenuElements.Add(group = CreateCustomCommandGroup(controller, g));
                    parent?.Items.Add(group);
                }

                parent = group;
            }

            return parent;
        }
        protected virtual UIElementCommandGroup CreateCustomCommandGroup(UIModelController controller, string groupName)
        {
            // The segment name is looked up as a localized string in the controller's default
            // resource type and turned into text at once, so the caption is a fixed string from
            // resolve time.
            var groupBuilder = new UICommandGroupBuilder
            {
                Caption = new LocalizedString(controller.Descriptor.DefaultResourceType, groupName).ToString()
            };
            return new UIElementCommandGroup(controller) { Group = groupBuilder.Create() };
        }

        protected virtual void FillCommands(UIModelController controller)
        {
            // Methods accepted by IsUICommand become commands; a null from CreateCommand is not
            // added. Commands registered in a command manager for the controller's model type are
            // then appended, skipping any whose Item is already in the menu. Unnamed ones get
            // "$Command" plus the next count, for example "$Command4" when three elements exist.
            foreach (var method in controller.Descriptor.Methods)
            {
                if (!IsUICommand(method))
                    continue;

                var command = CreateCommand(controller, method);
                if (command != null)
                    Model.MenuElements.Add(command);
            }

            // Commands registered in code (ICustomUICommandManagerProvider)
            if (ContextDescriptor.CommandManagers.TryGetValue(controller.Descriptor.ModelType, out var manager))
                foreach (var command in manager.Commands.Where(x => Model.MenuElements.All(y => y.Item != x)))
                    Model.MenuElements.Add(new UIElementCommand(controller) { Command = command, Name = (command as ELMEVEX.UI.UIDelegateCommand)?.Name ?? "$Command" + (Model.MenuElements.Count + 1), IsPrimary = (command as ELMEVEX.UI.UIDelegateCommand)?.IsPrimary == true });
        }
        // The older API: [UIAction] marks a command as UICommand does.
        private static UICommandAttribute GetOlderActionCommand(UIControllerMethodDescriptor method)
        {
            // Returns null when the method has no UIActionAttribute, so CreateCommand then works
            // without a command attribute.
            var action = method.GetAttribute<ELMEVEX.UI.Attributes.UIActionAttribute>();
            if (action == null)
                return null;

            var section = action.IsPrimary ? UICommandSection.Primary : UICommandSection.Default;
            if (!string.IsNullOrEmpty(action.ContextMember))
                section |= UICommandSection.Node; // a command of a list's row (the list's item menu: its swipe)
            // Section is Primary when IsPrimary is set and Default otherwise. ContextMember,
            // Behavior, Order, StatusMethod, DisplayNameMethod and ImageMethod carry over as their
            // UICommandAttribute equivalents.
            return new UICommandAttribute(action.ContextMember, section, action.Behavior, action.Order)
            {
                StatusMethod = action.StatusMethod,
                DisplayNameMethod = action.DisplayNameMethod,
                IconMethod = action.ImageMethod
            };
        }
        // The older API: the controller's [UIHotMenu] and [UINavigationMenu] commands go to the navigation section (hot ones first, as primary).
        private void FillOlderMenuSections(UIModelController controller)
        {
#pragma warning disable CS0618
            // CS0618 is the obsolete-member warning, suppressed for these two attributes; a
            // missing attribute yields an empty list.
            var hot = controller.Descriptor.GetAttribute<UIHotMenuAttribute>()?.HotCommands ?? Array.Empty<string>();
            var navigation = controller.Descriptor.GetAttribute<UINavigationMenuAttribute>()?.Actions ?? Array.Empty<string>();
#pragma warning restore CS0618
            var names = hot.Concat(navigation).ToList();
            // Runs after FillCommands, so the navigation section replaces whatever section
            // CreateCommand gave a matching command. Order is the first position in hot followed
            // by navigation: for hot [Save] and navigation [Open, Save], Save gets order 0 and
            // IsPrimary, and Open gets order 1 without IsPrimary.
            foreach (var command in Model.MenuElements.OfType<UIElementCommand>().Where(x => x.Controller == controller && names.Contains(x.Name)))
            {
                command.Section = UICommandSection.Navigation;
                command.IsPrimary = hot.Contains(command.Name);
                command.Order = names.IndexOf(command.Name);
            }
        }
        protected virtual UIElementCommand CreateCommand(UIModelController controller, UIControllerMethodDescriptor method)
        {
            // UICommandAttribute wins over UIActionAttribute. commandAttr is null for older plain
            // commands, which is why the reads below are null-conditional.
            var commandAttr = method.GetAttribute<UICommandAttribute>() ?? GetOlderActionCommand(method);
            var item = new UIElementCommand(controller);
            var commandBuilder = new UICommandBuilder();

            // Attributes
            item.Name = method.Name;
            item.ContextMemberName = commandAttr?.ContextMember;
            item.Shortcut = commandAttr?.Shortcut ?? 0;
            commandBuilder.Behavior = commandAttr?.Behavior ?? 0;
            // IsForWindow stays null, meaning unspecified, unless the attribute set it explicitly.
            commandBuilder.IsForWindow = commandAttr?.HasIsForWindow == true ? commandAttr.IsForWindow : null;
            // The older API: a command without [UICommand] is in the model's menu unless [UIBrowsable(false)] hides it.
            var section = commandAttr?.Section ?? UICommandSection.Default;
            if (method.GetAttribute<UIBrowsableAttribute>()?.Browsable == false && (section & UICommandSection.Node) == 0) // a row's [UIAction] stays on its row
                section = UICommandSection.None;
            // Same Primary handling as CreateCommandGroup: Primary alone becomes Primary|Container
            // before the flag moves into IsPrimary. A hidden method whose section was set to None
            // gets IsPrimary false and Section None.
            if (section == UICommandSection.Primary)
                section |= UICommandSection.Container;

            item.IsPrimary = (section & UICommandSection.Primary) != 0;
            item.Section = section & ~UICommandSection.Primary;

            item.ParentGroupName = method.GetAttribute<UIGroupAttribute>()?.GroupName.NullIfEmpty();
            item.Subgroup = commandAttr?.Subgroup?.ToString();
            // UIOrderAttribute overrides the command attribute's Order; -1 means unordered.
            item.Order = method.GetAttribute<UIOrderAttribute>()?.Order ?? commandAttr?.Order ?? -1;

            // Command style
            if (!string.IsNullOrEmpty(commandAttr?.Color))
                commandBuilder.Color = new UIColor(commandAttr.Color);
            else
            {
                // The command attribute's Color comes first. Failing that, the first present
                // attribute among UIColorAttribute and UIStyleAttribute is read through
                // IUIColorAttribute. If that attribute has an empty color, no color is set, even
                // when the other attribute has one.
                var colorAttribute = (IUIColorAttribute?)method.GetAttribute<UIColorAttribute>() ?? method.GetAttribute<UIStyleAttribute>();
                if (colorAttribute != null && !string.IsNullOrEmpty(colorAttribute.Color))
                    commandBuilder.Color = new UIColor(colorAttribute.Color);
            }

            // Command
            commandBuilder.SetExecuteDescriptor(method.MethodDescriptor, method.Controller.ModelType, ContextDescriptor.Model.ModelType, commandAttr?.OnTask ?? false);

            // Status
            Func<object, IUICommandStatus> statusDelegate = null;
            // StatusMethod has three states: null means look for a conventional related method, an
            // empty string turns status off, and a name must match a controller method. The method
            // may return IUICommandStatus or bool, and a bool result is wrapped by
            // UICommandStatus.Create. Each failure is reported and leaves the command without a
            // status delegate.
            if (commandAttr?.StatusMethod is not null)
            {
                if (commandAttr.StatusMethod.Length > 0)
                {
                    var statusMethod = method.Controller.Methods[commandAttr.StatusMethod];
                    if (statusMethod == null)
                        this.AttributeMethodNotFound<UICommandAttribute>(method, commandAttr.StatusMethod, nameof(commandAttr.StatusMethod));
                    else
                    {
                        statusDelegate = GetRelatedMethodDelegate<IUICommandStatus>(statusMethod);
                        if (statusDelegate == null)
                        {
                            var simpleStatusDelegate = GetRelatedMethodDelegate<bool>(statusMethod);
                            if (simpleStatusDelegate != null)
                                statusDelegate = x => UICommandStatus.Create(simpleStatusDelegate(x));
                        }
                        if (statusDelegate == null)
                            this.AttributeMethodInvalidSignature<UICommandAttribute>(method, statusMethod, nameof(commandAttr.StatusMethod));
                    }
                }
            }
            else
            {
                // Convention search tries the Can prefix first, then the Status suffix. For Delete
                // the candidates are CanDelete, DeleteStatus and GetDeleteStatus, and each must
                // allow related-member use.
                var statusMethod = GetRelatedMethodByPrefix(method, GetPrefixForCommandStatus(), null) ?? GetRelatedMethodBySuffix(method, GetSuffixForCommandStatus(), null);
                if (statusMethod != null)
                {
                    statusDelegate = GetRelatedMethodDelegate<IUICommandStatus>(statusMethod);
                    if (statusDelegate == null)
                    {
                        var simpleStatusDelegate = GetRelatedMethodDelegate<bool>(statusMethod);
                        if (simpleStatusDelegate != null)
                            statusDelegate = x => UICommandStatus.Create(simpleStatusDelegate(x));
                    }
                    if (statusDelegate == null)
                        this.RelatedMethodInvalidSignature<UICommandAttribute>(method, statusMethod, nameof(commandAttr.StatusMethod));
                }
            }
            if (statusDelegate != null)
                commandBuilder.SetStatusDelegate(statusDelegate);

            // Icon
            Func<object, object> iconDelegate = null;
            var iconAttribute = method.GetAttribute<UIIconAttribute>();
            // A static UIIconAttribute wins and skips both IconMethod and the conventional Icon
            // lookup. IconMethod follows the same null, empty and named rules as StatusMethod, and
            // any non-void return is accepted as the icon value.
            if (iconAttribute != null)
                commandBuilder.Icon = iconAttribute.GetIcon(method.Name);
            else if (commandAttr?.IconMethod is not null)
            {
                if (commandAttr.IconMethod.Length > 0)
                {
                    var iconMethod = method.Controller.Methods[commandAttr.IconMethod];
                    if (iconMethod == null)
                        this.AttributeMethodNotFound<UICommandAttribute>(method, commandAttr.IconMethod, nameof(commandAttr.IconMethod));
                    else
                    {
                        iconDelegate = GetRelatedMethodDelegate<object>(iconMethod);
                        if (iconDelegate == null)
                            this.AttributeMethodInvalidSignature<UICommandAttribute>(method, iconMethod, nameof(commandAttr.IconMethod));
                    }
                }
            }
            else
            {
                var iconMethod = GetRelatedMethodBySuffix(method, GetSuffixForCommandIcon(), null);
                if (iconMethod != null)
                {
                    iconDelegate = GetRelatedMethodDelegate<object>(iconMethod);
                    if (iconDelegate == null)
                        this.RelatedMethodInvalidSignature<UICommandAttribute>(method, iconMethod, nameof(commandAttr.IconMethod));
                }
            }
            if (iconDelegate != null)
                commandBuilder.SetIconDelegate(iconDelegate);

            // Display
            commandBuilder.Caption = method.DisplayDescriptor.DisplayName;
            // The static display name is always set as the caption. A delegate from
            // DisplayNameMethod, or from a Caption-suffixed method returning string, is added
            // alongside it. DisplayNameMethod follows the same null, empty and named rules as
            // StatusMethod.
            Func<object, string> captionDelegate = null;
            if (commandAttr?.DisplayNameMethod is not null)
            {
                if (commandAttr.DisplayNameMethod.Length > 0)
                {
                    var captionMethod = method.Controller.Methods[commandAttr.DisplayNameMethod];
                    if (captionMethod == null)
                        this.AttributeMethodNotFound<UICommandAttribute>(method, commandAttr.DisplayNameMethod, nameof(commandAttr.DisplayNameMethod));
                    else
                    {
                        captionDelegate = GetRelatedMethodDelegate<string>(captionMethod);
                        if (captionDelegate == null)
                            this.AttributeMethodInvalidSignature<UICommandAttribute>(method, captionMethod, nameof(commandAttr.DisplayNameMethod));
                    }
                }
            }
            else
            {
                var captionMethod = GetRelatedMethodBySuffix(method, GetSuffixForCommandCaption(), null);
                if (captionMethod != null)
                {
                    captionDelegate = GetRelatedMethodDelegate<string>(captionMethod);
                    if (captionDelegate == null)
                        this.RelatedMethodInvalidSignature<UICommandAttribute>(method, captionMethod, nameof(commandAttr.DisplayNameMethod));
                }
            }
            if (captionDelegate != null)
                commandBuilder.SetCaptionDelegate(captionDelegate);
            // The Checked method is found by suffix only and must return bool. Unlike status, icon
            // and caption, an unusable signature here is not reported.
            var checkedMethod = GetRelatedMethodBySuffix(method, GetSuffixForCommandChecked(), typeof(bool));
            if (checkedMethod != null)
            {
                var del = GetRelatedMethodDelegate<bool>(checkedMethod);
                if (del != null)
                    commandBuilder.SetCheckedDelegate(del);
            }

            // Result
            item.HasCustomArguments = commandBuilder.HasCustomArguments;
            // Warns when the builder reports custom arguments for a Menu or Context section
            // command that has a context member; the command is still created.
            if (item.HasCustomArguments && item.Section is UICommandSection.Menu or UICommandSection.Context && !string.IsNullOrEmpty(item.ContextMemberName))
                Output(DataStateType.Warning, "Command has been declared as part of UI, but it has custom arguments, so it can be used only for events.", method);
            item.Command = commandBuilder.Create();
            return item;
        }

        /// <summary>
        /// Fill group content (@controlProperty/@property has to NEVER be null!).
        /// </summary>
        protected virtual UIPropertyGroup CreateGroup(UIModel model, UIModelPropertyDescriptor descriptor)
        {
            // The group element is built around its string property. When ActiveGroupProperty is
            // named, it is checked by CheckProperty as a string member. Each virtual Fill step
            // after that writes one aspect of the group.
            var group = new UIPropertyGroup(model, descriptor);

            // Active member
            var groupAttr = descriptor.GetAttribute<UIGroupAttribute>();
            if (groupAttr != null && !string.IsNullOrEmpty(groupAttr.ActiveGroupProperty))
                group.ActiveGroupMember = CheckProperty(descriptor, groupAttr.ActiveGroupProperty, typeof(string), groupAttr, nameof(groupAttr.ActiveGroupProperty));

            // Elements
            FillGroupSection(group, descriptor);
            FillGroupAccess(group, descriptor);
            FillGroupLayout(group, descriptor);
            FillGroupLabel(group, descriptor);
            FillGroupCommands(group, descriptor);
            FillGroupIcon(group, descriptor);

            return group;
        }
        protected virtual void FillGroupSection(UIPropertyGroup group, UIModelPropertyDescriptor descriptor)
        {
            FillElementSection(group, descriptor);
        }
        protected virtual void FillGroupAccess(UIPropertyGroup group, UIModelPropertyDescriptor descriptor)
        {
            FillElementAccess(group, descriptor);
        }
        protected virtual void FillGroupLabel(UIPropertyGroup group, UIModelPropertyDescriptor descriptor)
        {
            FillElementLabel(group, descriptor);
        }
        protected virtual void FillGroupLayout(UIPropertyGroup group, UIModelPropertyDescriptor descriptor)
        {
            FillElementLayout(group, descriptor);

            // UILayoutAttribute
            var layoutAttribute = descriptor.GetAttribute<UILayoutAttribute>();
            // A non-default LayoutType is stored on the group, and a layout object is created if
            // FillElementLayout left none.
            if (layoutAttribute != null && layoutAttribute.LayoutType != default)
            {
                if (group.Layout == null)
                    group.Layout = new UIElementLayout();

                group.LayoutType = layoutAttribute.LayoutType;
            }
        }
        protected virtual void FillGroupCommands(UIElementBase group, UIModelPropertyDescriptor descriptor)
        {
            FillElementCommands(group, descriptor);
        }
        protected virtual void FillGroupIcon(UIElementBase group, UIModelPropertyDescriptor descriptor)
        {
            FillElementIcon(group, descriptor);
        }

        private UIPropertyGroup GetOrCreateCustomGroup(UIModelDescriptor modelDescriptor, string groupName)
        {
            // Same path walk as GetOrCreateCustomCommandGroup, but for view groups. Existing
            // groups match by FullName, or by Name only when they come from a declared property
            // (Descriptor set), so generated groups are matched by full path alone. New groups are
            // appended to Model.ViewElements and added to the previous segment's Children.
            var groupNames = groupName.SplitWithSelfEscape('/');
            groupName = string.Empty;
            UIPropertyGroup parent = null;

            foreach (var g in groupNames)
            {
                groupName = DataHelper.JoinWithoutNullOrEmpty("/", new[] { groupName, g });
                var group = Model.ViewElements.OfType<UIPropertyGroup>().FirstOrDefault(x => x.FullName == groupName || (x.Descriptor != null && x.Name == groupName));
                if (group is null)
                {
                    Model.ViewElements.Add(group = CreateCustomGroup(modelDescriptor, g));
                    parent?.Children.Add(group);
                }

                parent = group;
            }
            return parent;
        }
        protected virtual UIPropertyGroup CreateCustomGroup(UIModelDescriptor modelDescriptor, string groupName)
        {
            var group = new UIPropertyGroup(Model, groupName)
            {
                Label = new UIElementLabel()
            };
            // A fresh label has no text member, so its text becomes the group name localized
            // through the model's default resource type.
            if (group.Label.Display.TextMember == null)
                group.Label.Display.Text = new LocalizedString(ContextDescriptor.Model.DefaultResourceType, groupName);

            // Optional access rules come from related bool members of the model, named after the
            // group with the can-read and can-write suffixes. Each rule applies when the member's
            // value is true (DataHelper.True).
            var member = GetRelatedProperty(modelDescriptor, groupName, GetSuffixForCanRead(), true, typeof(bool));
            if (member != null)
                group.ReadAccess = new UIElementAccess(member, DataHelper.True);
            member = GetRelatedProperty(modelDescriptor, groupName, GetSuffixForCanWrite(), false, typeof(bool));
            if (member != null)
                group.WriteAccess = new UIElementAccess(member, DataHelper.True);

            return group;
        }

        protected virtual UIProperty CreateProperty(UIModel model, UIModelPropertyDescriptor descriptor)
        {
            var property = new UIProperty(model, descriptor);
            // Set before any Fill step, so control resolvers and other callers of GetProperty with
            // this descriptor get the property under construction. The finally block clears it
            // even when a step throws.
            _currentProperty = property;
            try
            {
                FillPropertyControl(property, descriptor);
                // Without a control the property is dropped: an error naming the property type is
                // reported and null is returned, so the caller adds nothing.
                if (!property.HasControl)
                {
                    Output(DataStateType.Error, "Control not found for type " + descriptor.BindingDescriptor.Type.Name + ".", property.Descriptor);
                    return null;
                }
                // FillPropertyControlCommonSettings writes into property.Control, so it must
                // follow a successful FillPropertyControl.
                FillPropertyControlCommonSettings(property, descriptor);
                FillPropertySection(property, descriptor);
                FillPropertyAccess(property, descriptor);
                FillPropertyLayout(property, descriptor);
                FillPropertyLabel(property, descriptor);
                FillPropertyDescription(property, descriptor);
                FillPropertyEnterBehavior(property, descriptor);
                FillPropertyCommands(property, descriptor);
                FillPropertyIcon(property, descriptor);
                FillPropertyStyle(property, descriptor);
                FillPropertyClass(property, descriptor);
            }
            finally { _currentProperty = null; }

            return property;
        }
        protected virtual void FillPropertySection(UIProperty property, UIModelPropertyDescriptor descriptor)
        {
            FillElementSection(property, descriptor);
        }
        protected virtual void FillPropertyAccess(UIProperty property, UIModelPropertyDescriptor descriptor)
        {
            FillElementAccess(property, descriptor);
        }
        protected virtual void FillPropertyLayout(UIProperty property, UIModelPropertyDescriptor descriptor)
        {
            FillElementLayout(property, descriptor);
            property.WrapInScroll = property.Descriptor.HasAttribute<UIScrollAttribute>();
        }
        protected virtual void FillPropertyLabel(UIProperty property, UIModelPropertyDescriptor descriptor)
        {
            FillElementLabel(property, descriptor);
        }
        protected virtual void FillPropertyDescription(UIProperty property, UIModelPropertyDescriptor descriptor)
        {
            // UIDescriptionAttribute
            var attribute = descriptor.GetAttribute<UIDescriptionAttribute>();
            if (attribute != null)
            {
                // Show = false suppresses the description entirely, including the related
                // Description member and the display-descriptor fallback.
                if (!attribute.Show)
                    return;

                property.Description = new UIElementDescription
                {
                    UseHtml = attribute.UseHtml,
                    Text = attribute.Description,
                    TextMember = CheckProperty(descriptor, attribute.DescriptionProperty, null, attribute, nameof(attribute.DescriptionProperty)),
                    TextProvider = attribute.GetDescriptionProvider()
                };
            }

            // "Description" property
            if (property.Description?.IsEmpty == false)
                return;

            // The related Description string member is tried only when no text member was set and
            // the attribute names no DescriptionProperty; naming one turns this convention off.
            if (property.Description?.TextMember == null && attribute?.DescriptionProperty == null)
            {
                var member = GetRelatedProperty(descriptor, "Description", false, typeof(string));
                if (member != null)
                {
                    property.Description ??= new UIElementDescription();
                    property.Description.TextMember = member;
                }
            }
            // The display descriptor's description is used last, and only when
            // UIDescriptionAttribute is present with Show true; a property without the attribute
            // never gets it.
            if (property.Description?.TextMember == null && (attribute?.Show ?? false))
            {
                var description = descriptor.DisplayDescriptor.Description;
                if (!string.IsNullOrEmpty(description))
                {
                    property.Description ??= new UIElementDescription();
                    property.Description.Text = description;
                }
            }
        }
        protected virtual void FillPropertyEnterBehavior(UIProperty property, UIModelPropertyDescriptor descriptor)
        {
            var keyboardAttribute = descriptor.GetAttribute<UIKeyboardAttribute>();
            if (keyboardAttribute != null)
                property.KeyboardEnterBehavior = keyboardAttribute.EnterBehavior;
        }
        protected virtual void FillPropertyCommands(UIProperty property, UIModelPropertyDescriptor descriptor)
        {
            FillElementCommands(property, descriptor);
        }
        protected virtual void FillPropertyIcon(UIProperty property, UIModelPropertyDescriptor descriptor)
        {
            FillElementIcon(property, descriptor);
        }
        protected virtual void FillPropertyStyle(UIProperty property, UIModelPropertyDescriptor descriptor)
        {
            FillPrimitiveStyle(property, descriptor);
        }
        protected virtual void FillPropertyClass(UIProperty property, UIModelPropertyDescriptor descriptor)
        {
            FillPrimitiveClass(property, descriptor);
        }

        protected virtual void FillPropertyControl(UIProperty property, UIModelPropertyDescriptor descriptor)
        {
            // Resolver precedence: a UIDesignTemplateAttribute on the property's type, then the
            // first UIDataTypeAttribute, then the property's own type and its base types, then
            // generic fallbacks by kind. Nullable types are unwrapped first, so int? is resolved
            // as int.
            var resolvers = Platform.ControlSettingsResolvers;
            ControlSettingsResolver controlResolver = null;
            UIDataTypeAttribute dataTypeAttribute = null;
            var underlyingType = Nullable.GetUnderlyingType(descriptor.PropertyType) ?? descriptor.PropertyType;

            // Property value type has UIDesignTemplateAttribute
            if (descriptor.PropertyType.GetCustomAttribute<UIDesignTemplateAttribute>(true) != null)
                controlResolver = resolvers[typeof(UIEditorAttribute)];

            // Custom UIDataTypeAttribute
            if (controlResolver == null)
            {
                var uiDataTypeAttributes = descriptor.BindingDescriptor.GetAttributes<UIDataTypeAttribute>().ToList();
                // Several data type attributes are reported as an error, but resolution continues
                // with the first one.
                if (uiDataTypeAttributes.Count > 1)
                {
                    var declaredAttributes = string.Join(", ", uiDataTypeAttributes.Select(x => x.GetType().Name));
                    var usedAttribute = uiDataTypeAttributes[0].GetType().Name;
                    Output(DataStateType.Error, $"More then one data type attribute. Attributes declared: {declaredAttributes}. Attribute used: {usedAttribute}.", property.Descriptor);
                }

                if (uiDataTypeAttributes.Count > 0)
                {
                    // The attribute's class and its base classes, stopping before
                    // UIDataTypeAttribute itself, are tried as resolver keys. The attribute is
                    // passed to Resolve only when one of them matched.
                    for (var type = uiDataTypeAttributes[0].GetType(); type != null && type != typeof(UIDataTypeAttribute); type = type.BaseType)
                    {
                        controlResolver = resolvers.TryGetValueDefault(type);
                        if (controlResolver != null)
                        {
                            dataTypeAttribute = uiDataTypeAttributes[0];
                            break;
                        }
                    }
                }
            }

            // MemberType
            if (controlResolver == null)
            {
                // Walks the type chain up to, but not including, object; for int the keys tried
                // are int and System.ValueType.
                for (var type = underlyingType; type != null && type != typeof(object); type = type.BaseType)
                {
                    controlResolver = resolvers.TryGetValueDefault(type);
                    if (controlResolver != null)
                        break;
                }
            }

            // Generics
            if (controlResolver == null)
            {
                // Fallbacks in order: image types; enums, as images for icon enums and as
                // dictionaries otherwise; any IEnumerable or IListSource, as a list; and any other
                // reference type, as a nested view. A value type that matched nothing leaves the
                // resolver null, so Control is null and CreateProperty drops the property.
                if (IsImageType(underlyingType))
                    controlResolver = resolvers[typeof(UIImageAttribute)];

                else if (underlyingType.IsEnum)
                    controlResolver = resolvers[IsIconEnumType(underlyingType) ? typeof(UIImageAttribute) : typeof(UIDictionaryAttribute)];

                else if (typeof(System.Collections.IEnumerable).IsAssignableFrom(underlyingType) || typeof(IListSource).IsAssignableFrom(underlyingType))
                    controlResolver = resolvers[typeof(UIListAttribute)];

                else if (!underlyingType.IsValueType)
                    controlResolver = resolvers[typeof(UIViewAttribute)];
            }

            // The control resolver receives this resolver, so it can call back into GetProperty
            // and other public members while the property is being built. When Settings.ReadOnly
            // is on, an editing control is then swapped for a read-only text control that formats
            // values with a formatter created from the original control.
            property.Control = controlResolver?.Resolve(this, descriptor, dataTypeAttribute);

            // Read only
            if (Settings.ReadOnly && property.Control != null && property.Control.IsEdit())
            {
                // Create readonly Editor
                property.Control = new TextControlSettings
                {
                    IsReadOnlyEditor = true,
                    CustomFormatter = property.Control.CreateCustomFormatter()
                };
            }
        }
        protected virtual void FillPropertyControlCommonSettings(UIProperty property, UIModelPropertyDescriptor descriptor)
        {
            // ControlInstanceMember
            var instanceAttribute = descriptor.GetAttribute<UIControlInstanceAttribute>();
            // An explicit InstanceProperty is checked against the model. When the attribute is
            // absent or leaves InstanceProperty null, the ControlInstance-suffixed member is
            // looked up instead; an empty string turns that convention off.
            if (instanceAttribute != null && !string.IsNullOrEmpty(instanceAttribute.InstanceProperty))
                property.Control.ControlInstanceMember = CheckProperty(descriptor, instanceAttribute.InstanceProperty, null, instanceAttribute, nameof(instanceAttribute.InstanceProperty));
            else if (instanceAttribute?.InstanceProperty is null)
                property.Control.ControlInstanceMember = GetRelatedProperty(descriptor, GetSuffixForControlInstance(), false, null);
            // The instance member must have a setter; one without is reported through
            // MissingPropertySetter and cleared.
            if (property.Control.ControlInstanceMember != null && property.Control.ControlInstanceMember.Setter is null)
            {
                MissingPropertySetter(descriptor, "Can not capture control instance without setter.");
                property.Control.ControlInstanceMember = null;
            }

            // Setting
            foreach (var setting in descriptor.GetAttributes<UIControlSettingAttribute>())
                property.Control.CustomSettings.Add(new UIControlCustomSetting(setting.Name, setting.Value));

            // Binding
            foreach (var binding in descriptor.GetAttributes<UIControlBindingAttribute>())
                property.Control.CustomBindings.Add(new UIControlBinding(binding.EditorMember, CheckProperty(descriptor, binding.ModelMember, null, binding, binding.ModelMember), binding.OneWayBinding));
            // Command bindings need both the control event name and the command name. The command
            // is resolved through GetCommandByName, which may create a link command for a
            // path-like name.
            foreach (var binding in descriptor.GetAttributes<UIControlCommandBindingAttribute>())
            {
                if (string.IsNullOrEmpty(binding.ControlEventName))
                    this.MissingAttributeProperty<UIControlCommandBindingAttribute>(descriptor, nameof(binding.ControlEventName));
                else if (string.IsNullOrEmpty(binding.CommandName))
                    this.MissingAttributeProperty<UIControlCommandBindingAttribute>(descriptor, nameof(binding.CommandName));
                else
                {
                    var command = GetCommandByName(property.ParentModel, binding.CommandName);
                    if (command == null)
                        this.AttributeMethodNotFound<UIControlCommandBindingAttribute>(descriptor, binding.CommandName, nameof(binding.CommandName));
                    else property.Control.CustomCommandsBindings.Add(new UIControlCommandBinding(binding.ControlEventName, command));
                }
            }

            // Extensions
            foreach (var extensionAttribute in descriptor.GetAttributes<UIExtensionAttribute>())
                property.Control.Extensions.Add(new UIElementExtension { Extension = extensionAttribute.GetViewExtension() });

            // Layout state
            var layoutStateAttr = descriptor.GetAttribute<UILayoutStateAttribute>();
            // An explicit UILayoutStateAttribute fills the layout state from its values, with
            // LayoutStateKeyProperty checked against the model.
            if (layoutStateAttr != null)
            {
                property.Control.LayoutState = new UIControlLayoutState
                {
                    UseLayoutState = layoutStateAttr.Use,
                    UseLayoutStateKeyPrefix = layoutStateAttr.UseLayoutStateKeyPrefix,
                    LayoutStateKey = layoutStateAttr.LayoutStateKey,
                    LayoutStateKeyProperty = CheckProperty(descriptor, layoutStateAttr.LayoutStateKeyProperty, null, layoutStateAttr, nameof(layoutStateAttr.LayoutStateKeyProperty))
                };
            }
            // When layout state is not switched off and no key or key property was given, the
            // state is replaced by one whose key property is the LayoutStateKey-suffixed related
            // member, which may be null.
            if (property.Control.LayoutState?.UseLayoutState != false && property.Control.LayoutState?.LayoutStateKey == null && property.Control.LayoutState?.LayoutStateKeyProperty == null && layoutStateAttr?.LayoutStateKeyProperty == null)
            {
                property.Control.LayoutState = new UIControlLayoutState
                {
                    LayoutStateKeyProperty = GetRelatedProperty(descriptor, GetSuffixForLayoutStateKey(), false, null)
                };
            }
        }

        public UIProperty GetProperty(UIModelPropertyDescriptor descriptor)
        {
            // The property under construction is returned first, since it is not yet in
            // Model.ViewElements. Otherwise only top-level UIProperty entries are compared by
            // descriptor reference, and null means not found.
            if (_currentProperty != null && _currentProperty.Descriptor == descriptor)
                return _currentProperty;

            for (var i = 0; i < Model.ViewElements.Count; i++)
            {
                var p = Model.ViewElements[i] as UIProperty;
                if (p != null && p.Descriptor == descriptor)
                    return p;
            }
            return null;
        }

        protected virtual void FillElementSection(UIElementBase element, UIModelPropertyDescriptor descriptor)
        {
            var viewSectionAttr = descriptor.GetAttribute<UIViewSectionAttribute>();
            if (viewSectionAttr != null)
                element.SectionName = viewSectionAttr.Name;
        }
        protected virtual void FillElementAccess(UIElementBase element, UIModelPropertyDescriptor descriptor)
        {
            // Read and write access are taken as a pair from GetElementAccess and overwrite any
            // earlier values.
            var (readAccess, writeAccess) = GetElementAccess(descriptor);
            element.ReadAccess = readAccess;
            element.WriteAccess = writeAccess;
        }
        protected virtual void FillElementLabel(UIElementBase element, UIModelPropertyDescriptor descriptor)
        {
            var attribute = descriptor.GetAttribute<UILabelAttribute>();
            if (attribute == null)
            {
                element.Label = new UIElementLabel();
            }
            else
            {
                // An explicit UILabelAttribute supplies the show flag, text, text member and color
                // member; a literal Color is parsed by UIColor.FromString.
                element.Label = new UIElementLabel
                {
                    Show = attribute.Show,
                    Display = { Text = attribute.Text, TextMember = CheckProperty(descriptor, attribute.TextProperty, null, attribute, nameof(attribute.TextProperty)) },
                    Style = { ColorMember = CheckProperty(descriptor, attribute.ColorProperty, null, attribute, nameof(attribute.ColorProperty)) }
                };
                if (!string.IsNullOrEmpty(attribute.Color))
                    element.Label.Style.Color = UIColor.FromString(attribute.Color);
            }

            element.Label.Link = GetElementLink(descriptor, true, false);
            // Fallbacks when the label has no text. A group over a string property binds its label
            // to that property and keeps its display name as text. Next comes a related string
            // member with the Label or DisplayName suffix, and last the static display name.
            if (element.Label.Display.IsEmpty)
            {
                if (element is UIPropertyGroup && descriptor.PropertyType == typeof(string))
                {
                    element.Label.Display.TextMember = descriptor.BindingDescriptor;
                    element.Label.Display.Text = descriptor.DisplayDescriptor.DisplayName;
                }
                if (element.Label.Display.TextMember == null)
                {
                    element.Label.Display.TextMember = GetRelatedProperty(descriptor, GetSuffixForLabel(), false, typeof(string));
                    if (element.Label.Display.TextMember == null)
                        element.Label.Display.Text = descriptor.DisplayDescriptor.DisplayName;
                }
            }
            // The label format is fixed to "{0}". Color and font members fall back to LabelColor-
            // and LabelFont-suffixed related members of type UIColor and UIFont.
            element.Label.DisplayFormat = "{0}";
            if (element.Label.Style.ColorMember == null)
                element.Label.Style.ColorMember = GetRelatedProperty(descriptor, GetSuffixForLabelColor(), false, typeof(UIColor));
            if (element.Label.Style.FontMember == null)
                element.Label.Style.FontMember = GetRelatedProperty(descriptor, GetSuffixForLabelFont(), false, typeof(UIFont));
        }
        protected virtual void FillElementLayout(UIElementBase element, UIModelPropertyDescriptor descriptor)
        {
            var layoutAttribute = descriptor.GetAttribute<UILayoutAttribute>();
            if (layoutAttribute != null)
            {
                element.Layout = new UIElementLayout { Order = layoutAttribute.Order };

                // Row and column are applied only when given (HasRowAndColumn) and non-negative,
                // while spans and sizes are raised to at least 1: a RowSpan of 0 becomes 1.
                if (layoutAttribute.HasRowAndColumn)
                {
                    if (layoutAttribute.Row >= 0)
                        element.Layout.Row = layoutAttribute.Row;
                    element.Layout.RowSpan = Math.Max(1, layoutAttribute.RowSpan);
                    if (layoutAttribute.Column >= 0)
                        element.Layout.Column = layoutAttribute.Column;
                    element.Layout.ColumnSpan = Math.Max(1, layoutAttribute.ColumnSpan);
                }

                element.Layout.ColumnSize = Math.Max(1, layoutAttribute.ColumnSize);
                element.Layout.ColumnSizeMode = layoutAttribute.ColumnSizeMode;
                element.Layout.RowSize = Math.Max(1, layoutAttribute.RowSize);
                element.Layout.RowSizeMode = layoutAttribute.RowSizeMode;

                // Alignment values are cast to UILayoutAlignmentOption only when set on the
                // attribute; otherwise the layout's defaults stay.
                if (layoutAttribute.HasAlignment)
                    element.Layout.HorizontalOptions = (UILayoutAlignmentOption)layoutAttribute.Alignment;
                if (layoutAttribute.HasVerticalAlignment)
                    element.Layout.VerticalOptions = (UILayoutAlignmentOption)layoutAttribute.VerticalAlignment;
                if (layoutAttribute.HasScroll)
                    element.Layout.Scroll = layoutAttribute.Scroll;
            }
        }
        protected virtual void FillElementCommands(UIElementBase element, UIModelPropertyDescriptor descriptor)
        {
            // Commands whose ContextMemberName equals the element's name are attached first; the
            // Contains check skips duplicates.
            foreach (var command in Model.MenuElements.Where(x => x.ContextMemberName == element.Name))
            {
                if (!element.Commands.Contains(command))
                    element.Commands.Add(command);
            }

            var attribute = descriptor.GetAttribute<UIRelatedCommandsAttribute>();
            if (attribute?.CommandsNames != null)
            {
                foreach (var commandName in attribute.CommandsNames)
                {
                    // Related commands are matched by FullName. A name with no match becomes a
                    // LinkCommand owned by the first controller, named "$Link" plus the next
                    // element count, for example "$Link6" when five menu elements exist.
                    var command = Model.MenuElements.FirstOrDefault(x => x.FullName == commandName);
                    // A section's field may name its card's command (the parent model's): a link by name, found up the sections when run.
                    if (command == null && Model.Controllers.Count > 0)
                        Model.MenuElements.Add(command = new UIElementCommand(Model.Controllers[0]) { Name = "$Link" + (Model.MenuElements.Count + 1), Command = new LinkCommand(commandName) { Caption = commandName } });
                    if (command != null && !element.Commands.Contains(command))
                    {
                        element.Commands.Add(command);
                        // The older API shows a field's related commands beside the field (hidden ones too), not in the menu.
                        if (command is UIElementCommand related && related.ContextMemberName == null)
                        {
                            // The command object is changed in place. The first element to name an
                            // unattached command becomes its context member, and later elements
                            // find ContextMemberName set and leave it as is.
                            related.ContextMemberName = element.Name;
                            related.Section = UICommandSection.Toolbar;
                        }
                    }
                }
            }
        }
        protected virtual void FillElementIcon(UIElementBase group, UIModelPropertyDescriptor descriptor)
        {
            group.Icon = GetElementIcon(descriptor);
        }

        private void FillPrimitiveStyle(UIPrimitive primitive, UIModelPropertyDescriptor property)
        {
            primitive.Style = GetElementStyle(property);
        }
        private void FillPrimitiveClass(UIPrimitive primitive, UIModelPropertyDescriptor property)
        {
            primitive.Class = GetElementClass(property);
        }

        protected virtual bool IsUIProperty(UIModelPropertyDescriptor descriptor)
        {
            // Attributes are scanned in order. UIBrowsable(false), or an unsupported
            // UISupportedOn, rejects the member at once, even after another attribute matched. Any
            // UIAttribute, or a visible UIListColumnAttribute in list-item mode, marks the member.
            // A member with none of these is not a UI property.
            var attributes = descriptor.MemberDescriptor.Attributes;
            var result = false;
            for (int i = 0; i < attributes.Count; i++)
            {
                switch (attributes[i])
                {
                    case UIBrowsableAttribute attrBrowsable:
                        if (attrBrowsable.Browsable == false)
                            return false;
                        result = true;
                        break;
                    case UISupportedOnAttribute attrSupportedOn:
                        {
                            if (!IsSupportedOn(attrSupportedOn))
                                return false;
                        }
                        result = true;
                        break;
                    case UIListColumnAttribute { Hidden: false } when Settings.ListItem:
                    case UIAttribute:
                        result = true;
                        break;
                }
            }
            return result;
        }
        protected virtual bool IsUIGroup(UIModelPropertyDescriptor descriptor)
        {
            // Only string properties can define groups, and the attribute must also set
            // IsDefinition; otherwise its GroupName only places a member into a group.
            if (descriptor.PropertyType != typeof(string))
                return false;

            var attr = descriptor.GetAttribute<UIGroupAttribute>();
            return attr?.IsDefinition ?? false;
        }
        // The older API: a controller's public method that takes its model (void X(ModelVM vm)) is a command, with no attribute.
        private bool IsOlderPlainCommand(UIControllerMethodDescriptor method)
            => method.Parameters.Count == 1 && ContextDescriptor?.Model?.ModelType is Type model && method.Parameters[0].ParameterType != typeof(object)
               && method.Parameters[0].ParameterType.IsAssignableFrom(model)
               && (method.ReturnType == typeof(void) || method.ReturnType == typeof(Task));

        protected virtual bool IsUICommand(UIControllerMethodDescriptor descriptor)
        {
            // Members whose component type is object are excluded, so object's own methods never
            // become commands.
            if (descriptor.MemberDescriptor.ComponentType == typeof(object))
                return false;

            // A method needs UIAttribute, UIActionAttribute or the older plain signature. Hidden
            // methods still pass here, and UISupportedOn can still reject.
            if (descriptor.GetAttribute<UIAttribute>() == null && descriptor.GetAttribute<ELMEVEX.UI.Attributes.UIActionAttribute>() == null && !IsOlderPlainCommand(descriptor))
                return false;

            // [UIBrowsable(false)] (the older API's hidden command) keeps the command callable by name (links, list commands), out of the menus: CreateCommand

            var attrSupportedOn = descriptor.GetAttribute<UISupportedOnAttribute>();
            if (attrSupportedOn != null && !IsSupportedOn(attrSupportedOn))
                return false;

            return true;
        }

        /// <summary>
        /// Suffix getters return object so that an override can return either a single string or a
        /// string array. The related-method lookups in this class accept both, trying an array's
        /// entries in order.
        /// </summary>
        public virtual object GetSuffixForLabel() => new[] { "Label", "DisplayName" };
        public virtual object GetSuffixForLabelColor() => "LabelColor";
        public virtual object GetSuffixForLabelFont() => "LabelFont";
        public virtual object GetSuffixForValueLink() => "ValueLink";
        public virtual object GetSuffixForControlInstance() => "ControlInstance";
        public virtual object GetSuffixForLayoutStateKey() => "LayoutStateKey";
        public virtual object GetSuffixForStaticDisplay() => "Display";
        public virtual object GetSuffixForFocusedItem() => "FocusedItem";
        public virtual object GetSuffixForSelectedItems() => "SelectedItems";
        public virtual object GetSuffixForFocusedParent() => "FocusedParent";

        protected virtual object GetPrefixForCommandStatus() => DefaultPrefixForCommandStatus;
        protected virtual object GetSuffixForCommandStatus() => DefaultSuffixForCommandStatus;
        protected virtual object GetSuffixForCommandIcon() => DefaultSuffixForCommandIcon;
        protected virtual object GetSuffixForCommandCaption() => DefaultSuffixForCommandCaption;
        /// <summary>
        /// The Checked suffix is private and static, so subclasses cannot change it, unlike the
        /// other command conventions.
        /// </summary>
        private static object GetSuffixForCommandChecked() => DefaultSuffixForCommandChecked;

        protected virtual UIControllerMethodDescriptor GetRelatedMethodByPrefix(UIControllerMethodDescriptor descriptor, object prefix, Type requiredReturnType)
        {
            // A null prefix disables the lookup. A per-method UseRelatedMembers value overrides
            // the resolver-wide one, and false disables the lookup as well.
            if (prefix == null)
                return null;
            if ((descriptor.UseRelatedMembers ?? UseRelatedMembers) == false)
                return null;

            // A string prefix gives one candidate; a string sequence gives several, tried in
            // order. Each candidate must be found with the required return type and allow
            // related-member use. Any other prefix type throws NotSupportedException.
            switch (prefix)
            {
                case string prefixValue:
                    {
                        var method = descriptor.Controller.GetMethod(prefixValue + descriptor.Name, requiredReturnType);
                        return method is { CanUseAsRelatedMember: true } ? method : null;
                    }
                case IEnumerable<string> prefixKeys:
                    {
                        foreach (var prefixValue in prefixKeys)
                        {
                            var method = descriptor.Controller.GetMethod(prefixValue + descriptor.Name, requiredReturnType);
                            if (method is { CanUseAsRelatedMember: true })
                                return method;
                        }

                        return null;
                    }
                default: throw new NotSupportedException("Suffix type '" + prefix.GetType().Name + "' is not supported.");
            }
        }
        protected virtual UIControllerMethodDescriptor GetRelatedMethodBySuffix(UIControllerMethodDescriptor descriptor, object suffix, Type requiredReturnType)
        {
            if (suffix == null)
                return null;
            if ((descriptor.UseRelatedMembers ?? UseRelatedMembers) == false)
                return null;

            // For a command Print with suffix Icon, the candidates are PrintIcon and then
            // GetPrintIcon. For GetData only GetDataIcon is tried, because the Get prefix is not
            // doubled. The StartsWith check is ordinal and case-sensitive.
            UIControllerMethodDescriptor FindMethod(string suffixValue)
            {
                var method = descriptor.Controller.GetMethod(descriptor.Name + suffixValue, requiredReturnType);
                if (method is { CanUseAsRelatedMember: true })
                    return method;

                if (!descriptor.Name.StartsWith("Get", StringComparison.Ordinal))
                {
                    method = descriptor.Controller.GetMethod("Get" + descriptor.Name + suffixValue, requiredReturnType);
                    if (method is { CanUseAsRelatedMember: true })
                        return method;
                }
                return null;
            }

            switch (suffix)
            {
                case string suffixValue:
                    return FindMethod(suffixValue);
                case IEnumerable<string> suffixKeys:
                    // With several suffixes, the first one that yields a method wins. Select is
                    // lazy, so later suffixes are not searched.
                    return suffixKeys.Select(FindMethod).FirstOrDefault(value => value != null);
                default: throw new NotSupportedException("Suffix type '" + suffix.GetType().Name + "' is not supported.");
            }
        }

        public virtual UIElementCommand GetCommandByName(UIModel model, string commandName)
        {
            if (string.IsNullOrEmpty(commandName))
                return null;

            // Commands are matched by exact Name. When none matches and the name contains a
            // character that is neither a letter, a digit nor whitespace, such as "Orders/Open", a
            // link command is created on the first controller with every section flag set (~None).
            // A plain name like "Save" that matches nothing returns null.
            var command = model.MenuElements.OfType<UIElementCommand>().FirstOrDefault(x => x.Name == commandName);
            if (command == null && commandName.Any(x => !char.IsWhiteSpace(x) && !char.IsLetterOrDigit(x)))
                model.MenuElements.Add(command = new UIElementCommand(model.Controllers[0]) { Name = "$Link" + (model.MenuElements.Count + 1), Command = new LinkCommand(commandName), Section = ~UICommandSection.None });

            return command;
        }
        public UIElementCommand CheckCommand(UIModelPropertyDescriptor descriptor, string name, Attribute attribute, string attributeProperty)
        {
            // An empty name returns null without an error. A name that resolves to nothing is
            // reported together with the descriptor and the attribute property, for context.
            if (string.IsNullOrEmpty(name))
                return null;

            var command = GetCommandByName(Model, name);
            if (command == null)
            {
                Output(DataStateType.Error, "Method not found.", name).WithContextMember(descriptor).WithAttribute(attribute.GetType(), attributeProperty);
                return null;
            }
            return command;
        }

        public virtual string GetDefaultProperty(Type type)
        {
            // Returns the Name from the type's DefaultPropertyAttribute, or null when the
            // attribute is absent.
            return type.GetCustomAttribute<DefaultPropertyAttribute>()?.Name;
        }

        private Func<object, TReturn> GetRelatedMethodDelegate<TReturn>(UIControllerMethodDescriptor relatedMethod)
        {
            // The method must return a value assignable to TReturn, so a bool method fails for
            // IUICommandStatus and CreateCommand then retries with bool. For TReturn object, any
            // non-void return qualifies. At most one parameter is allowed.
            if (relatedMethod.ReturnType == typeof(void) || !typeof(TReturn).IsAssignableFrom(relatedMethod.ReturnType))
                return null;
            if (relatedMethod.Parameters.Count > 1)
                return null;

            var methodDescriptor = relatedMethod.MethodDescriptor;
            // The delegate's argument must be a UIControllerCommandContext. The method runs on
            // that context's Controller, either with no arguments or with the context's Model when
            // it takes one parameter that can receive the model type.
            if (relatedMethod.Parameters.Count == 0)
                return x => (TReturn)methodDescriptor.Invoke(((UIControllerCommandContext)x).Controller, null);
            else
            {
                var requiredModelType = relatedMethod.Parameters[0].ParameterType;
                if (!requiredModelType.IsAssignableFrom(ContextDescriptor.Model.ModelType))
                    return null;

                return x => (TReturn)methodDescriptor.Invoke(((UIControllerCommandContext)x).Controller, new object[] { ((UIControllerCommandContext)x).Model });
            }
        }
    }
}
