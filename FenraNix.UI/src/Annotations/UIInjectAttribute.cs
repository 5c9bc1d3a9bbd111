/*
 * Marks a property for injection from a source. The parameterless constructor leaves Source at
 * default(UIInjectSource). MeansImplicitUse tells JetBrains analyzers to treat the property as
 * used.
 */
using JetBrains.Annotations;
using System;

namespace FenraNix.UI.Annotations
{
    [MeansImplicitUse]
    [AttributeUsage(AttributeTargets.Property)]
    public class UIInjectAttribute : Attribute
    {
        public UIInjectSource Source { get; }

        public UIInjectAttribute() { }
        public UIInjectAttribute(UIInjectSource source)
        {
            Source = source;
        }
    }
}
