/*
 * Provides a mutable base for editing member descriptors: a name, a component type, a member type,
 * and a list of attributes that can be fetched, added or replaced by type. A builder starts either
 * from explicit values or from an existing descriptor, whose attributes are copied into a new
 * list. The extension methods look up attributes on any member descriptor and match subclasses as
 * well as the exact type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    public abstract class MemberDescriptorBuilder : IMemberDescriptor
    {
        private string _name = null;

        public Type ComponentType { get; }
        public Type Type { get; }
        public string Name
        {
            get => _name;
            // Throws ArgumentNullException whenever NullIfEmpty yields null for the value; the
            // constructors assign through this setter, so the same check applies to them.
            set => _name = value.NullIfEmpty() ?? throw new ArgumentNullException(nameof(value));
        }
        public IList<Attribute> Attributes { get; }

        protected MemberDescriptorBuilder(Type componentType, Type type, string name)
        {
            ComponentType = componentType;
            Type = type;
            Name = name;
            Attributes = new List<Attribute>();
        }
        protected MemberDescriptorBuilder(IMemberDescriptor descriptor)
        {
            ComponentType = descriptor.ComponentType;
            Type = descriptor.Type;
            Name = descriptor.Name;
            // ToList gives the builder its own list, so adding or removing attributes here leaves
            // the source descriptor unchanged.
            Attributes = descriptor.Attributes.ToList();
        }

        public T GetOrAddAttribute<T>() where T : Attribute, new() => GetOrAddAttribute(() => new T());
        public T GetOrAddAttribute<T>(Func<T> factory) where T : Attribute
        {
            // Finds the first attribute assignable to T, and the factory runs only when none
            // exists, so repeated calls return the same instance.
            var value = Attributes.OfType<T>().FirstOrDefault();
            if (value != null)
                return value;

            value = factory();
            Attributes.Add(value);
            return value;
        }
        public T ReplaceOrAddAttribute<T>() where T : Attribute, new() => ReplaceOrAddAttribute(() => new T());
        public T ReplaceOrAddAttribute<T>(Func<T> factory) where T : Attribute
        {
            // Removes only the first match and appends the new attribute at the end, so its
            // position in the list can change.
            var value = Attributes.OfType<T>().FirstOrDefault();
            if (value != null)
                Attributes.Remove(value);

            value = factory();
            Attributes.Add(value);
            return value;
        }

        public override string ToString() => Name;
    }


    internal static class MemberDescriptorExtensions
    {
        public static bool HasAttribute<T>(this IMemberDescriptor member) where T : Attribute => member.GetAttribute(typeof(T)) != null;
        public static bool HasAttribute(this IMemberDescriptor member, Type attributeType) => member.GetAttribute(attributeType) != null;

        public static T GetAttribute<T>(this IMemberDescriptor member) where T : Attribute => (T)member.GetAttribute(typeof(T));
        /// <summary>
        /// Scans the list in order and returns the first attribute that is an instance of
        /// attributeType, or null when none matches; HasAttribute and GetAttribute&lt;T&gt; both
        /// rely on this.
        /// </summary>
        public static Attribute GetAttribute(this IMemberDescriptor member, Type attributeType)
        {
            var attributes = member.Attributes;
            for (var i = 0; i < attributes.Count; i++)
                if (attributeType.IsInstanceOfType(attributes[i]))
                    return attributes[i];

            return null;
        }

        public static IEnumerable<T> GetAttributes<T>(this IMemberDescriptor member) where T : Attribute => member.Attributes.OfType<T>();
        public static IEnumerable<Attribute> GetAttributes(this IMemberDescriptor member, Type attributeType) => member.Attributes.Where(attributeType.IsInstanceOfType);
    }
}
