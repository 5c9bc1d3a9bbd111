/*
 * Stores the property value on the view model data itself: the getter reads it back, and the
 * setter, added only for writable properties, writes it; CreateAccessors always returns true.
 */
using System;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Sources
{
    internal class NoneSource : DesignPropertySource
    {
        public override bool IsReadOnly
            => false;

        public override bool CreateAccessors(IDesignPropertyAccessorBuilderContext context)
        {
            var definition = context.Property;
            var propertyType = definition.Type;

            // When converting the stored value to the property type gives null, GetDefaultValue
            // for that type is returned instead.
            context.Getter = c => c.GetNoneSourceProperty(definition).TryChangeTypeDefault(propertyType) ?? GetDefaultValue(propertyType);

            if (!context.IsReadOnly)
                context.Setter = (c, v) => c.SetNonSourceProperty(definition, v);

            return true;
        }
        public override object CreateDesignViewModel(IDesignPropertySourceBuilderContext context, bool editorMode)
            => null;
    }
}
