/*
 * Backs a property with an entry in the data object's dictionary. The entry is read under a key
 * that defaults to the property name, and written under it unless the property is read-only.
 */
using System;

namespace FenraNix.UI.Design.Sources
{
    class DictionarySource : DesignPropertySource
    {
        public override bool IsReadOnly => false;

        public override bool CreateAccessors(IDesignPropertyAccessorBuilderContext context)
        {
            // A non-empty expression replaces the property name as the key.
            var key = context.PropertyName;
            var type = context.Type;
            if (!string.IsNullOrEmpty(context.Expression))
                key = context.Expression;

            // When conversion yields null, value types fall back to their default, so an int
            // property reads 0 rather than null.
            context.Getter = c => DataHelper.TryChangeTypeDefault(c.GetDictionaryValue(key), type) ?? GetDefaultValue(type);
            if (!context.IsReadOnly)
                context.Setter = (c, v) => c.SetDictionaryValue(key, v);

            return true;
        }
        public override object CreateDesignViewModel(IDesignPropertySourceBuilderContext context, bool editorMode)
        {
            // Only the compact view offers the custom key; editor mode gets no settings object.
            return editorMode ? null : new SourceDesignerViewModel(context);
        }

        private class SourceDesignerViewModel
        {
            private IDesignPropertySourceBuilderContext Context { get; }

            [System.ComponentModel.DisplayName("Custom Key")]
            [Annotations.UILayout(39)]
            public string CustomDictionaryKey
            {
                get => Context.Expression;
                set => Context.Expression = value;
            }

            public SourceDesignerViewModel(IDesignPropertySourceBuilderContext context) => Context = context;
        }
    }
}
