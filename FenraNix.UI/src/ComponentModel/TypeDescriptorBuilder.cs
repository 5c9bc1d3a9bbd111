/*
 * Collects a type's attributes, properties and methods into mutable lists so callers can reshape
 * them before freezing the result into a read-only descriptor. The lists are seeded from an
 * existing descriptor, from an IMemberDescriptor, or from reflection over a Type, with some lists
 * optionally left empty. ConfigureProperty and ConfigureMethod replace a list entry with a builder
 * that wraps it, so later edits go through that builder. Create turns property builders back into
 * descriptors and then wraps the lists in a private TypeDescriptorInstance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    public class TypeDescriptorBuilder
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Please use Properties instead.", true)]
        public IList<IPropertyDescriptor> Members => Properties;
        /// <summary>
        /// The built descriptor takes its Name, Type and ComponentType from this source, not from
        /// the lists.
        /// </summary>
        public IMemberDescriptor SourceComponent { get; }
        [Obsolete("Please use SourceComponent instead.", true)]
        public IMemberDescriptor Component => SourceComponent;
        /// <summary>
        /// Each list is a new List, so adding or removing entries leaves the source descriptor's
        /// own collections alone.
        /// </summary>
        public IList<Attribute> Attributes { get; }
        public IList<IPropertyDescriptor> Properties { get; }
        public IList<IMethodDescriptor> Methods { get; }

        internal TypeDescriptorBuilder(ITypeDescriptor descriptor)
        {
            SourceComponent = descriptor;
            Attributes = descriptor.Attributes.ToList();
            Properties = descriptor.Properties.ToList();
            Methods = descriptor.Methods.ToList();
        }
        /// <summary>
        /// Used when only the member itself is known: its attributes are copied, properties and
        /// methods start empty, and a null argument throws ArgumentNullException.
        /// </summary>
        internal TypeDescriptorBuilder(IMemberDescriptor typeDescriptor)
        {
            SourceComponent = typeDescriptor ?? throw new ArgumentNullException(nameof(typeDescriptor));
            Attributes = typeDescriptor.Attributes.ToList();
            Properties = new List<IPropertyDescriptor>();
            Methods = new List<IMethodDescriptor>();
        }
        public TypeDescriptorBuilder(Type type)
            : this(type, true, true, true)
        {
        }
        public TypeDescriptorBuilder(Type type, bool includeTypeProperties, bool includeTypeMethods)
            : this(type, includeTypeProperties, includeTypeMethods, true)
        {
        }
        /// <summary>
        /// Each include flag chooses between copying the reflected list and starting an empty one;
        /// for example, includeTypeProperties false keeps the reflected methods and attributes but
        /// no properties.
        /// </summary>
        public TypeDescriptorBuilder(Type type, bool includeTypeProperties = true, bool includeTypeMethods = true, bool includeAttributes = true)
        {
            var descriptor = ReflectionMemberDescriptor.Create(type);
            SourceComponent = descriptor;
            Attributes = includeAttributes ? descriptor.Attributes.ToList() : new List<Attribute>();
            Properties = includeTypeProperties ? descriptor.Properties.ToList() : new List<IPropertyDescriptor>();
            Methods = includeTypeMethods ? descriptor.Methods.ToList() : new List<IMethodDescriptor>();
        }

        /// <summary>
        /// Each PropertyDescriptorBuilder is replaced by the descriptor it creates, written back
        /// into the same list, so a second Create finds plain descriptors there. The lists are then
        /// wrapped read-only rather than copied.
        /// </summary>
        public ITypeDescriptor Create()
        {
            for (var i = 0; i < Properties.Count; i++)
            {
                if (Properties[i] is PropertyDescriptorBuilder builder)
                    Properties[i] = builder.Create();
            }

            return new TypeDescriptorInstance(SourceComponent, ((List<Attribute>)Attributes).AsReadOnly(), ((List<IPropertyDescriptor>)Properties).AsReadOnly(), ((List<IMethodDescriptor>)Methods).AsReadOnly());
        }
        public PropertyDescriptorBuilder ConfigureProperty(string name)
        {
            return TryConfigureProperty(name) ?? throw new ArgumentException($"Property '{name}' not found.", nameof(name));
        }
        /// <summary>
        /// Returns null when no property has that name. The first call wraps the found descriptor
        /// in a PropertyDescriptorBuilder and stores it at the same index, so later calls return
        /// that same builder and Create picks up its changes.
        /// </summary>
        public PropertyDescriptorBuilder TryConfigureProperty(string name)
        {
            var index = Properties.IndexOf(x => x.Name == name);
            if (index >= 0)
            {
                var pd = Properties[index];
                if (pd is PropertyDescriptorBuilder pdb)
                    return pdb;

                var item = new PropertyDescriptorBuilder(pd);
                Properties[index] = item;
                return item;
            }
            return null;
        }
        public MethodDescriptorBuilder ConfigureMethod(string name)
        {
            return TryConfigureMethod(name) ?? throw new ArgumentException($"Method '{name}' not found.", nameof(name));
        }
        /// <summary>
        /// Uses the same lookup-and-replace as TryConfigureProperty, applied to Methods with
        /// MethodDescriptorBuilder.
        /// </summary>
        public MethodDescriptorBuilder TryConfigureMethod(string name)
        {
            var index = Methods.IndexOf(x => x.Name == name);
            if (index >= 0)
            {
                var pd = Methods[index];
                if (pd is MethodDescriptorBuilder pdb)
                    return pdb;

                var item = new MethodDescriptorBuilder(pd);
                Methods[index] = item;
                return item;
            }
            return null;
        }
        public T GetOrAddAttribute<T>()
            where T : Attribute, new()
        {
            return GetOrAddAttribute(() => new T());
        }
        /// <summary>
        /// Returns the first attribute in Attributes that is a T; factory runs only when none is
        /// found, and its result is appended.
        /// </summary>
        public T GetOrAddAttribute<T>(Func<T> factory)
            where T : Attribute
        {
            var attr = Attributes.OfType<T>().FirstOrDefault();
            if (attr != null)
                return attr;

            attr = factory();
            Attributes.Add(attr);
            return attr;
        }

        /// <summary>
        /// An object that supplies its own item descriptor is built from that descriptor; any other
        /// object is reflected through its runtime type, with all members and attributes.
        /// </summary>
        public static TypeDescriptorBuilder FromObject(object obj)
        {
            if (obj is UI.Components.ICustomItemTypeDescriptorProvider tdp)
            {
                var td = tdp.CreateItemTypeDescriptor();
                return new TypeDescriptorBuilder(td);
            }
            else
                return new TypeDescriptorBuilder(obj.GetType());
        }

        /// <summary>
        /// The read-only result of Create: identity comes from the source component, and the lists
        /// pass Guard checks before they are stored.
        /// </summary>
        private class TypeDescriptorInstance : ITypeDescriptor, IMemberDescriptor
        {
            private IMemberDescriptor Component { get; }

            public Type ComponentType => Component.ComponentType;
            public Type Type => Component.Type;
            public string Name => Component.Name;
            public IList<Attribute> Attributes { get; }
            public IList<IPropertyDescriptor> Properties { get; }
            public IList<IMethodDescriptor> Methods { get; }

            internal TypeDescriptorInstance(IMemberDescriptor component, IList<Attribute> attributes, IList<IPropertyDescriptor> members, IList<IMethodDescriptor> methods)
            {
                Guard.ArgumentNotNull(component, nameof(component));
                Guard.ArgumentNotNullWithNotNullItems(attributes, nameof(attributes));
                Guard.ArgumentNotNullWithNotNullItems(members, nameof(members));
                Guard.ArgumentNotNullWithNotNullItems(methods, nameof(methods));

                Component = component;
                Attributes = attributes;
                Properties = members;
                Methods = methods;
            }
        }
    }
}
