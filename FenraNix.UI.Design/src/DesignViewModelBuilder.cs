/*
 * Builds an editable description of a view model (its name, attributes, caption settings and
 * ordered property builders) and turns it into a DesignViewModelDefinition. The description can
 * come from reflection over a Type, from an ITypeDescriptor, from a copy, or from plain setters.
 * TryCreate creates each property definition and registers it in a shared
 * DesignViewModelPropertySourceBuilderContext. It then resolves source methods per property and
 * renumbers the properties so derivatives sort after what they derive from. On the first error it
 * records a message in the DataStateBuilder and returns null. ToOptimized works on a copy and
 * drops member-less attributes, except for a few kinds it keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Sources;
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    public class DesignViewModelBuilder : DesignViewModelElementBuilder
    {
        public string Caption { get; set; }

        public string CaptionPropertyName { get; set; }

        public IList<DesignViewModelPropertyBuilder> Properties { get; } = new List<DesignViewModelPropertyBuilder>();

        public DesignViewModelBuilder() { }
        public DesignViewModelBuilder(string name) => Name = name;
        /// <summary>
        /// Properties come from GetProperties and are ordered by UIOrderAttribute.Order. Properties
        /// without the attribute get 1000000000, so they sort after ordered ones, and OrderBy's
        /// stable sort keeps their reflection order among themselves. Only when source is
        /// "ModelMember" does each Expression become the property's own name; otherwise Expression
        /// stays null.
        /// </summary>
        public DesignViewModelBuilder(Type type, string source = null)
        {
            Name = type.Name;

            AddAttributes(type.GetCustomAttributes());

            var properties = type
                .GetProperties()
                .Select(x => (Property: x, Order: x.GetCustomAttribute<UIOrderAttribute>()?.Order ?? 1000000000))
                .OrderBy(x => x.Order)
                .Select(x => x.Property);

            foreach (var property in properties)
            {
                var item = new DesignViewModelPropertyBuilder(property)
                {
                    Source = source,
                    Expression = source == "ModelMember" ? property.Name : null
                };
                Properties.Add(item);
            }
        }
        /// <summary>
        /// Uses the same ordering and Source/Expression rules as the Type constructor, but reads
        /// properties and attributes from the descriptor.
        /// </summary>
        public DesignViewModelBuilder(ITypeDescriptor type, string source = null)
        {
            Name = type.Name;

            AddAttributes(type.Attributes);

            var properties = type.Properties
                .Select(x => (Property: x, Order: x.GetAttribute<UIOrderAttribute>()?.Order ?? 1000000000))
                .OrderBy(x => x.Order)
                .Select(x => x.Property);
            foreach (var property in properties)
            {
                var item = new DesignViewModelPropertyBuilder(property)
                {
                    Source = source,
                    Expression = source == "ModelMember" ? property.Name : null
                };
                Properties.Add(item);
            }
        }
        /// <summary>
        /// Each property builder is copied through its own copy constructor. This lets ToOptimized
        /// strip attributes from the copy without altering this builder's property list or items.
        /// </summary>
        public DesignViewModelBuilder(DesignViewModelBuilder source) : base(source)
        {
            Caption = source.Caption;
            CaptionPropertyName = source.CaptionPropertyName;
            Properties.AddRange(source.Properties.Select(x => new DesignViewModelPropertyBuilder(x)));
        }

        /// <summary>
        /// The line counter starts at zero and is passed by ref through attribute and property
        /// creation. It grows by one for each model attribute and each property created.
        /// </summary>
        internal DesignViewModelDefinition TryCreate(DesignViewModelUnitBuilder unit, DesignViewModelSource source, DataStateBuilder stateBuilder)
        {
            var line = 0;

            if (string.IsNullOrEmpty(Name))
            {
                stateBuilder.Add("Name", DataStateType.Error, "Name is not defined.");
                return null;
            }

            var attributes = new List<Attribute>();
            if (!TryCreateAttributes(attributes, stateBuilder, ref line))
                return null;

            // properties and propertiesMap belong to the context and are filled by
            // context.AddProperty below. The uniqueness check and the caption lookup both read the
            // map by property name.
            var context = new DesignViewModelPropertySourceBuilderContext(source, this, stateBuilder);
            var properties = context.Properties;
            var propertiesMap = context.PropertiesMap;
            using (var section = stateBuilder.BeginMemberSection(nameof(Properties)))
            {
                if (Properties.Count == 0)
                {
                    stateBuilder.Add(DataStateType.Error, $"No property is defined.");
                    return null;
                }

                // Create element
                foreach (var propertyBuilder in Properties)
                {
                    using (stateBuilder.BeginItemSection(propertyBuilder))
                    {
                        var property = propertyBuilder.TryCreate(stateBuilder, ref line);
                        if (property == null)
                            return null;

                        // An item model name on the property's type must match a model already in
                        // the unit, compared ordinally, so the match is case-sensitive.
                        if (property.TypeInfo.ItemModelName is not null && !unit.Models.Any(x => string.Equals(x.Name, property.TypeInfo.ItemModelName, StringComparison.Ordinal)))
                        {
                            stateBuilder.Add(DataStateType.Error, $"Property '{property.Name}' has unknown type {property.TypeInfo.ItemModelName}.");
                            return null;
                        }
                        if (propertiesMap.ContainsKey(property.Name))
                        {
                            stateBuilder.Add(DataStateType.Error, $"Property with name '{property.Name}' is not unique.");
                            return null;
                        }

                        context.AddProperty(property);
                        line++;
                    }
                }

                // Resolve sources
                for (var i = 0; i < properties.Count; i++)
                {
                    // The builder and its definition are paired by index. This holds because the
                    // first loop added one definition per builder, in order, or returned null.
                    context.CurrentPropertyBuilder = Properties[i];
                    context.CurrentProperty = properties[i];

                    using (stateBuilder.BeginItemSection(context.CurrentPropertyBuilder))
                        if (!DesignPropertyAccessorBuilder.ResolveSourceMethods(context))
                            return null;
                }

                // Indexing and detect 'Can Read' calculable properties
                var stack = new Stack<DesignViewModelPropertyDefinition>();
                // Each property with derivatives walks them with a stack. Any derivative whose
                // Index is not above its source's is moved to the source Index + 10, and that
                // derivative's own derivatives are then revisited. Example: source Index 3 with a
                // derivative at Index 2 gives the derivative 13, and its derivative at 5 then
                // becomes 23, so after sorting they follow their sources.
                for (var i = 0; i < properties.Count; i++)
                {
                    if (properties[i].Derivatives != null)
                        stack.Push(properties[i]);
                    while (stack.Count > 0)
                    {
                        var d = stack.Pop();
                        foreach (var de in d.Derivatives)
                        {
                            if (de.Index <= d.Index)
                            {
                                de.Index = d.Index + 10;
                                if (de.Derivatives != null)
                                    stack.Push(de);
                            }
                        }
                    }

                    // The read-permission property is named by UIAccessAttribute.CanReadProperty
                    // when that value is non-null; otherwise the name is the property name plus
                    // "CanRead", so "Price" looks for "PriceCanRead". A match is linked and raises
                    // the property's Index by one before the sort.
                    var canread = properties[i].Attributes.FirstOrDefault(x => x is UIAccessAttribute) is UIAccessAttribute acc ? acc.CanReadProperty : null;
                    var propertiy = propertiesMap.TryGetValueDefault(canread ?? properties[i].Name + "CanRead");
                    if (propertiy != null)
                    {
                        properties[i].Index++;
                        properties[i].CanReadProperty = propertiy;
                    }
                }
                // After sorting, Index is rewritten to 0..n-1, so each final definition carries
                // its list position.
                properties.SortBy(x => x.Index);
                for (var i = 0; i < properties.Count; i++)
                    properties[i].Index = i;
            }

            // Caption
            Func<DesignViewModelData, string> funcCaption = null;
            // Caption choice runs in this order: the named caption property (which must exist, or
            // creation fails), then the fixed Caption text, then the view definition's name. A
            // null or empty caption property value yields "" and does not fall back.
            if (!string.IsNullOrEmpty(CaptionPropertyName))
            {
                var captionProperty = propertiesMap.TryGetValueDefault(CaptionPropertyName);
                if (captionProperty == null)
                {
                    stateBuilder.Add(DataStateType.Error, "Caption property not found");
                    return null;
                }
                funcCaption = x => DataHelper.FirstNotNullOrEmpty(x.GetValue(captionProperty)?.ToString(), "");
            }
            if (funcCaption == null)
            {
                // Copying Caption into a local makes the lambda return the text present now, not
                // later edits of the Caption property.
                var caption = Caption;
                if (!string.IsNullOrEmpty(caption))
                    funcCaption = x => caption;
            }
            funcCaption ??= x => x.Context.ViewDefinition.Name;

            // Finalize
            return new DesignViewModelDefinition(Name, funcCaption, attributes, properties);
        }

        /// <summary>
        /// Returns a trimmed copy and leaves this builder untouched. Attributes with no members set
        /// are removed unless their type cannot be resolved or they are one of the kinds kept
        /// below.
        /// </summary>
        internal DesignViewModelBuilder ToOptimized(bool forJson)
        {
            var clone = new DesignViewModelBuilder(this);

            // Iterating backwards keeps RemoveAt from shifting entries that have not been visited
            // yet.
            for (var i = clone.Attributes.Count - 1; i >= 0; i--)
            {
                var attr = clone.Attributes[i];
                if (attr.Members.Count == 0)
                {
                    var type = attr.GetAttributeType();
                    if (type is null)
                        continue;

                    // UIAutoRefreshAttribute is kept on the model even with no members.
                    if (type == typeof(UIAutoRefreshAttribute))
                        continue;

                    clone.Attributes.RemoveAt(i);
                }
            }
            foreach (var prop in clone.Properties)
            {
                for (var i = prop.Attributes.Count - 1; i >= 0; i--)
                {
                    var attr = prop.Attributes[i];
                    if (attr.Members.Count == 0)
                    {
                        var type = attr.GetAttributeType();
                        if (type is null)
                            continue;

                        if (type == typeof(UIGroupAttribute))
                            continue;
                        if (type == typeof(UIListColumnAttribute))
                            continue;
                        if (type == typeof(UILayoutAttribute))
                            continue;
                        // A member-less data-type attribute is removed only when it equals the one
                        // DesignViewHelper derives from the property's type. It stays if the type
                        // is unknown or implies a different attribute.
                        if (typeof(UIDataTypeAttribute).IsAssignableFrom(type))
                        {
                            var typeInfo = prop.TypeInfo?.Type;
                            if (typeInfo is null)
                                continue;
                            if (type != DesignViewHelper.GetDataAttributeFromType(typeInfo))
                                continue;
                        }

                        // Validation attributes are kept even when they have no members.
                        if (typeof(System.ComponentModel.DataAnnotations.ValidationAttribute).IsAssignableFrom(type))
                            continue;

                        prop.Attributes.RemoveAt(i);
                    }
                }
            }

            return clone;
        }

        public override string ToString() => Name ?? string.Empty;
    }
}
