/*
 * Keeps the registry of property prototypes the designer offers: each pairs a value type, a
 * display name, a kind and optionally a UI attribute type and a designer class for that attribute.
 * The constructor registers the built-in set, and callers can add more through the public
 * RegisterPrototype overloads. Every registration lands in three places: the ordered Prototypes
 * list, the attribute-to-kind map, and a lookup keyed by attribute type or, without one, by
 * property type. FindPrototype uses that lookup to choose the prototype for an existing property
 * from its data-type attribute or its value type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    public class ViewModelDesignerContext
    {
        /// <summary>
        /// Keyed by the prototype's attribute type, or its property type when it has none; several
        /// prototypes can share a key, e.g. UINumericAttribute maps to Decimal, Double and Integer
        /// in registration order.
        /// </summary>
        private readonly Dictionary<Type, IList<ViewModelDesignerPropertyPrototype>> _byTypeMap = new Dictionary<Type, IList<ViewModelDesignerPropertyPrototype>>();

        internal IList<ViewModelDesignerPropertyPrototype> Prototypes { get; } = new List<ViewModelDesignerPropertyPrototype>();
        /// <summary>
        /// A later registration for the same attribute type overwrites the kind recorded by an
        /// earlier one.
        /// </summary>
        internal IDictionary<Type, ViewModelDesignerPropertyPrototypeKind> Kinds { get; } = new Dictionary<Type, ViewModelDesignerPropertyPrototypeKind>();

        /// <summary>
        /// Registration order is the order of Prototypes and decides which prototype is the
        /// fallback when several share a key.
        /// </summary>
        public ViewModelDesignerContext()
        {
            // String
            RegisterPrototype<UIStringAttribute, ViewModelDesignerPropertyStringAttribute>(typeof(string), "String", ViewModelDesignerPropertyPrototypeKind.Primitive);
            // Boolean and DateTimeRange register without an attribute, so they are found by value
            // type alone and add nothing to Kinds.
            RegisterPrototype(typeof(bool), "Boolean", ViewModelDesignerPropertyPrototypeKind.Primitive);
            RegisterPrototype<UINumericAttribute>(typeof(decimal), "Decimal", ViewModelDesignerPropertyPrototypeKind.Primitive);
            RegisterPrototype<UINumericAttribute>(typeof(double), "Double", ViewModelDesignerPropertyPrototypeKind.Primitive);
            RegisterPrototype<UINumericAttribute>(typeof(int), "Integer", ViewModelDesignerPropertyPrototypeKind.Primitive);
            RegisterPrototype<UIDateTimeAttribute>(typeof(DateTime), "DateTime", ViewModelDesignerPropertyPrototypeKind.Primitive);
            RegisterPrototype<UITimeSpanAttribute>(typeof(TimeSpan), "TimeSpan", ViewModelDesignerPropertyPrototypeKind.Primitive);
            RegisterPrototype(typeof(DateTimeRange), "DateTimeRange", ViewModelDesignerPropertyPrototypeKind.Primitive);
            RegisterPrototype<UIColorPickerAttribute>(typeof(string), "Color", ViewModelDesignerPropertyPrototypeKind.Primitive);

            RegisterPrototype<UIDictionaryAttribute>(typeof(object), "Dictionary", ViewModelDesignerPropertyPrototypeKind.Editor);
            RegisterPrototype<UISearchAttribute>(typeof(string), "Search", ViewModelDesignerPropertyPrototypeKind.Editor);

            RegisterPrototype<UIViewAttribute, ViewModelDesignerPropertyViewAttribute>(typeof(object), "View", ViewModelDesignerPropertyPrototypeKind.Visual);
            RegisterPrototype<UITextAttribute>(typeof(string), "Text", ViewModelDesignerPropertyPrototypeKind.Visual);
            RegisterPrototype<UISeparatorAttribute>(typeof(string), "Separator", ViewModelDesignerPropertyPrototypeKind.Visual);
            RegisterPrototype<UIStaticAttribute>(typeof(string), "Static", ViewModelDesignerPropertyPrototypeKind.Visual);
            RegisterPrototype<UIImageAttribute>(typeof(object), "Image", ViewModelDesignerPropertyPrototypeKind.Visual);
            RegisterPrototype<UIProgressAttribute>(typeof(double), "Progress", ViewModelDesignerPropertyPrototypeKind.Visual);
            RegisterPrototype<UIHtmlAttribute>(typeof(string), "HTML", ViewModelDesignerPropertyPrototypeKind.Visual);
            RegisterPrototype<UIWebSourceAttribute>(typeof(string), "Web Source", ViewModelDesignerPropertyPrototypeKind.Visual);

            RegisterPrototype<UIChartAttribute>(typeof(object), "Chart", ViewModelDesignerPropertyPrototypeKind.Collection);
            RegisterPrototype<UIListAttribute>(typeof(object), "List", ViewModelDesignerPropertyPrototypeKind.Collection);
            RegisterPrototype<UITreeAttribute>(typeof(object), "Tree", ViewModelDesignerPropertyPrototypeKind.Collection);

            RegisterPrototype<UITabsAttribute>(typeof(object), "Tabs", ViewModelDesignerPropertyPrototypeKind.Layout);
            RegisterPrototype<UISectionsAttribute>(typeof(object), "Sections", ViewModelDesignerPropertyPrototypeKind.Layout);
            RegisterPrototype<UIWorkspaceAttribute>(typeof(object), "Workspace", ViewModelDesignerPropertyPrototypeKind.Layout);
            RegisterPrototype<UIMultiWorkspaceAttribute>(typeof(object), "Multi View", ViewModelDesignerPropertyPrototypeKind.Layout);
            RegisterPrototype<UIButtonsAttribute>(typeof(object), "Buttons", ViewModelDesignerPropertyPrototypeKind.Layout);

            RegisterPrototype<UINavBarAttribute>(typeof(object), "Navigation Bar", ViewModelDesignerPropertyPrototypeKind.Navigation);
            RegisterPrototype<UICrumbBarAttribute>(typeof(object), "Crumb Bar", ViewModelDesignerPropertyPrototypeKind.Navigation);

            RegisterPrototype<UIButtonAttribute>(typeof(string), "Button", ViewModelDesignerPropertyPrototypeKind.Action);
        }

        /// <summary>
        /// Registers a prototype whose attribute has no dedicated designer class; a null property
        /// type is rejected.
        /// </summary>
        public void RegisterPrototype<TAttribute>(Type propertyType, string name, ViewModelDesignerPropertyPrototypeKind kind)
            where TAttribute : Attribute
        {
            if (propertyType == null) throw new ArgumentNullException(nameof(propertyType));

            RegisterPrototypeCore(new ViewModelDesignerPropertyPrototype(propertyType, name, kind, typeof(TAttribute)));
        }
        /// <summary>
        /// Same as the single-attribute overload, and also records which ViewModelDesignerAttribute
        /// subclass edits the attribute's arguments.
        /// </summary>
        public void RegisterPrototype<TAttribute, TAttributeDesigner>(Type propertyType, string name, ViewModelDesignerPropertyPrototypeKind kind)
            where TAttribute : Attribute
            where TAttributeDesigner : ViewModelDesignerAttribute
        {
            if (propertyType == null) throw new ArgumentNullException(nameof(propertyType));

            RegisterPrototypeCore(new ViewModelDesignerPropertyPrototype(propertyType, name, kind, typeof(TAttribute)) { AttributeDesignerType = typeof(TAttributeDesigner) });
        }
        /// <summary>
        /// Used only for attribute-less built-ins; unlike the public overloads it does not check
        /// propertyType.
        /// </summary>
        private void RegisterPrototype(Type propertyType, string name, ViewModelDesignerPropertyPrototypeKind kind)
        {
            RegisterPrototypeCore(new ViewModelDesignerPropertyPrototype(propertyType, name, kind, null));
        }
        private void RegisterPrototypeCore(ViewModelDesignerPropertyPrototype prototype)
        {
            Prototypes.Add(prototype);

            if (prototype.AttributeType != null)
                Kinds[prototype.AttributeType] = prototype.Kind;


            var type = prototype.AttributeType ?? prototype.PropertyType;
            if (!_byTypeMap.TryGetValue(type, out var prototypes))
                _byTypeMap.Add(type, prototypes = new List<ViewModelDesignerPropertyPrototype>());

            prototypes.Add(prototype);
        }

        internal ViewModelDesignerPropertyPrototype FindPrototype(ViewModelDesignerProperty design, DesignViewModelPropertyBuilder property)
        {
            // Related properties never get a prototype.
            if (design.IsRelatedProperty)
                return null;

            // Only the first attribute whose type derives from UIDataTypeAttribute decides; other
            // attributes are ignored.
            var attributeType = property.Attributes.FirstOrDefault(x => typeof(UIDataTypeAttribute).IsAssignableFrom(x.GetAttributeType()))?.GetAttributeType();
            // A group property without such an attribute has no prototype.
            if (attributeType == null && design.IsGroupProperty)
                return null;

            var propertyType = property.TypeInfo?.Type;
            // The key is the data-type attribute if present, else for a value type its
            // non-nullable form (int? becomes int, int stays int), else the property type itself.
            // A plain string property is thus looked up under typeof(string), which no built-in
            // prototype uses, since each built-in string prototype has an attribute.
            var type = attributeType ?? (propertyType?.IsValueType == true ? Nullable.GetUnderlyingType(propertyType) : null) ?? propertyType;
            if (type == null)
                return null;

            if (_byTypeMap.TryGetValue(type, out var prototypes))
            {
                if (prototypes.Count == 0)
                    return null;

                if (prototypes.Count == 1)
                    return prototypes[0];

                // Prefers the prototype whose property type equals the property's non-nullable
                // type, else the first registered: with UINumericAttribute an int? property picks
                // Integer, while a long property matches none and gets Decimal.
                var matchType = propertyType != null ? Nullable.GetUnderlyingType(propertyType) ?? propertyType : null;
                return prototypes.FirstOrDefault(x => x.PropertyType == matchType) ?? prototypes.FirstOrDefault();
            }

            return null;
        }
    }
}
