/*
 * Wraps one property builder of a view-model designer so a property grid and a tree can edit it.
 * Getters read the name, display name, group, value source, default source, validation and type
 * from the builder, and setters write back and then raise a structure-changed or model-changed
 * notification on the owning designer. Links between properties (the root of a related property,
 * the parent group, children, related properties and dependents) are found by scanning the
 * designer's property list. Those results are cached in fields that stay in place until
 * OnModelChanged clears them. A nested context hands the value or default expression to source
 * designers, and tree drag-and-drop moves a property with its dependents and rewrites its group
 * and order.
 */
#nullable enable

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Components.Styles;
using FenraNix.UI.Design.Sources;
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    public sealed class ViewModelDesignerProperty : ViewModelDesignerElement, IGridRowObjectStyleProvider, INodeArrangeSupport
    {
        /// <summary>
        /// Holds the expression last used under each non-None value source, keyed by the full type
        /// name of that source's provider, so the Source setter can put it back when the user
        /// switches to that source again.
        /// </summary>
        private readonly Dictionary<string, string> _oldValues = new();
        /// <summary>
        /// Cached prototype lookup; the separate flag marks a finished lookup, so a null result is
        /// not searched for again on every read. SwitchType resets both fields.
        /// </summary>
        private ViewModelDesignerPropertyPrototype? _prototype;
        private bool _prototypeChecked;
        private string? _displayName;
        /// <summary>
        /// True while Name is being derived from DisplayName. The Name setter clears it, so once
        /// the user types a name, later display-name edits stop renaming the property.
        /// </summary>
        private bool _autoName;
        private string? _parentGroupName;
        private IList<string>? _parentGroupNameSource;
        private IList<string>? _sources;
        private IList<string>? _defaultValueSources;
        /// <summary>
        /// Lazily created contexts for the value expression and the default-value expression; each
        /// is bound to this property for its whole life.
        /// </summary>
        private SourceContext? _sourceBuilderContext;
        /// <summary>
        /// The source designer for the value source, and the source name it was built for;
        /// SourceDesigner rebuilds it only when Source no longer matches.
        /// </summary>
        private object? _sourceDesigner;
        private string? _sourceDesignerFor;
        private SourceContext? _defaultSourceBuilderContext;
        private object? _defaultSourceDesigner;
        private string? _defaultSourceDesignerFor;
        /// <summary>
        /// Expression held while Source was None, restored when Source is switched back to None.
        /// </summary>
        private string? _oldDefaultValue;
        /// <summary>
        /// Cached RootProperty result with its own checked flag, since null is a valid answer for a
        /// related property with no matching root.
        /// </summary>
        private ViewModelDesignerProperty? _rootProperty;
        private bool _rootPropertyChecked;
        private ViewModelDesignerProperty? _parentGroupProperty;
        private IList<ViewModelDesignerProperty>? _childrenProperties;
        private IList<ViewModelDesignerProperty>? _relatedProperties;
        private IList<ViewModelDesignerElement>? _treeChildren;

        public ViewModelDesigner Designer { get; private set; }
        public DesignViewModelPropertyBuilder Builder { get; }
        protected override DesignViewModelElementBuilder ElementBuilder => Builder;
        /// <summary>
        /// Resolved through the designer context on first read, then kept until SwitchType clears
        /// it. GetRequiredAttributes, ChangeType and RequiredCanRead all depend on it.
        /// </summary>
        private ViewModelDesignerPropertyPrototype? Prototype
        {
            get
            {
                if (!_prototypeChecked)
                {
                    _prototype = Context.FindPrototype(this, Builder);
                    _prototypeChecked = true;
                }

                return _prototype;
            }
        }
        internal IDesignPropertySourceBuilderContext SourceBuilderContext => _sourceBuilderContext ??= new SourceContext(this, false);
        internal IDesignPropertySourceBuilderContext DefaultSourceBuilderContext => _defaultSourceBuilderContext ??= new SourceContext(this, true);

        public bool IsViewProperty { get; }
        public bool IsColumnProperty { get; }
        public bool IsGroupProperty { get; }
        public bool IsRelatedProperty { get; }
        public bool IsRuntimeGeneratedProperty { get; }

        public override ViewModelDesignerElement? TreeParent => ParentGroupProperty;
        // ReSharper disable once StringLiteralTypo
        public override IList<ViewModelDesignerElement> TreeChildren => _treeChildren ??= ChildrenProperties.ToCastList<ViewModelDesignerProperty, ViewModelDesignerElement>();

        /// <summary>
        /// Caption properties for the grid sections; other members refer to them by name in their
        /// UIGroup attributes, such as "GroupValue".
        /// </summary>
        [UIGroup]
        [UILayout(65)]
        public string GroupValue => "Value";
        [UIGroup]
        [UILayout(68)]
        public string GroupDefaultValue => "Default Value";
        /// <summary>
        /// The Default Value section is shown under the same rule as the default source itself.
        /// </summary>
        public bool GroupDefaultValueCanRead => DefaultSourceCanRead;
        [UIGroup]
        [UILayout(72, Order = 1000)]
        public string GroupValidation => "Validation";
        [UIGroup]
        [UILayout(75, Order = 1010)]
        public string GroupAdvanced => "Advanced";
        public bool GroupAdvancedCanRead => OverrideDictionaryKeyCanRead;

        [DisplayName("Type")]
        [UIGroup("GroupGeneral"), UILayout(80)]
        public string TypeName => Builder.TypeInfo?.ToString() ?? Builder.TypeName;

        [UIGroup("GroupGeneral"), UILayout(83)]
        [DisplayName("Root Property")]
        public string? RootPropertyName => RootProperty?.Name;
        public Action RootPropertyNameLink => GoToRootProperty;
        public bool RootPropertyNameCanRead => RootProperty != null;

        [UIGroup("GroupGeneral"), UILayout(89)]
        public override string Name
        {
            get => Builder.Name;
            set
            {
                // The input is turned into an identifier before comparing, so text that maps to
                // the current name changes nothing and raises no event.
                value = value.ToIdentifier();

                if (!string.Equals(Builder.Name, value, StringComparison.Ordinal))
                {
                    Builder.Name = value;
                    // A name typed directly ends auto-naming from the display name.
                    _autoName = false;

                    Designer.RaiseOnStructureChanged(true);
                }
            }
        }
        [UIGroup("GroupGeneral"), UILayout(106)]
        public string? DisplayName
        {
            get
            {
                // Read from the "DisplayName" entry of the builder's DisplayName attribute; when
                // that is absent the cache stays null and the attribute is read again on the next
                // call.
                if (_displayName == null)
                    _displayName = Builder.GetAttribute<DisplayNameAttribute>()?["DisplayName"] as string;
                return _displayName;
            }
            set
            {
                // Blank input means "no display name": it becomes null and removes the attribute
                // instead of storing empty text.
                value = string.IsNullOrWhiteSpace(value) ? null : value.Trim();

                if (!string.Equals(DisplayName, value, StringComparison.Ordinal))
                {
                    _displayName = value;

                    if (value == null)
                        Builder.RemoveAttribute<DisplayNameAttribute>();
                    else
                    {
                        var attr = Builder.GetOrCreateAttribute<DisplayNameAttribute>();
                        attr["DisplayName"] = _displayName;
                    }
                    // Auto-naming: when the name is empty or was itself derived earlier, the name
                    // follows the display name. For example, an empty Name with display name
                    // "Customer Name" gets the identifier form of that text and _autoName becomes
                    // true.
                    if (value != null && (string.IsNullOrEmpty(Name) || _autoName))
                    {
                        var name = _displayName.ToIdentifier();
                        if (!string.Equals(Name, name, StringComparison.Ordinal))
                        {
                            // Writes the builder directly rather than through Name, so _autoName
                            // is not cleared; only the model-changed notification below is raised.
                            Builder.Name = name;
                            _autoName = true;
                        }
                    }

                    Designer.RaiseOnModelChanged(false);
                }
            }
        }
        public bool DisplayNameCanRead => IsViewProperty || IsColumnProperty;

        [UIGroup("GroupGeneral"), UILayout(148)]
        [DisplayName("Parent Group")]
        [UIAccess(nameof(IsViewProperty))]
        [UIDictionary(nameof(ParentGroupNameSource), SelectMode = UISelectMode.Disabled)]
        public string? ParentGroupName
        {
            get
            {
                if (_parentGroupName == null)
                    _parentGroupName = Builder.GetAttribute<UIGroupAttribute>()?["GroupName"] as string;
                return _parentGroupName;
            }
            set
            {
                // An empty string is treated as "no group", so both forms compare the same.
                if (string.IsNullOrEmpty(value))
                    value = null;

                if (ParentGroupName != value)
                {
                    _parentGroupName = value;

                    // A plain property with no group loses its UIGroup attribute. A group property
                    // keeps it, with IsDefinition set to true when it is nested in another group
                    // and to null otherwise.
                    if (!IsGroupProperty && _parentGroupName == null)
                        Builder.RemoveAttribute<UIGroupAttribute>();
                    else
                    {
                        var attr = Builder.GetOrCreateAttribute<UIGroupAttribute>();
                        if (IsGroupProperty)
                            attr["IsDefinition"] = !string.IsNullOrEmpty(_parentGroupName) ? true : null;
                        attr["GroupName"] = _parentGroupName;
                    }

                    Designer.RaiseOnModelChanged(true);
                }
            }
        }
        /// <summary>
        /// Names of every other named group property, cached until OnModelChanged.
        /// </summary>
        public IList<string> ParentGroupNameSource => _parentGroupNameSource ??= GetPossibleParentGroupProperties().Select(x => x.Name).ToList();
        public bool ParentGroupNameCanRead => IsViewProperty;

        [UIGroup("GroupValue"), UILayout(187)]
        [UIDictionary(nameof(SourceSources))]
        public string Source
        {
            get => Builder.Source ?? DesignViewModelPropertySource.None;
            set
            {
                // Switching sources saves the current expression under the old source and restores
                // whatever was saved under the new one. Example: Source Expression holding "a+b"
                // switched to Member stores "a+b" under the Expression provider and loads Member's
                // saved text (null the first time); switching back brings "a+b" back.
                var oldPropertySource = Source;
                if (oldPropertySource == value)
                    return;

                // Save old value
                if (DesignViewModelPropertySource.IsNone(oldPropertySource))
                    _oldDefaultValue = Builder.Expression ?? _oldDefaultValue;
                else
                {
                    // Sources that DesignPropertySourceProvider cannot find are neither saved nor
                    // restored.
                    var oldPropertySourceName = DesignPropertySourceProvider.Find(oldPropertySource)?.GetType().FullName;
                    if (oldPropertySourceName != null)
                        _oldValues[oldPropertySourceName] = Builder.Expression ?? _oldValues.TryGetValueDefault(oldPropertySourceName);
                }

                // Switch value
                var propertySource = value;
                // The expression is cleared before the source changes, so the new source never
                // sees text written for the old one.
                Builder.Expression = null;
                Builder.Source = propertySource;

                // Set value
                if (DesignViewModelPropertySource.IsNone(propertySource))
                    Builder.Expression = _oldDefaultValue;
                else
                {
                    var propertySourceName = DesignPropertySourceProvider.Find(propertySource)?.GetType().FullName;
                    if (propertySourceName != null)
                        Builder.Expression = _oldValues.TryGetValueDefault(propertySourceName);
                }

                Designer.RaiseOnModelChanged(false);
            }
        }
        public IList<string> SourceSources
        {
            get
            {
                if (_sources == null)
                {
                    // Built once and cached; SwitchType resets it because the list depends on the
                    // type. Column properties get only these four entries.
                    _sources = new List<string>
                        {
                            DesignViewModelPropertySource.None,
                            DesignViewModelPropertySource.Expression,
                            DesignViewModelPropertySource.OneTimeExpression,
                            DesignViewModelPropertySource.Member,
                        };

                    if (!IsColumnProperty)
                    {
                        // ModelMember is offered only when the unit has a model type to read
                        // members from.
                        if (UnitDesigner.Source.ModelType != null)
                            _sources.Add(DesignViewModelPropertySource.ModelMember);

                        _sources.Add(DesignViewModelPropertySource.Dictionary);
                        // The formatted-string sources apply only to string properties, and the
                        // markup variant also requires a UIText attribute.
                        if (Builder.TypeInfo?.Type == typeof(string))
                        {
                            _sources.Add(DesignViewModelPropertySource.FormattedString);
                            if (Builder.GetAttribute<UITextAttribute>() != null)
                                _sources.Add(DesignViewModelPropertySource.FormattedMarkup);
                        }


                        // Adds every remaining provider source not already listed, except names
                        // that are added conditionally above or that are not offered as value
                        // sources here.
                        foreach (var name in DesignPropertySourceProvider.SourceNames)
                        {
                            if (!_sources.Contains(name)
                                && name is not (DesignViewModelPropertySource.ModelMember or DesignViewModelPropertySource.Model or DesignViewModelPropertySource.Json or DesignViewModelPropertySource.FormattedString or DesignViewModelPropertySource.FormattedMarkup))
                                _sources.Add(name);
                        }
                    }
                }

                return _sources;
            }
        }
        public bool SourceCanWrite => !IsRuntimeGeneratedProperty;
        [UIGroup("GroupValue"), UILayout(263)]
        public object? SourceDesigner
        {
            get
            {
                // No editor for runtime-generated properties or when there is no source.
                if (IsRuntimeGeneratedProperty || DesignViewModelPropertySource.IsNone(Source))
                    return null;

                // The editor is rebuilt only when Source has changed since it was last built, so
                // edits made inside it survive repeated reads.
                if (_sourceDesignerFor != Source)
                {
                    _sourceDesignerFor = Source;
                    _sourceDesigner = DesignPropertySourceProvider.Find(Source)?.CreateDesignViewModel(SourceBuilderContext, false);
                }

                return _sourceDesigner;
            }
        }
        public bool SourceDesignerCanRead => !IsRuntimeGeneratedProperty;

        [DisplayName("Source")]
        [UIGroup("GroupDefaultValue"), UILayout(283)]
        [UIDictionary(nameof(DefaultSourceSources))]
        public string DefaultSource
        {
            get => Builder.DefaultValueSource ?? DesignViewModelPropertySource.None;
            set
            {
                // Compared against the raw builder value rather than the None fallback of the
                // getter; a change is treated as a structure change.
                if (!string.Equals(Builder.DefaultValueSource, value, StringComparison.Ordinal))
                {
                    Builder.DefaultValueSource = value;
                    Designer.RaiseOnStructureChanged(true);
                }
            }
        }
        public IList<string> DefaultSourceSources
        {
            get
            {
                if (_defaultValueSources == null)
                {
                    // Cached like SourceSources and reset by SwitchType. Every property gets None
                    // and Expression.
                    _defaultValueSources = new List<string>
                    {
                        DesignViewModelPropertySource.None,
                        DesignViewModelPropertySource.Expression,
                    };

                    // Json is offered only for non-column properties whose type is a model item or
                    // a collection.
                    if (!IsColumnProperty && ((Builder.TypeInfo?.ItemModelName != null) || (Builder.TypeInfo?.IsCollection ?? false)))
                    {
                        _defaultValueSources.Add(DesignViewModelPropertySource.Json);
                    }
                }

                return _defaultValueSources;
            }
        }
        public bool DefaultSourceCanRead
        {
            get
            {
                // A default value applies when the property has no value source, or when a
                // Dictionary or Sql source feeds a primitive type.
                return !IsRuntimeGeneratedProperty
                    && (DesignViewModelPropertySource.IsNone(Source)
                        || ((Source is DesignViewModelPropertySource.Dictionary or DesignViewModelPropertySource.Sql) && Builder.TypeInfo?.IsPrimitive == true));
            }
        }
        [UIGroup("GroupDefaultValue"), UILayout(333)]
        public object? DefaultSourceDesigner
        {
            get
            {
                if (IsRuntimeGeneratedProperty || DesignViewModelPropertySource.IsNone(DefaultSource))
                    return null;

                // Rebuilt only when DefaultSource differs from the source the cached editor was
                // made for.
                if (_defaultSourceDesignerFor != DefaultSource)
                {
                    var source = DesignPropertySourceProvider.Find(DefaultSource);
                    _defaultSourceDesignerFor = DefaultSource;
                    _defaultSourceDesigner = source?.CreateDesignViewModel(DefaultSourceBuilderContext, false);
                }

                return _defaultSourceDesigner;
            }
        }
        public bool DefaultSourceDesignerCanRead => DefaultSourceCanRead && (DefaultSourceDesigner != null);

        [UIGroup("GroupValidation"), UILayout(0, 0)]
        public bool Required
        {
            // Required means a Required attribute is present on the builder.
            get => Builder.GetAttribute<RequiredAttribute>() != null;
            set
            {
                if (!(Required == value))
                {
                    // Goes through the element's attribute helpers rather than the builder, and
                    // then asks for the view to be rebuilt.
                    if (value) this.AddAttribute<RequiredAttribute>();
                    else this.RemoveAttribute<RequiredAttribute>();

                    Designer.RaiseOnModelChanged(false);
                    RequestRebuildView();
                }
            }
        }
        /// <summary>
        /// Offered only for properties whose prototype kind is Properties or Define and whose type
        /// can hold null: string or int? qualify, int does not.
        /// </summary>
        public bool RequiredCanRead => !IsRuntimeGeneratedProperty && !IsRelatedProperty && !IsGroupProperty
                                       && Prototype?.Kind is ViewModelDesignerPropertyPrototypeKind.Properties or ViewModelDesignerPropertyPrototypeKind.Define
                                       && Builder.TypeInfo?.Type is { } type && (type.IsClass || (type.IsValueType && Nullable.GetUnderlyingType(type) != null));

        [UIGroup("GroupAdvanced"), UILayout(382)]
        public string? OverrideDictionaryKey
        {
            get => Builder.OverrideDictionaryKey;
            set
            {
                // A changed key is treated as a structure change, not only a model change.
                if (!string.Equals(Builder.OverrideDictionaryKey, value, StringComparison.Ordinal))
                {
                    Builder.OverrideDictionaryKey = value;
                    Designer.RaiseOnStructureChanged(true);
                }
            }
        }
        public bool OverrideDictionaryKeyCanRead
        {
            // Shown only for primitive types fed by an expression, member, model member or Sql
            // source.
            get => Builder.TypeInfo?.IsPrimitive == true &&
                   Source is DesignViewModelPropertySource.Expression or DesignViewModelPropertySource.OneTimeExpression or DesignViewModelPropertySource.Member or DesignViewModelPropertySource.ModelMember or DesignViewModelPropertySource.Sql;
        }

        public ViewModelDesignerProperty? RootProperty
        {
            get
            {
                // Only a named related property has a root.
                if (!IsRelatedProperty || string.IsNullOrEmpty(Name))
                    return null;

                if (!_rootPropertyChecked)
                {
                    // Picks the longest-named view or column property whose name is a prefix of
                    // this name. Example: with Customer and CustomerAddress present,
                    // CustomerAddressCity resolves to CustomerAddress.
                    _rootProperty = Designer.Properties.Where(x => x != this
                                                                   && !string.IsNullOrEmpty(x.Name)
                                                                   && Name!.StartsWith(x.Name!, StringComparison.Ordinal)
                                                                   && (x.IsViewProperty || x.IsColumnProperty)) // Only real properties
                        .OrderByDescending(x => x.Name!.Length)
                        .FirstOrDefault();
                    _rootPropertyChecked = true;
                }

                return _rootProperty;
            }
        }
        public ViewModelDesignerProperty? ParentGroupProperty
        {
            get
            {
                // A related property sits in the same group as its root.
                if (IsRelatedProperty)
                    return RootProperty?.ParentGroupProperty;

                var groupName = ParentGroupName;
                if (string.IsNullOrEmpty(groupName))
                    return null;
                // A property naming itself as its group gets no parent, so it never becomes its
                // own tree parent.
                if (groupName == Name)
                    return null;

                // The cached group is looked up again when its name no longer matches the stored
                // group name.
                if (_parentGroupProperty == null || _parentGroupProperty.Name != groupName)
                    _parentGroupProperty = Designer.Properties.FirstOrDefault(x => x.IsGroupProperty && x.Name == groupName);

                return _parentGroupProperty;
            }
        }
        public IList<ViewModelDesignerProperty> ChildrenProperties
        {
            get
            {
                // Only group properties have children.
                if (!IsGroupProperty)
                    return Array.Empty<ViewModelDesignerProperty>();

                // Related properties are included when their root lies in this group, because they
                // inherit the root's group.
                _childrenProperties ??= Designer.Properties.Where(x => x.ParentGroupProperty == this).ToList();

                return _childrenProperties;
            }
        }
        public IList<ViewModelDesignerProperty> RelatedProperties
        {
            get
            {
                // Related properties never have related properties of their own.
                if (IsRelatedProperty)
                    return Array.Empty<ViewModelDesignerProperty>();

                _relatedProperties ??= Designer.Properties.Where(x => x.RootProperty == this).ToList();

                return _relatedProperties;
            }
        }
        public IEnumerable<ViewModelDesignerProperty> Dependents
        {
            get
            {
                // Collects children and related properties, then each of those one's own children
                // and related properties through the Recursive helper. Distinct drops a property
                // reached twice, such as a related property that is both a child of this group and
                // related to a child.
                return ChildrenProperties.Concat(RelatedProperties).Recursive(x => x.ChildrenProperties.Concat(x.RelatedProperties))
                    .Distinct();
            }
        }

        public ViewModelDesignerProperty(ViewModelDesigner designer, DesignViewModelPropertyBuilder builder)
            : base(designer.UnitDesigner)
        {
            // Designer, Builder and the kind flags are set before the loop below, because
            // GetRequiredAttributes reads them and the prototype.
            Designer = designer ?? throw new ArgumentNullException(nameof(designer));
            Builder = builder ?? throw new ArgumentNullException(nameof(builder));

            IsViewProperty = builder.IsView;
            IsColumnProperty = builder.IsColumn;
            IsGroupProperty = builder.IsGroup;
            IsRelatedProperty = builder.IsRelatedProperty;
            IsRuntimeGeneratedProperty = builder.IsRuntimeGeneratedProperty;

            // Makes sure every attribute this kind of property needs exists on the builder as soon
            // as the element is created.
            foreach (var type in GetRequiredAttributes())
                builder.GetOrCreateAttribute(type);
        }

        // TYPE

        [UICommand(nameof(TypeName), UICommandSection.ContextMenu, 501)]
        [UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.Edit))]
        public UIMenu ChangeType()
        {
            // Menu of types to switch to; the prototype is used only for view properties.
            var menu = new UIMenu();
            var prototype = IsViewProperty ? Prototype : null;
            var type = Builder.TypeInfo;

            if (type != null)
            {
                // Collection, layout and navigation prototypes skip the primitive types.
                var isLayoutAttr = prototype is
                {
                    Kind: ViewModelDesignerPropertyPrototypeKind.Collection
                       or ViewModelDesignerPropertyPrototypeKind.Layout
                       or ViewModelDesignerPropertyPrototypeKind.Navigation
                };

                // Non-nullable
                var typeNonNullable = type.ToNonNullableType();
                // The current type comes first, in its non-nullable form and then its nullable
                // form when the two differ.
                var typeNullable = type.ToNullableType();
                AddNewTypeMenu(typeNonNullable);
                if (!Equals(typeNullable, typeNonNullable))
                    AddNewTypeMenu(typeNullable);

                // Primitives
                if (!isLayoutAttr)
                {
                    // Each flag holds when either the prototype's attribute or an attribute on the
                    // builder is of that kind.
                    var isEnumAttr = (prototype != null &&
                                      prototype.AttributeType == typeof(UIStringAttribute)) || Builder.GetAttribute<UIStringAttribute>() != null;

                    var isDictionaryAttr = (prototype != null &&
                                            prototype.AttributeType == typeof(UIDictionaryAttribute)) || Builder.GetAttribute<UIDictionaryAttribute>() != null;

                    var isNumericAttr = (prototype != null &&
                                         prototype.AttributeType == typeof(UINumericAttribute)) || Builder.GetAttribute<UINumericAttribute>() != null;
                    var types = new List<DesignViewModelTypeInfo>();
                    var first = true;

                    types.Add(DesignViewModelTypeInfo.FromType(typeof(string)));
                    // String is always offered. Example: a property with only a UINumeric
                    // attribute gets string, decimal, double and int; related and column
                    // properties get the full list.
                    if ((IsRelatedProperty || IsColumnProperty) || isEnumAttr)
                        types.Add(DesignViewModelTypeInfo.FromType(typeof(bool)));

                    if ((IsRelatedProperty || IsColumnProperty) || isEnumAttr || isDictionaryAttr || isNumericAttr)
                    {
                        types.Add(DesignViewModelTypeInfo.FromType(typeof(decimal)));
                        types.Add(DesignViewModelTypeInfo.FromType(typeof(double)));
                        types.Add(DesignViewModelTypeInfo.FromType(typeof(int)));
                    }

                    if ((IsRelatedProperty || IsColumnProperty) || isEnumAttr || isDictionaryAttr)
                    {
                        types.Add(DesignViewModelTypeInfo.FromType(typeof(DateTime)));
                        types.Add(DesignViewModelTypeInfo.FromType(typeof(TimeSpan)));
                        types.Add(DesignViewModelTypeInfo.FromType(typeof(UIColor)));
                    }

                    foreach (var t in types)
                    {
                        // Only the first primitive entry starts a new menu group.
                        AddNewTypeMenu(t).BeginGroup = first;
                        first = false;
                    }
                }

                // Objects
                var hasModelTypeAttr = (!IsColumnProperty && (prototype?.AttributeType == typeof(UIViewAttribute))) || IsRelatedProperty;
                var hasModelCollectionAttr = isLayoutAttr || IsRelatedProperty || type.IsCollection;
                var firstModel = true;
                if (hasModelTypeAttr || hasModelCollectionAttr)
                {
                    // The first entry of the unit's model list is skipped, as are models with no
                    // name.
                    foreach (var model in UnitDesigner.Builder.Models.Skip(1))
                    {
                        if (string.IsNullOrEmpty(model.Name))
                            continue;

                        if (hasModelTypeAttr)
                        {
                            var modelType = DesignViewModelTypeInfo.FromModel(false, model.Name);
                            // The entry equal to the current nullable type is already in the menu,
                            // so it is not added twice.
                            if (!Equals(modelType, typeNullable))
                                AddNewTypeMenu(modelType).BeginGroup = firstModel;
                            firstModel = false;
                        }

                        if (hasModelCollectionAttr)
                        {
                            var modelType = DesignViewModelTypeInfo.FromModel(true, model.Name);
                            if (!Equals(modelType, typeNullable))
                                AddNewTypeMenu(modelType).BeginGroup = firstModel;
                            firstModel = false;
                        }
                    }
                }
            }

            // The plain object type is added last when no type or prototype is known, for related
            // and column properties, and for model-item types.
            if (type == null || prototype == null || IsRelatedProperty || IsColumnProperty || type.ItemModelName != null)
                AddNewTypeMenu(DesignViewModelTypeInfo.FromType(typeof(object))).BeginGroup = true;

            return menu;

            UIMenuItem AddNewTypeMenu(DesignViewModelTypeInfo newType)
            {
                // Each item switches the property to its own type when chosen.
                return menu.Add(newType.ToString(), () => SwitchType(newType));
            }
        }
        public bool CanChangeType()
        {
            return !IsRuntimeGeneratedProperty;
        }

        private void SwitchType(DesignViewModelTypeInfo type)
        {
            // Clears the caches that depend on the type, namely the source lists and the
            // prototype, before writing the new type and raising a structure change.
            if (!Equals(Builder.TypeInfo, type))
            {
                _sources = null;
                _defaultValueSources = null;

                _prototype = null;
                _prototypeChecked = false;

                Builder.TypeInfo = type;
                Designer.RaiseOnStructureChanged(true);
            }
        }

        // CODE
        [UICommand(nameof(DisplayName), UICommandSection.ContextMenu, 616)]
        [UIIcon(typeof(UIPlatformIcons), nameof(UIPlatformIcons.ArrowUp))]
        public void DisplayNameToName()
        {
            // Goes through the Name setter, so auto-naming ends and a structure change is raised.
            Name = DisplayName.ToIdentifier();
        }
        public bool CanDisplayNameToName()
        {
            return !string.IsNullOrEmpty(DisplayName);
        }

        [UICommand(UICommandSection.None, UIKey.None, 623)]
        public void GoToRootProperty()
        {
            UnitDesigner.Select(RootProperty);
        }

        protected override IEnumerable<Type> GetRequiredAttributes()
        {
            // Related properties need no extra attributes.
            if (!IsRelatedProperty)
            {
                var dataAttributeType = Prototype?.AttributeType;
                if (dataAttributeType != null)
                    yield return dataAttributeType;

                // Layout, label and description apply only to non-column properties.
                if (!IsColumnProperty)
                {
                    yield return typeof(UILayoutAttribute);
                    yield return typeof(UILabelAttribute);
                    yield return typeof(UIDescriptionAttribute);
                }

                yield return typeof(UIAccessAttribute);
                if (!IsGroupProperty)
                {
                    yield return typeof(UILinkAttribute);
                    // Style attributes are added for columns or when the designer helper reports a
                    // style for this builder.
                    if (IsColumnProperty || DesignViewHelper.HasStyle(Builder, Context))
                    {
                        yield return typeof(UIColorAttribute);
                        yield return typeof(UIBackgroundColorAttribute);
                        yield return typeof(UIFontAttribute);
                    }
                }

                if (dataAttributeType == typeof(UIButtonAttribute))
                    yield return typeof(UIIconAttribute);

                // The report column attribute is resolved by assembly-qualified name and yielded
                // only when that assembly can be loaded; Type.GetType returns null otherwise.
                var reportColumnType = Type.GetType("FenraNix.UI.Annotations.UIReportColumnAttribute,FenraNix.Reports");
                if (reportColumnType != null)
                    yield return reportColumnType;
            }
        }

        internal IEnumerable<ViewModelDesignerProperty> GetPossibleParentGroupProperties()
        {
            // Candidate groups are other named group properties in the same designer.
            return Designer.Properties.Where(x => x.IsGroupProperty && x != this && !string.IsNullOrEmpty(x.Name));
        }

        internal void OnModelChanged()
        {
            // Clears every cache that depends on other properties or on attributes; the prototype
            // and the source lists are kept, since only SwitchType invalidates them. Each
            // attribute is notified as well.
            _displayName = null;
            _rootProperty = null;
            _rootPropertyChecked = false;
            _parentGroupName = null;
            _parentGroupNameSource = null;
            _parentGroupProperty = null;
            _childrenProperties = null;
            _relatedProperties = null;
            _treeChildren = null;

            foreach (var attribute in Attributes)
                attribute.OnModelChanged();
        }

        bool INodeArrangeSupport.CanArrange(ListArrangeOperation operation, object item)
        {
            // Here this is the dragged property and item is the drop target. Related properties
            // cannot be moved.
            if (IsRelatedProperty)
                return false;

            // On a designer node the property can only be dropped as a child, which makes it
            // top-level.
            if (item is ViewModelDesigner)
            {
                if (operation == ListArrangeOperation.Child)
                    return true;

                return false;
            }

            if (item is ViewModelDesignerProperty property)
            {
                // Dropping as a child needs a group target; dropping before or after works on any
                // property.
                if (operation == ListArrangeOperation.Child && !property.IsGroupProperty)
                    return false;

                return true;
            }

            return false;
        }
        bool INodeArrangeSupport.Arrange(ListArrangeOperation operation, object item)
        {
            // The target is either a designer or a property; CanArrange has already rejected other
            // item types.
            var property = item as ViewModelDesignerProperty;
            var unitDesigner = item as ViewModelDesigner ?? property!.Designer;
            var layoutAttr = this.GetAttributeByDesignerType<ViewModelDesignerPropertyLayoutAttribute>();
            var gridAttr = this.GetAttributeByDesignerType<ViewModelDesignerListColumnAttribute>();

            // Moving to another designer takes dependents first so they stay with this property,
            // then moves the property itself, raising a structure change on both designers.
            if (Designer != unitDesigner)
            {
                var dependents = Dependents.ToList();
                foreach (var dependent in dependents)
                {
                    Designer.Properties.Remove(dependent);
                    dependent.Designer = unitDesigner;
                    unitDesigner.Properties.Add(dependent);
                }

                Designer.Properties.Remove(this);
                Designer.RaiseOnStructureChanged(true);

                Designer = unitDesigner;
                Designer.Properties.Add(this);
                Designer.RaiseOnStructureChanged(true);
            }

            // Dropped on a designer, the property leaves any group. Dropped on a group, it joins
            // the group at the end: a group with 3 non-related children gives Order 3.
            if (operation == ListArrangeOperation.Child)
            {
                if (property == null)
                    ParentGroupName = null;
                else
                {
                    var order = property.ChildrenProperties.Count(x => !x.IsRelatedProperty);

                    ParentGroupName = property.Name;
                    // The layout attribute's order takes precedence; the grid column order is set
                    // only when there is no layout attribute.
                    if (layoutAttr != null)
                        layoutAttr.Order = order;
                    else if (gridAttr != null)
                        gridAttr.Order = order;
                }
            }
            else if (property != null)
            {
                // Takes the target's order from its layout attribute, then its column attribute,
                // then 0.
                var order = property.GetAttributeByDesignerType<ViewModelDesignerPropertyLayoutAttribute>()?.Order
                            ?? property.GetAttributeByDesignerType<ViewModelDesignerListColumnAttribute>()?.Order ?? 0;
                if (operation == ListArrangeOperation.After)
                {
                    // Example: a target with order 5 gives 6 for After when the dragged property
                    // comes from a different group, and 5 otherwise; Before always uses 5. The
                    // property then joins the target's group.
                    if (ParentGroupName != property.ParentGroupName)
                        order++;
                }

                ParentGroupName = property.ParentGroupName;
                if (layoutAttr != null)
                    layoutAttr.Order = order;
                else if (gridAttr != null)
                    gridAttr.Order = order;
            }

            return true;
        }
        IGridRowStyle? IGridRowObjectStyleProvider.GetRowStyle()
        {
            // The first matching rule wins: group, then member source, then column, then related.
            if (IsGroupProperty)
                return new GridRowStyle { Font = UIFont.Bold, ForeColor = UIColors.Gray };
            if (Source is DesignViewModelPropertySource.Member or DesignViewModelPropertySource.ModelMember)
                return new GridRowStyle { ForeColor = UIColors.Green };
            if (IsColumnProperty)
                return new GridRowStyle { ForeColor = UIColors.Purple };
            if (IsRelatedProperty)
                return new GridRowStyle { ForeColor = UIColors.Blue, Font = IsRelatedProperty ? UIFont.Italic : UIFont.Default };

            return null;
        }

        public override string ToString() => Builder.ToString();

        #region Context

        /// <summary>
        /// Bridges a source designer to either the value expression or the default-value expression
        /// of one property.
        /// </summary>
        private class SourceContext : IDesignPropertySourceBuilderContext
        {
            private readonly ViewModelDesignerProperty _property;
            private readonly bool _forDefaultSource;

            public DesignViewModelTypeInfo? TypeInfo => _property.Builder.TypeInfo;
            public string? Expression
            {
                get
                {
                    var b = _property.Builder;
                    return _forDefaultSource ? b.DefaultValueExpression : b.Expression;
                }
                set
                {
                    // Input is trimmed and blank becomes null. Only a real change writes the
                    // builder and raises a model change.
                    value = value?.Trim();
                    if (string.IsNullOrEmpty(value))
                        value = null;

                    if (!string.Equals(Expression, value, StringComparison.Ordinal))
                    {
                        var b = _property.Builder;
                        if (_forDefaultSource) b.DefaultValueExpression = value;
                        else b.Expression = value;

                        _property.Designer.RaiseOnModelChanged(false);
                    }
                }
            }
            public bool IsAutoCastExpression
            {
                get => _property.Builder.IsAutoCastExpression;
                set
                {
                    if (_property.Builder.IsAutoCastExpression != value)
                    {
                        _property.Builder.IsAutoCastExpression = value;
                        _property.Designer.RaiseOnModelChanged(false);
                    }
                }
            }

            public SourceContext(ViewModelDesignerProperty property, bool forDefaultSource)
            {
                _property = property;
                _forDefaultSource = forDefaultSource;
            }

            /// <summary>
            /// For a collection of a named model, returns the unit's model whose name matches, if
            /// it is a ViewModelDesigner; returns null otherwise.
            /// </summary>
            public ViewModelDesigner? GetTypeItem()
            {
                var typeInfo = TypeInfo;
                if (typeInfo is { IsCollection: true, ItemModelName: { } typeName })
                    return _property.UnitDesigner.Models.FirstOrDefault(x => x.Name == typeName) as ViewModelDesigner;

                return null;
            }
        }
        #endregion
    }
}
