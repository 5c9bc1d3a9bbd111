/*
 * Classifies designer properties by their UI attributes, with one overload for runtime property
 * descriptors and one for designer property builders, and ranks attribute types. A property is
 * "related" when it has neither a view attribute nor a column attribute. A property is a group
 * when its group attribute defines a group or names none. GetFriendlyControlName turns either the
 * explicit data-type attribute or one inferred from the property's CLR type into a display name.
 * GetAttributePriority gives an ordering key for attributes, with different placement when the
 * output is code.
 */
using System;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.Utils;


namespace FenraNix.UI.Design
{
    internal static class DesignViewHelper
    {
        public static bool IsViewProperty(IPropertyDescriptor property)
            => property.GetAttribute<UIAttribute>() != null;

        public static bool IsViewProperty(DesignViewModelPropertyBuilder property)
            => property.GetAttribute<UIAttribute>() != null;

        public static bool IsColumnProperty(IPropertyDescriptor property)
            => property.GetAttribute<UIListColumnAttribute>() != null;

        public static bool IsColumnProperty(DesignViewModelPropertyBuilder property)
            => property.GetAttribute<UIListColumnAttribute>() != null;


        public static bool IsGroupProperty(IPropertyDescriptor property)
        {
            var attribute = property.GetAttribute<UIGroupAttribute>();
            return attribute != null && (attribute.IsDefinition || string.IsNullOrEmpty(attribute.GroupName));
        }

        /// <summary>
        /// On the builder side, the attribute's members are read by name, and an IsDefinition that
        /// is missing or not a bool counts as false.
        /// </summary>
        public static bool IsGroupProperty(DesignViewModelPropertyBuilder property)
        {
            var attribute = property.GetAttribute<UIGroupAttribute>();
            return attribute != null && (
                attribute.GetMemberValueAsOrDefault<bool>("IsDefinition") == true || string.IsNullOrEmpty(attribute["GroupName"] as string)
            );
        }

        /// <summary>
        /// A property with no UIAttribute and no UIListColumnAttribute is related:
        /// GetFriendlyControlName returns null for it, so it gets no display name.
        /// </summary>
        public static bool IsRelatedProperty(IPropertyDescriptor property)
            => !IsViewProperty(property) && !IsColumnProperty(property);

        public static bool IsRelatedProperty(DesignViewModelPropertyBuilder property)
            => !IsViewProperty(property) && !IsColumnProperty(property);

        public static bool IsRuntimeGeneratedProperty(DesignViewModelPropertyBuilder property)
            => property.GetAttribute<RuntimeGeneratedPropertyAttribute>() != null;


        /// <summary>
        /// Returns true on the first attribute that context.Kinds registers as a ViewStyle or
        /// Editor kind, or that is a UITextAttribute or UIStaticAttribute (or a subclass of
        /// either). Attributes whose type cannot be resolved are skipped.
        /// </summary>
        public static bool HasStyle(DesignViewModelPropertyBuilder property, ViewModelDesignerContext context)
        {
            foreach (var attribute in property.Attributes)
            {
                var attributeType = attribute.GetAttributeType();
                if (attributeType is null)
                    continue;;

                if (context.Kinds.TryGetValue(attributeType, out var kind) && (kind == ViewModelDesignerPropertyPrototypeKind.ViewStyle || kind == ViewModelDesignerPropertyPrototypeKind.Editor))
                    return true;

                if (typeof(UITextAttribute).IsAssignableFrom(attributeType) ||
                    typeof(UIStaticAttribute).IsAssignableFrom(attributeType))
                    return true;
            }

            return false;
        }

        public static string GetFriendlyControlName(IPropertyDescriptor property)
        {
            if (IsRelatedProperty(property))
                return null; // Do not display

            if (IsGroupProperty(property))
                return "Group";

            // Falls back in order: the explicit data-type attribute's type, then the one implied
            // by the CLR type, then UIViewAttribute. Example: a string property with no data-type
            // attribute gives UIStringAttribute, which becomes "String" after both replacements
            // and is then passed to ToDisplayName.
            var attribute = property.GetAttribute<UIDataTypeAttribute>()?.GetType() ??
                            GetDataAttributeFromType(property.Type) ??
                            typeof(UIViewAttribute);

            var name = attribute.Name
                .Replace("Attribute", "")
                .Replace("UI", "");

            return name.ToDisplayName();
        }

        /// <summary>
        /// Maps a CLR type to its default data-type attribute. IsNumericType decides which types
        /// count as numeric, and any type not matched here returns null.
        /// </summary>
        public static Type GetDataAttributeFromType(Type dataType)
        {
            if (dataType == typeof(string))
                return typeof(UIStringAttribute);
            if (dataType.IsNumericType())
                return typeof(UINumericAttribute);
            if (dataType == typeof(DateTime))
                return typeof(UIDateTimeAttribute);
            if (dataType == typeof(TimeSpan))
                return typeof(UITimeSpanAttribute);
            if (dataType == typeof(UIFileSource))
                return typeof(UIFileAttribute);
            if (dataType == typeof(UIColor))
                return typeof(UIColorPickerAttribute);

            return null;
        }


        /// <summary>
        /// Data-type attributes get 1, and unknown or null types get 4. With forCode, label,
        /// description and link get 2, 3 and 9, placed around style (8), layout (10) and group
        /// (11). Without forCode they move to 12, 13 and 14, after layout and group.
        /// </summary>
        public static int GetAttributePriority(Type attributeType, bool forCode)
        {
            if (attributeType != null)
            {
                if (typeof(UIDataTypeAttribute).IsAssignableFrom(attributeType))
                    return 1;

                if (attributeType == typeof(UILabelAttribute))
                    return forCode ? 2 : 12;

                if (attributeType == typeof(UIDescriptionAttribute))
                    return forCode ? 3 : 13;

                if (typeof(IUIStyleAttribute).IsAssignableFrom(attributeType))
                    return 8;

                if (attributeType == typeof(UILinkAttribute))
                    return forCode ? 9 : 14;

                if (attributeType == typeof(UILayoutAttribute))
                    return 10;

                if (attributeType == typeof(UIGroupAttribute))
                    return 11;
            }

            return 4;
        }
    }
}
