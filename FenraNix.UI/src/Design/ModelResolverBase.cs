/*
 * Resolves display metadata for a model and its properties: read and write access, alignment,
 * links, icons, style and CSS-like class. It reads annotation attributes first, and when an
 * attribute does not name a member, it falls back to a sibling "related" property found by name
 * plus suffix. Members named by attributes pass through CheckProperty or CheckModelProperty, which
 * check existence and exact type and record problems in Errors instead of throwing. Derived
 * resolvers supply RootModel. Errors accumulates across calls, and OnResolved prints it to debug
 * output. CombineAccess merges two access rules into a synthetic boolean property whose name comes
 * from a shared counter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Drawing;
using FenraNix.Utils;
using FenraNix.UI.Utils;
using System.Threading;
using FenraNix.UI.Components;

namespace FenraNix.UI.Design
{
    /// <summary>
    /// Base for resolvers that turn a model descriptor into UI element settings; subclasses provide
    /// RootModel and decide when to call OnResolved.
    /// </summary>
    public abstract class ModelResolverBase
    {
        /// <summary>
        /// Counter behind GetNextGeneratedPropertyName; it is incremented atomically, so concurrent
        /// callers get distinct names, the first being "_AutoGenerated_1".
        /// </summary>
        private int _nextPropertyIndex;
        /// <summary>
        /// The model whose attributes serve as the target of model-level lookups, and, for column
        /// resolvers, as row-level defaults for each column's style.
        /// </summary>
        protected abstract UIModelDescriptor RootModel { get; }

        protected UIPlatform Platform { get; }
        /// <summary>
        /// Resolver-wide default for related-member lookup; null means no opinion, and only an
        /// explicit false disables it, after property and model settings have had their say.
        /// </summary>
        protected bool? UseRelatedMembers { get; set; }
        /// <summary>
        /// Collects errors and warnings from every check and lookup; nothing here clears it, so it
        /// grows over the resolver's lifetime.
        /// </summary>
        public IList<UIModelResolverOutputItem> Errors { get; } = new List<UIModelResolverOutputItem>();

        protected ModelResolverBase(UIPlatform platform)
        {
            this.Platform = platform ?? throw new ArgumentNullException(nameof(platform));
        }

        /// <summary>
        /// Writes the collected entries, numbered from 1, only while a debugger is attached and at
        /// least one entry exists; otherwise it does nothing.
        /// </summary>
        private protected void OnResolved()
        {
            if (Debugger.IsAttached && Errors.Count > 0)
            {
                Debug.WriteLine("Model resolving errors for " + RootModel.ModelType.FullName + ":");
                var index = 0;
                foreach (var item in Errors)
                    Debug.WriteLine($"{++index}. {item}");
            }
        }

        /// <summary>
        /// Returns (canRead, canWrite) for one property, where null means no rule. For each side,
        /// the precedence is: a property named in UIAccessAttribute, then a related property with
        /// the CanRead or CanWrite suffix, and for write only, a ReadOnlyAttribute, which yields
        /// Never.
        /// </summary>
        private protected (UIElementAccess canRead, UIElementAccess canWrite) GetElementAccess(UIModelPropertyDescriptor descriptor)
        {
            UIElementAccess elementCanRead = null;
            UIElementAccess elementCanWrite = null;

            var attribute = descriptor.GetAttribute<UIAccessAttribute>();
            if (attribute != null)
            {
                if (!string.IsNullOrEmpty(attribute.CanReadProperty))
                {
                    // With no CanReadValue, the named property must be exactly bool and is
                    // compared against true; with a value given, any type is accepted and compared
                    // against that value.
                    var property = CheckProperty(descriptor, attribute.CanReadProperty, attribute.CanReadValue == null ? typeof(bool) : null,
                        attribute, nameof(UIAccessAttribute.CanReadProperty));
                    if (property != null)
                        elementCanRead = new UIElementAccess(property, attribute.CanReadValue ?? DataHelper.True);
                }
                if (!string.IsNullOrEmpty(attribute.CanWriteProperty))
                {
                    var property = CheckProperty(descriptor, attribute.CanWriteProperty, attribute.CanWriteValue == null ? typeof(bool) : null,
                        attribute, nameof(UIAccessAttribute.CanWriteProperty));
                    if (property != null)
                        elementCanWrite = new UIElementAccess(property, attribute.CanWriteValue ?? DataHelper.True);
                }
            }
            // The fallback runs only when the attribute left CanReadProperty null. A named
            // property that failed its check, or an empty string, both suppress the related
            // lookup.
            if (elementCanRead == null && attribute?.CanReadProperty == null)
            {
                // Read access allows the bare suffix, so for a property "Name" the lookup tries
                // "NameCanRead" and then a model-wide "CanRead"; write access below does not allow
                // the bare suffix.
                var property = GetRelatedProperty(descriptor, GetSuffixForCanRead(), true, typeof(bool));
                if (property != null)
                    elementCanRead = new UIElementAccess(property, DataHelper.True);
            }
            if (elementCanWrite == null && attribute?.CanWriteProperty == null)
            {
                var property = GetRelatedProperty(descriptor, GetSuffixForCanWrite(), false, typeof(bool));
                if (property != null)
                    elementCanWrite = new UIElementAccess(property, DataHelper.True);
            }
            // ReadOnlyAttribute is consulted only when no write rule was found, so a related
            // CanWrite property takes precedence over it.
            if (elementCanWrite == null && attribute?.CanWriteProperty == null)
            {
                if (IsMarkedReadOnly(descriptor.BindingDescriptor))
                    elementCanWrite = UIElementAccess.Never;
            }

            return (elementCanRead, elementCanWrite);
        }
        /// <summary>
        /// Same precedence as GetElementAccess, but applied to the root model itself, with its
        /// attribute checked against the model's own properties.
        /// </summary>
        private protected (UIElementAccess canRead, UIElementAccess canWrite) GetModelAccess()
        {
            UIElementAccess elementCanRead = null;
            UIElementAccess elementCanWrite = null;

            var attribute = RootModel.GetAttribute<UIAccessAttribute>();
            if (attribute != null)
            {
                if (!string.IsNullOrEmpty(attribute.CanReadProperty))
                {
                    var property = CheckModelProperty(attribute.CanReadProperty, attribute.CanReadValue == null ? typeof(bool) : null,
                        attribute, nameof(UIAccessAttribute.CanReadProperty));
                    if (property != null)
                        elementCanRead = new UIElementAccess(property, attribute.CanReadValue ?? DataHelper.True);
                }
                if (!string.IsNullOrEmpty(attribute.CanWriteProperty))
                {
                    var property = CheckModelProperty(attribute.CanWriteProperty, attribute.CanWriteValue == null ? typeof(bool) : null,
                        attribute, nameof(UIAccessAttribute.CanWriteProperty));
                    if (property != null)
                        elementCanWrite = new UIElementAccess(property, attribute.CanWriteValue ?? DataHelper.True);
                }
            }
            if (elementCanRead == null && attribute?.CanReadProperty == null)
            {
                // With a null property name the concatenation yields just the suffix, so the model
                // looks for properties literally named "CanRead" and "CanWrite".
                var property = GetRelatedProperty(RootModel, null, GetSuffixForCanRead(), false, typeof(bool));
                if (property != null)
                    elementCanRead = new UIElementAccess(property, DataHelper.True);
            }
            if (elementCanWrite == null && attribute?.CanWriteProperty == null)
            {
                var property = GetRelatedProperty(RootModel, null, GetSuffixForCanWrite(), false, typeof(bool));
                if (property != null)
                    elementCanWrite = new UIElementAccess(property, DataHelper.True);
            }
            if (elementCanWrite == null && attribute?.CanWriteProperty == null)
            {
                if (IsMarkedReadOnly(RootModel.Model))
                    elementCanWrite = UIElementAccess.Never;
            }

            return (elementCanRead, elementCanWrite);
        }

        /// <summary>
        /// Merges two access rules into one: by default both must hold, and with and=false either
        /// may. A null rule is simply dropped, so combining null with X gives X.
        /// </summary>
        private protected UIElementAccess CombineAccess(UIElementAccess a1, UIElementAccess a2, bool and = true)
        {
            if (a1 == null)
                return a2;
            if (a2 == null)
                return a1;

            // Two rules on the same member collapse: equal values return a1. Under "and",
            // differing values can never both hold, so the result is Never. Example: IsAdmin==true
            // and IsAdmin==false gives Never. Under "or" with differing values, this is skipped
            // and a delegate is built instead.
            if(a1.Member == a2.Member && (@and || object.Equals(a1.Value, a2.Value)))
                return object.Equals(a1.Value, a2.Value) ? a1 : UIElementAccess.Never;

            // Members from unrelated component types only produce a debug message; the combined
            // property is still built, using a1's component type.
            if (a2.Member.ComponentType?.IsAssignableFrom(a1.Member.ComponentType) != true &&
                a1.Member.ComponentType?.IsAssignableFrom(a2.Member.ComponentType) != true)
            {
                Debug.WriteLine("Error - ModelResolverBase.CombineAccess: combining members from different components.");
            }

            // Both getters are applied to the same object instance x, so the two members must be
            // readable from one component.
            Func<object, object> getter = @and
                ? x => object.Equals(a1.Member.Getter(x), a1.Value) && object.Equals(a2.Member.Getter(x), a2.Value)
                : x => object.Equals(a1.Member.Getter(x), a1.Value) || object.Equals(a2.Member.Getter(x), a2.Value);
            // Wraps the test in a synthetic bool property with a fresh generated name, which the
            // returned rule compares against true.
            var member = new DelegatePropertyDescriptor(a1.Member.ComponentType, typeof(bool), GetNextGeneratedPropertyName(), getter);
            return new UIElementAccess(member, DataHelper.True);
        }
        /// <summary>
        /// Resolves horizontal and vertical alignment independently. A fixed value beats a named
        /// property; a UIAlignmentAttribute hides the column attribute entirely; the column
        /// attribute is read only when forColumn is true.
        /// </summary>
        private protected UIElementAlignment GetElementAlignment(UIModelPropertyDescriptor property, bool forColumn)
        {
            var attribute = property.GetAttribute<UIAlignmentAttribute>();
            var alignment = new UIElementAlignment();
            if (attribute != null)
            {
                if (attribute.HasHorizontal)
                    alignment.Horizontal = attribute.Horizontal;
                else
                    alignment.HorizontalProperty = !string.IsNullOrEmpty(attribute.HorizontalProperty) ? CheckProperty(property, attribute.HorizontalProperty, typeof(UIAlignment), attribute, nameof(UIAlignmentAttribute.HorizontalProperty)) : null;

                if (attribute.HasVertical)
                    alignment.Vertical = attribute.Vertical;
                else
                    alignment.VerticalProperty = !string.IsNullOrEmpty(attribute.VerticalProperty) ? CheckProperty(property, attribute.VerticalProperty, typeof(UIAlignment), attribute, nameof(UIAlignmentAttribute.VerticalProperty)) : null;
            }
            else if (forColumn)
            {
                // Column alignment supplies only fixed values, never property names, so the
                // related lookup below can still apply to an axis it leaves unset.
                var columnAttribute = property.GetAttribute<UIListColumnAttribute>();
                if (columnAttribute != null)
                {
                    if (columnAttribute.HasAlignment)
                        alignment.Horizontal = columnAttribute.Alignment;
                    if (columnAttribute.HasVerticalAlignment)
                        alignment.Vertical = columnAttribute.VerticalAlignment;
                }
            }

            // The related lookup runs only when the attribute named no property for this axis. For
            // a property "Price" it tries "PriceAlignment" typed UIAlignment, and never the bare
            // suffix.
            if (alignment.Horizontal == null && alignment.HorizontalProperty == null && attribute?.HorizontalProperty == null)
                alignment.HorizontalProperty = GetRelatedProperty(property, GetSuffixForAlignment(), false, typeof(UIAlignment));
            if (alignment.Vertical == null && alignment.VerticalProperty == null && attribute?.VerticalProperty == null)
                alignment.VerticalProperty = GetRelatedProperty(property, GetSuffixForVerticalAlignment(), false, typeof(UIAlignment));

            return alignment;
        }
        /// <summary>
        /// Builds link settings from the first source that applies: UILinkAttribute; else the
        /// column attribute when tryFromColumn is set; else the label attribute when tryFromLabel
        /// is set. Because this is an else-if chain, tryFromColumn=true skips the label attribute
        /// even when no column attribute exists.
        /// </summary>
        protected internal UIElementLink GetElementLink(UIModelPropertyDescriptor descriptor, bool tryFromLabel = true, bool tryFromColumn = false)
        {
            const bool tryRelated = true;

            var attribute = descriptor.GetAttribute<UILinkAttribute>();
            var tryRelatedAttribute = true;
            var link = new UIElementLink();
            if (attribute != null)
            {
                link.Link = attribute.Link;
                link.LinkMember = CheckProperty(descriptor, attribute.LinkProperty, null, attribute, nameof(attribute.LinkProperty));
                link.LinkProvider = attribute.GetLinkProvider();

                // Naming LinkProperty, even one that fails its check, switches off the related
                // "Link" lookup.
                tryRelatedAttribute = attribute.LinkProperty == null;
            }
            else if (tryFromColumn)
            {
                var columnAttribute = descriptor.GetAttribute<UIListColumnAttribute>();
                if (columnAttribute != null)
                {
                    link.LinkMember = CheckProperty(descriptor, columnAttribute.LinkProperty, null, columnAttribute, nameof(columnAttribute.LinkProperty));
                    tryRelatedAttribute = columnAttribute.LinkProperty == null;
                }
            }
            else if (tryFromLabel)
            {
                var labelAttribute = descriptor.GetAttribute<UILabelAttribute>();
                if (labelAttribute != null)
                {
                    // The label's Link text falls back to its LinkCommandName when Link is null.
                    link.Link = labelAttribute.Link ?? labelAttribute.LinkCommandName;
                    link.LinkMember = CheckProperty(descriptor, labelAttribute.LinkProperty, null, labelAttribute, nameof(labelAttribute.LinkProperty));
                    link.LinkProvider = labelAttribute.GetLinkProvider();

                    tryRelatedAttribute = labelAttribute.LinkProperty == null;
                }
            }

            // The related lookup only fills LinkMember, accepts any type, and needs the full name,
            // e.g. "OrderLink" for "Order".
            if (link.IsEmpty & tryRelatedAttribute & tryRelated)
                link.LinkMember = GetRelatedProperty(descriptor, GetSuffixForLink(), false, null);

            return link;
        }
        /// <summary>
        /// Takes a fixed icon and an icon property from UIIconAttribute; the related "Icon"
        /// property, of any type, is used only when neither is set and IconProperty was left null.
        /// </summary>
        private protected UIElementIcon GetElementIcon(UIModelPropertyDescriptor descriptor)
        {
            var icon = new UIElementIcon();

            var iconAttribute = descriptor.GetAttribute<UIIconAttribute>();
            if (iconAttribute != null)
            {
                icon.IconMember = !string.IsNullOrEmpty(iconAttribute.IconProperty) ? CheckProperty(descriptor, iconAttribute.IconProperty, null, iconAttribute, nameof(UIIconAttribute.IconProperty)) : null;
                icon.Icon = iconAttribute.GetIcon(descriptor.Name);
            }

            if (icon.Icon == null && icon.IconMember == null && iconAttribute?.IconProperty == null)
                icon.IconMember = GetRelatedProperty(descriptor, GetSuffixForIcon(), false, null);

            return icon;
        }
        /// <summary>
        /// Resolves font, color, background color and background image for a property, or for the
        /// root model when property is null. Column resolvers also inherit row-level attributes
        /// from RootModel, and they allow bare-suffix related names, so a model property "Color"
        /// can style every column.
        /// </summary>
        private protected UIElementStyle GetElementStyle(UIModelPropertyDescriptor property)
        {
            var style = new UIElementStyle();
            var isColumn = this is ModelColumnResolver;

            var propertyStyle = (property != null ? property.GetAttribute<UIStyleAttribute>() : RootModel.GetAttribute<UIStyleAttribute>());
            var rowStyle = isColumn ? RootModel.GetAttribute<UIStyleAttribute>() : null;

            var attribute =
                property == null ? RootModel.GetAttribute<UIFontAttribute>()
                : (property.GetAttribute<UIFontAttribute>() ?? (isColumn ? RootModel.GetAttribute<UIFontAttribute>() : null));
            // Font settings come from the first of these that exists: UIFontAttribute, then the
            // UIStyleAttribute on the element, then the row style.
            var fontDescriptor = attribute ?? (IUIFontAttribute)propertyStyle ?? rowStyle;
            if (fontDescriptor != null)
            {
                // A named FontProperty replaces every fixed font setting from the same descriptor.
                style.FontMember = !string.IsNullOrEmpty(fontDescriptor.FontProperty) ? CheckProperty(property, fontDescriptor.FontProperty, null, (Attribute)fontDescriptor, nameof(fontDescriptor.FontProperty)) : null;
                if (style.FontMember == null)
                {
                    // A Font string that fails to parse leaves the default font, with no error
                    // recorded; weight and size are still applied on top. Example: FontSize 12
                    // with no Font gives the default font at size 12.
                    if (!string.IsNullOrEmpty(fontDescriptor.Font) && UIFont.TryParse(fontDescriptor.Font, out var font))
                        style.Font = font;

                    if (fontDescriptor.FontWeight != default)
                        style.Font = style.Font.With(fontDescriptor.FontWeight);
                    if (fontDescriptor.FontSize > 0)
                        style.Font = style.Font.With(fontDescriptor.FontSize);
                }
            }

            // The related font lookup is made only for properties, and only while no font value or
            // font member has been produced and FontProperty was null.
            if (property != null && style.Font.IsDefault && style.FontMember == null && fontDescriptor?.FontProperty == null)
                style.FontMember = GetRelatedProperty(property, GetSuffixForFont(), isColumn, typeof(UIFont));

            var colorAttribute = property == null ? RootModel.GetAttribute<UIColorAttribute>()
                : (property.GetAttribute<UIColorAttribute>() ?? (isColumn ? RootModel.GetAttribute<UIColorAttribute>() : null));
            var colorDescriptor = colorAttribute ?? (IUIColorAttribute)propertyStyle ?? rowStyle;
            if (colorDescriptor != null)
            {
                // Unlike font, a color property and a fixed color may both be set; CheckProperty
                // returns null for an empty name, so no error is recorded then.
                style.ColorMember = CheckProperty(property, colorDescriptor.ColorProperty, null, (Attribute)colorDescriptor, nameof(colorDescriptor.ColorProperty));
                if (!string.IsNullOrEmpty(colorDescriptor.Color))
                    style.Color = UIColor.FromString(colorDescriptor.Color);
            }

            if (property != null && style.Color.IsDefault && style.ColorMember == null && colorDescriptor?.ColorProperty == null)
                style.ColorMember = GetRelatedProperty(property, GetSuffixForColor(), isColumn, typeof(UIColor));

            var backgroundColorAttribute = property == null ? RootModel.GetAttribute<UIBackgroundColorAttribute>()
                : (property.GetAttribute<UIBackgroundColorAttribute>() ?? (isColumn ? RootModel.GetAttribute<UIBackgroundColorAttribute>() : null));
            var backgroundColorDescriptor = backgroundColorAttribute ?? (IUIBackgroundColorAttribute)propertyStyle ?? rowStyle;
            if (backgroundColorDescriptor != null)
            {
                style.BackgroundColorMember = CheckProperty(property, backgroundColorDescriptor.BackgroundColorProperty, null, (Attribute)backgroundColorDescriptor, nameof(backgroundColorDescriptor.BackgroundColorProperty));
                if (!string.IsNullOrEmpty(backgroundColorDescriptor.BackgroundColor))
                    style.BackgroundColor = UIColor.FromString(backgroundColorDescriptor.BackgroundColor);
            }

            // Same fallback rule as color, but with the "BackgroundColor" suffix and a UIColor
            // type requirement.
            if (property != null && style.BackgroundColor.IsDefault && style.BackgroundColorMember == null && backgroundColorDescriptor?.BackgroundColorProperty == null)
                style.BackgroundColorMember = GetRelatedProperty(property, GetSuffixForBackgroundColor(), isColumn, typeof(UIColor));

            // Background images apply only to non-column elements, and they have no row-level or
            // related-property fallback.
            if (!isColumn)
            {
                var backgroundImageDescriptor = (property != null ? property.GetAttribute<UIBackgroundImageAttribute>() : RootModel.GetAttribute<UIBackgroundImageAttribute>())
                    ?? (IUIBackgroundImageAttribute)propertyStyle;
                if (backgroundImageDescriptor != null)
                {
                    if (backgroundImageDescriptor.BackgroundImageResourceType != null && !string.IsNullOrEmpty(backgroundImageDescriptor.BackgroundImageName))
                    {
                        var property1 = TypeUtils.GetProperty(backgroundImageDescriptor.BackgroundImageResourceType, backgroundImageDescriptor.BackgroundImageName, true, true);
                        if (property1 != null)
                        {
                            // A property typed object is read immediately through reflection with
                            // a null target, so it must be static; any other type is kept as a
                            // resource reference to be resolved later.
                            if (property1.PropertyType == typeof(object))
                                style.BackgroundImage = property1.GetValue(null, null);
                            else
                                style.BackgroundImage = new UIResourceImage(backgroundImageDescriptor.BackgroundImageResourceType, backgroundImageDescriptor.BackgroundImageName);
                        }
                    }
                }
            }

            return style;
        }
        /// <summary>
        /// Reads UIClassAttribute from the property, or from the root model when descriptor is
        /// null; with no attribute, it returns ClassAttributeValue.Empty.
        /// </summary>
        private protected ClassAttributeValue GetElementClass(UIModelPropertyDescriptor descriptor)
        {
            var attribute = descriptor != null
                ? descriptor.GetAttribute<UIClassAttribute>()
                : RootModel.GetAttribute<UIClassAttribute>();
            return attribute != null ? new ClassAttributeValue(attribute.Class) : ClassAttributeValue.Empty;
        }

        /// <summary>
        /// Produces unique names for synthetic properties such as those built in CombineAccess.
        /// </summary>
        protected string GetNextGeneratedPropertyName() => $"_AutoGenerated_{Interlocked.Increment(ref _nextPropertyIndex)}";

        /// <summary>
        /// Suffixes return object so an override can return either a single string or an
        /// IEnumerable&lt;string&gt; of candidates; any other type makes GetRelatedProperty throw
        /// NotSupportedException.
        /// </summary>
        public virtual object GetSuffixForLink() => "Link";
        public virtual object GetSuffixForDescription() => "Description";
        public virtual object GetSuffixForDataSource() => "DataSource";
        public virtual object GetSuffixForCanRead() => "CanRead";
        public virtual object GetSuffixForCanWrite() => "CanWrite";
        public virtual object GetSuffixForNumericUnit() => "Unit";
        public virtual object GetSuffixForNumericMinimum() => "Minimum";
        public virtual object GetSuffixForNumericMaximum() => "Maximum";
        public virtual object GetSuffixForNumericDecimalPlaces() => "DecimalPlaces";
        public virtual object GetSuffixForFont() => "Font";
        public virtual object GetSuffixForColor() => "Color";
        public virtual object GetSuffixForBackgroundColor() => "BackgroundColor";
        public virtual object GetSuffixForAlignment() => "Alignment";
        public virtual object GetSuffixForVerticalAlignment() => "VerticalAlignment";
        public virtual object GetSuffixForIcon() => "Icon";

        /// <summary>
        /// A null suffix disables the lookup. The enable flag comes from the first non-null of the
        /// property's, the model's and the resolver's UseRelatedMembers; all null means enabled.
        /// </summary>
        public virtual IPropertyDescriptor GetRelatedProperty(UIModelPropertyDescriptor descriptor, object suffix, bool allowJustSuffixName = false, Type requiredType = null)
        {
            if (suffix == null)
                return null;

            if ((descriptor.UseRelatedMembers ?? descriptor.Model.UseRelatedMembers ?? UseRelatedMembers) == false)
                return null;

            return GetRelatedProperty(descriptor.Model, descriptor.Name, suffix, allowJustSuffixName, requiredType);
        }
        /// <summary>
        /// The string case tries propertyName+suffix, then, if allowed, the bare suffix. The bare
        /// suffix is skipped when it equals the property's own name, so a property "Color" never
        /// resolves to itself. A match is returned only if CanUseAsRelatedMember holds; a
        /// combined-name match that fails this returns null without trying the bare suffix.
        /// </summary>
        public static IPropertyDescriptor GetRelatedProperty(UIModelDescriptor contextDescriptor, string propertyName, object suffix, bool allowJustSuffixName, Type requiredType)
        {
            switch (suffix)
            {
                case string stringSuffix:
                    {
                        var property = contextDescriptor.GetProperty(propertyName + stringSuffix, requiredType);
                        if (property == null && allowJustSuffixName && stringSuffix != propertyName)
                            property = contextDescriptor.GetProperty(stringSuffix, requiredType);
                        return property != null && property.CanUseAsRelatedMember ? property.BindingDescriptor : null;
                    }
                // Every combined name is tried in sequence order before any bare name, and
                // unusable matches are skipped. Example: for "Price" with {"Unit","Currency"}, the
                // order is "PriceUnit", "PriceCurrency", "Unit", "Currency".
                case IEnumerable<string> enumerableSuffix:
                    {
                        foreach (var item in enumerableSuffix)
                        {
                            var property = contextDescriptor.GetProperty(propertyName + item, requiredType);
                            if (property != null && property.CanUseAsRelatedMember)
                                return property.BindingDescriptor;
                        }
                        if (allowJustSuffixName)
                        {
                            foreach (var item in enumerableSuffix)
                            {
                                if (item == propertyName)
                                    continue;

                                var property = contextDescriptor.GetProperty(item, requiredType);
                                if (property != null && property.CanUseAsRelatedMember)
                                    return property.BindingDescriptor;
                            }
                        }
                        return null;
                    }
                default:
                    throw new NotSupportedException("Suffix type '" + suffix.GetType().Name + "' is not supported.");
            }
        }

        /// <summary>
        /// Looks up a name on the root model and requires the exact property type (derived types
        /// fail) when requiredType is given. Failures are recorded in Errors with the attribute
        /// type and property name, and null is returned; attribute must be non-null when a failure
        /// is recorded.
        /// </summary>
        public virtual IPropertyDescriptor CheckModelProperty(string name, Type requiredType, Attribute attribute, string attributeProperty)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            var property = RootModel.GetProperty(name);
            if (property != null)
            {
                if (requiredType == null || property.PropertyType == requiredType)
                    return property.BindingDescriptor;
                Output(DataStateType.Error, "Property defined in model attribute has not supported type (expected: " + requiredType.Name + ").", name)
                    .WithAttribute(attribute.GetType(), attributeProperty);
                return null;
            }
            Output(DataStateType.Error, "Property defined in model attribute not found.", name)
                .WithAttribute(attribute.GetType(), attributeProperty);
            return null;
        }
        /// <summary>
        /// Resolves a name against the descriptor's own model, so attributes refer to sibling
        /// properties; a null descriptor defers to the model-level check. Only the not-found error
        /// records the context member.
        /// </summary>
        public virtual IPropertyDescriptor CheckProperty(UIModelPropertyDescriptor descriptor, string name, Type requiredType, Attribute attribute, string attributeProperty)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            if (descriptor == null)
                return CheckModelProperty(name, requiredType, attribute, attributeProperty);

            var property = descriptor.Model.GetProperty(name);
            if (property != null)
            {
                if (requiredType == null || property.PropertyType == requiredType)
                    return property.BindingDescriptor;
                Output(DataStateType.Error, "Property defined in attribute has not supported type (expected: " + requiredType.Name + ").", name)
                    .WithAttribute(attribute.GetType(), attributeProperty);
                return null;
            }
            Output(DataStateType.Error, "Property defined in attribute not found.", name)
                .WithContextMember(descriptor)
                .WithAttribute(attribute.GetType(), attributeProperty);
            return null;
        }

        /// <summary>
        /// Matches by type name on the type itself and on its direct base type only, so a class two
        /// levels below Image is not recognised.
        /// </summary>
        protected virtual bool IsImageType(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));

            var baseType = type.BaseType;
            var typeName = type.Name;
            return typeName == "ImageSource" || typeName == "Image" || (baseType != null && (baseType.Name == "ImageSource" || baseType.Name == "Image"));
        }
        /// <summary>
        /// Enums count only when marked with UIIconFontResourceAttribute; other types must be
        /// exactly IconItem or IconInstance.
        /// </summary>
        protected virtual bool IsIconType(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));

            return type.IsEnum
                ? type.GetCustomAttribute<UIIconFontResourceAttribute>() != null
                : type == typeof(IconItem) || type == typeof(IconInstance);
        }
        /// <summary>
        /// Only ReadOnly(true) counts; ReadOnly(false) or no attribute returns false.
        /// </summary>
        protected virtual bool IsMarkedReadOnly(IMemberDescriptor member)
        {
            return member.GetAttribute<ReadOnlyAttribute>()?.IsReadOnly == true;
        }
        /// <summary>
        /// Each filter rejects when its platform match equals Except. Example: with Except=false
        /// and a PlatformKind mask not overlapping Platform.Kind, overlap false equals Except
        /// false, so it returns false. A default PlatformKind or an empty SystemName skips that
        /// filter; the system name compares case-insensitively.
        /// </summary>
        protected bool IsSupportedOn(UISupportedOnAttribute attribute)
        {
            if (attribute.PlatformKind != default && ((attribute.PlatformKind & Platform.Kind) != 0) == attribute.Except)
                return false;
            if (!string.IsNullOrEmpty(attribute.SystemName) && string.Equals(attribute.SystemName, Platform.SystemName, StringComparison.OrdinalIgnoreCase) == attribute.Except)
                return false;
            return true;
        }
        protected static bool IsIconEnumType(Type enumType) => enumType.GetCustomAttribute<UIIconFontResourceAttribute>() != null;

        /// <summary>
        /// Trim drops the trailing space when details is empty, giving "Missing property setter.".
        /// </summary>
        internal void MissingPropertySetter(UIModelMemberDescriptor member, string details)
        {
            Output(DataStateType.Error, ("Missing property setter. " + details).Trim(), member);
        }
        internal void MissingAttributeProperty<T>(UIModelMemberDescriptor member, string attributePropertyName) where T : Attribute
        {
            Output(DataStateType.Error, "Missing attribute property value.", member)
                .WithAttribute(typeof(T), attributePropertyName);
        }
        internal void AttributeMethodNotFound<T>(UIModelMemberDescriptor member, string methodName, string attributePropertyName) where T : Attribute
        {
            Output(DataStateType.Error, "Method not found.", methodName)
                .WithContextMember(member)
                .WithAttribute(typeof(T), attributePropertyName);
        }
        internal void AttributeMethodInvalidSignature<T>(UIModelMemberDescriptor member, UIControllerMethodDescriptor methodName, string attributePropertyName) where T : Attribute
        {
            Output(DataStateType.Error, "Method has not supported signature.", methodName)
                .WithContextMember(member)
                .WithAttribute(typeof(T), attributePropertyName);
        }
        /// <summary>
        /// Recorded as a warning, not an error, since the method is only inferred to be related
        /// from its name.
        /// </summary>
        internal void RelatedMethodInvalidSignature<T>(UIModelMemberDescriptor member, UIControllerMethodDescriptor methodName, string attributePropertyName) where T : Attribute
        {
            Output(DataStateType.Warning, "Method name indicates it is used as related method, but it has not supported signature.", methodName)
                .WithContextMember(member)
                .WithAttribute(typeof(T), attributePropertyName);
        }

        /// <summary>
        /// Each Output overload appends to Errors and returns the new item, so callers can chain
        /// WithAttribute and WithContextMember onto it.
        /// </summary>
        internal UIModelResolverOutputItem Output(DataStateType type, string message, string memberName = null)
        {
            var output = new UIModelResolverOutputItem(type, message, memberName);
            Errors.Add(output);
            return output;
        }
        /// <summary>
        /// Forwards the member's descriptor, or null when member is null.
        /// </summary>
        internal UIModelResolverOutputItem Output(DataStateType type, string message, UIModelMemberDescriptor member)
        {
            return Output(type, message, member?.MemberDescriptor);
        }
        internal UIModelResolverOutputItem Output(DataStateType type, string message, IMemberDescriptor member)
        {
            var output = new UIModelResolverOutputItem(type, message, member);
            Errors.Add(output);
            return output;
        }
    }
}
