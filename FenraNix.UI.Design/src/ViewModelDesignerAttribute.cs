/*
 * Exposes the constructor arguments and settable properties of one attribute being designed as
 * editable properties of a custom type descriptor. Initialize must run first, since it supplies
 * the designer, the owning property and the builder that every getter and setter reads and writes
 * by name. GetTypeDescriptor reflects over the builder's attribute type, and each generated
 * property routes its value through GetValue and SetValue into the builder's indexer. Companion
 * color and link properties give each value a status color and, for related-property names, an
 * action that jumps to them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    public class ViewModelDesignerAttribute : FenraNix.UI.Components.ICustomTypeDescriptorProvider
    {
        /// <summary>
        /// Filled only when the builder reports an attribute type; otherwise GetTypeDescriptor
        /// builds a new descriptor on every call.
        /// </summary>
        private ITypeDescriptor _typeDescriptor;

        protected ViewModelDesigner Designer { get; private set; }
        protected ViewModelDesignerProperty Property { get; private set; }
        protected internal DesignViewModelAttributeBuilder Builder { get; private set; }
        protected internal virtual string GroupName => AttributeFriendlyName;
        protected internal virtual bool HasAnyProperty => true;
        internal string AttributeFriendlyName
        {
            get
            {
                // Trims step by step: "FenraNix.UI.Annotations.UIStringAttribute, FenraNix.UI"
                // loses the text from the last comma, then the namespace up to the last dot, then
                // the "UI" prefix and "Attribute" suffix, leaving "String" for ToDisplayName. A
                // null TypeName yields the display name of an empty string.
                string typeName = Builder.TypeName ?? string.Empty;
                int index = typeName.LastIndexOf(',');
                if (index >= 0)
                    typeName = typeName.Substring(0, index);

                index = typeName.LastIndexOf('.');
                if (index >= 0)
                    typeName = typeName.Substring(index + 1);

                if (typeName.StartsWith("UI"))
                    typeName = typeName.Substring("UI".Length);
                if (typeName.EndsWith("Attribute"))
                    typeName = typeName.Substring(0, typeName.Length - "Attribute".Length);

                return typeName.ToDisplayName();
            }
        }
        internal Type AttributeType { get; private set; }

        /// <summary>
        /// Designer and builder are required because the value accessors dereference them; property
        /// may be null.
        /// </summary>
        internal void Initialize(ViewModelDesigner designer, ViewModelDesignerProperty property, DesignViewModelAttributeBuilder builder)
        {
            Designer = designer ?? throw new ArgumentNullException(nameof(designer));
            Property = property;
            Builder = builder ?? throw new ArgumentNullException(nameof(builder));
            AttributeType = builder.GetAttributeType();
        }

        public ITypeDescriptor GetTypeDescriptor()
        {
            if (_typeDescriptor != null)
                return _typeDescriptor;

            // Seeded from this designer's runtime type; the exclusion branch below looks up
            // descriptors already present here by name.
            var tb = new TypeDescriptorBuilder(GetType(), true, true);

            var attributeType = Builder.GetAttributeType();
            if (attributeType != null)
            {
                // Shared by both queries so each name is emitted once, compared
                // case-insensitively: a constructor parameter "text" claims the name and a later
                // property "Text" is skipped.
                var names = new HashSet<string>();

                // A parameter repeated across non-obsolete constructor overloads is kept only at
                // its first occurrence.
                var ps0 = attributeType.GetConstructors()
                    .Where(x => x.GetCustomAttribute<ObsoleteAttribute>() == null)
                    .SelectMany(x => x.GetParameters())
                    .Where(x => names.Add(x.Name.ToLowerInvariant()))
                    .ToList();
                var properties = attributeType.GetProperties();
                var ps1 = properties
                    .Where(x => x.GetCustomAttribute<ObsoleteAttribute>() == null)
                    .Where(x => (x.GetCustomAttribute<EditorBrowsableAttribute>()?.State ?? EditorBrowsableState.Always) == EditorBrowsableState.Always)
                    .Where(x => x.CanRead && x.CanWrite && names.Add(x.Name.ToLowerInvariant()))
                    .ToList();

                // Each member, excluded ones included, takes the next number from 1001 upward as
                // both its order and its row.
                var order = 1000;
                foreach (var member in ps0.Concat<ICustomAttributeProvider>(ps1))
                {
                    string name;
                    Type propertyType;
                    PropertyInfo property = null;
                    if (member is ParameterInfo parameter)
                    {
                        // Capitalizes the parameter name, so "text" becomes "Text" and can find
                        // the same-named property's attributes.
                        name = parameter.Name.Substring(0, 1).ToUpperInvariant() + parameter.Name.Substring(1);
                        propertyType = parameter.ParameterType;
                        property = properties.FirstOrDefault(x => x.Name == name);
                    }
                    else
                    {
                        property = (PropertyInfo)member;
                        name = property.Name;
                        propertyType = property.PropertyType;
                    }

                    var attributes = new List<Attribute>();

                    // Excluded members get no generated descriptor; an existing descriptor of that
                    // name keeps its place in the sequence by having its layout attribute
                    // renumbered.
                    if (!IncludeProperty(name))
                    {
                        var pd = tb.Properties.FirstOrDefault(x => x.Name == name);
                        var la = pd?.GetAttribute<UILayoutAttribute>();
                        if (la != null)
                        {
                            la.Order = ++order;
                            la.Row = order;
                            la.Column = 0;
                        }
                    }
                    else
                    {
                        // Widens non-nullable value types, e.g. int to int?, so an unset builder
                        // value shows as empty instead of zero.
                        if (propertyType.IsValueType && Nullable.GetUnderlyingType(propertyType) == null)
                            propertyType = typeof(Nullable<>).MakeGenericType(propertyType);

                        var relatedPropertyAttribute = property?.GetCustomAttribute<RelatedPropertyAttribute>();
                        var isRelatedProperty = propertyType == typeof(string) && (name.EndsWith("Property", StringComparison.Ordinal) || relatedPropertyAttribute != null);

                        attributes.Add(new UILayoutAttribute { Alignment = UILayoutAlignment.Fill, VerticalAlignment = UILayoutAlignment.Center, Order = ++order, Row = order, Column = 0 });

                        var colorProperty = DelegatePropertyDescriptor.Create<ViewModelDesignerAttribute, UIColor>(name + "Color_", c => c.GetPropertyColor(name, isRelatedProperty), null, null);
                        tb.Properties.Add(colorProperty);
                        attributes.Add(new UIColorAttribute { ColorProperty = colorProperty.Name });

                        if (isRelatedProperty)
                        {
                            // The link value is an action that lets the designer add or navigate
                            // to the named related property, keeps the old name when the designer
                            // returns null, and writes the result through SetValue so the change
                            // is announced.
                            var linkProperty = DelegatePropertyDescriptor.Create<ViewModelDesignerAttribute, object>(name + "Link_", parent =>
                            {
                                void RelatedNameGoToAction()
                                {
                                    var value = parent.GetValue(name) as string;
                                    value = Designer.AddAndGoToRelatedProperty(Property, value, name, relatedPropertyAttribute) ?? value;
                                    SetValue(name, value);
                                }

                                return (Action)RelatedNameGoToAction;
                            }, null, null);
                            tb.Properties.Add(linkProperty);
                            attributes.Add(new UILinkAttribute { LinkProperty = linkProperty.Name });
                        }

                        // Reads convert the stored object to the widened type, falling back to
                        // null when conversion fails.
                        tb.Properties.Add(DelegatePropertyDescriptor.Create<ViewModelDesignerAttribute>(name, propertyType, c => DataHelper.TryChangeTypeDefault(c.GetValue(name), propertyType, null), (c, v) => c.SetValue(name, v), attributes));
                    }
                }

                _typeDescriptor = tb.Create();
            }
            else
                return tb.Create();

            return _typeDescriptor;
        }

        protected virtual bool IncludeProperty(string propertyName)
        {
            return true;
        }
        protected T GetValue<T>(string attributePropertyName)
        {
            return DataHelper.TryChangeTypeDefault<T>(GetValue(attributePropertyName), default(T));
        }
        protected object GetValue(string attributePropertyName)
        {
            return Builder[attributePropertyName];
        }
        protected void SetValue(string attributePropertyName, object value)
        {
            // Empty strings are stored as null, so clearing a field removes the value.
            if (Equals(value, String.Empty))
                value = null;

            // An unchanged value causes neither a write nor a model-changed notification.
            if (!Equals(Builder[attributePropertyName], value))
            {
                Builder[attributePropertyName] = value;
                Designer.RaiseOnModelChanged(false);
            }
        }

        /// <summary>
        /// Red for a non-empty related-property name that matches no designer property; warning
        /// when a plain member has a value while its "&lt;name&gt;Property" companion is also set,
        /// e.g. Text = "Hi" with TextProperty = "Title"; info for any other set value; default when
        /// unset.
        /// </summary>
        protected UIColor GetPropertyColor(string name, bool isRelatedProperty = false)
        {
            var value = GetValue(name);

            if (isRelatedProperty && !string.IsNullOrEmpty(value as string) && Designer.Properties.FirstOrDefault(x => x.Name == (string)value) == null)
                return UIColors.Red;
            else if (!isRelatedProperty && value != null && !string.IsNullOrEmpty(GetValue(name + "Property") as string))
                return UIColors.Warning;

            return value != null ? UIColors.Info : UIColor.Default;
        }
        
        protected internal virtual void OnModelChanged()
        {
        }

        public override string ToString()
        {
            return AttributeFriendlyName;
        }

        /// <summary>
        /// Tries int, long, decimal, double and bool in that order and keeps the first success, so
        /// "42" stays an int even if later types would also accept it; null, empty and unparsed
        /// text are returned unchanged.
        /// </summary>
        protected static object ParseToObject(string value)
        {
            object o = value;

            if (!string.IsNullOrEmpty(value))
            {
                if (DataHelper.TryParse<int>(value, out var i4))
                    o = i4;
                else if (DataHelper.TryParse<long>(value, out var i8))
                    o = i8;
                else if (DataHelper.TryParse<decimal>(value, out var d))
                    o = d;
                else if (DataHelper.TryParse<double>(value, out var d2))
                    o = d2;
                else if (DataHelper.TryParse<bool>(value, out var b))
                    o = b;
            }

            return o;
        }
    }
}
