/*
 * Links a class to one Type, at most once per class, and derived classes inherit the link.
 */
using System;

namespace Allaren.Data.Mapping.Attributes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class EntityMapAttribute : Attribute
    {
        public Type Type { get; }

        public EntityMapAttribute(Type type)
        {
            Type = type;
        }
    }
}
