/*
 * Marks a property with a related type, given directly as a Type or through a
 * RelatedPropertyTypeSource. The parameterless constructor leaves Type null and TypeSource at its
 * enum default. Suffix, IsOneWay and IsReveresDirection are optional named settings.
 */
using System;

namespace FenraNix.UI.Design
{
    [AttributeUsage(AttributeTargets.Property)]
    class RelatedPropertyAttribute : Attribute
    {
        public Type? Type { get; }
        public RelatedPropertyTypeSource TypeSource { get; }

        public string? Suffix { get; set; }
        public bool IsOneWay { get; set; }
        public bool IsReveresDirection { get; set; }

        public RelatedPropertyAttribute()
        {
        }
        public RelatedPropertyAttribute(Type type) => Type = type;
        public RelatedPropertyAttribute(RelatedPropertyTypeSource typeSource)
        {
            TypeSource = typeSource;
        }
    }
}
