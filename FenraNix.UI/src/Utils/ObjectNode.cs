/*
 * Builds a lazily expanded tree over an object by reflection, in the manner of a watch view.
 * Create wraps a root value, and each node's Children are computed on first access by GetChildren.
 * GetChildren lists the value's properties and fields alphabetically, then puts group nodes for
 * static members, base types and interfaces, and an enumerable results view in front. Private
 * nested classes represent values, fields, properties and these groups, and each copies the static
 * and non-public flags from its parent when built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ELMEVEX.Reflection;
using FenraNix.Utils;

namespace FenraNix.UI.Utils
{
    internal abstract class ObjectNode
    {
        /// <summary>
        /// Children cache: it is filled on first access and never refreshed, so later changes to
        /// the value stay invisible to this node.
        /// </summary>
        private IList<ObjectNode> _children;

        private bool _includeStaticMembers;
        private bool _includeNonPublicMembers;

        public abstract string Name { get; }
        public abstract Type ValueType { get; }
        public abstract object Value { get; }
        public abstract ObjectNodeType NodeType { get; }

        /// <summary>
        /// True only for nodes under the Types group. Such a node shows just the members declared
        /// by its own ValueType, rather than the runtime type's whole hierarchy.
        /// </summary>
        private bool IsInterfaceView { get; set; }
        private bool IncludeStaticMembers => _includeStaticMembers;
        private bool IncludeNonPublicMembers => _includeNonPublicMembers;

        public Type ValueRealType => Value?.GetType() ?? ValueType;
        public virtual ObjectNodeAccessType AccessType => ObjectNodeAccessType.None;
        public virtual bool IsStatic => false;

        public ObjectNode Parent { get; }
        public IList<ObjectNode> Children => _children ?? (_children = GetChildren());

        /// <summary>
        /// The constructor is private, so only the nested node classes derive from it. Copying the
        /// flags from the parent makes the whole tree follow the root's settings.
        /// </summary>
        private ObjectNode(ObjectNode parent)
        {
            Parent = parent;
            if (parent != null)
            {
                _includeStaticMembers = parent._includeStaticMembers;
                _includeNonPublicMembers = parent._includeNonPublicMembers;
            }
        }

        protected virtual IList<ObjectNode> GetChildren()
        {
            var result = new List<ObjectNode>();

            // Normal nodes inspect the runtime type and its base chain, so a List<int> stored in
            // an IEnumerable-typed member still shows Count.
            var includeValueTypeMembers = !IsInterfaceView;
            var valueType = includeValueTypeMembers ? ValueRealType : ValueType;

            // Values whose type code is not Object are leaves, strings excepted, and so are IntPtr
            // and UIntPtr.
            if (!(valueType.GetTypeCode() == TypeCode.Object || valueType == typeof(string)) || valueType == typeof(IntPtr) || valueType == typeof(UIntPtr))
                return result;

            var insertIndex = 0;
            // Public instance members are included by default; the root's flags add static and
            // non-public ones.
            var bindingFlags = BindingFlags.FlattenHierarchy | BindingFlags.Instance | BindingFlags.Public;
            if (IncludeStaticMembers)
                bindingFlags |= BindingFlags.Static;
            if (IncludeNonPublicMembers)
                bindingFlags |= BindingFlags.NonPublic;

            // A null value has no children, even when its declared type has members.
            if (Value == null)
                return result;

            var staticMembers = new List<ObjectNode>();
            // Properties are gathered from the most-derived type downward, so DistinctBy keeps the
            // derived one when a base declares the same name. After sorting by name, statics are
            // set aside for the static group.
            foreach (var item in GetAllProperties(valueType, bindingFlags, includeValueTypeMembers).DistinctBy(x => x.Name).OrderBy(x => x.Name))
            {
                var child = new ObjectPropertyNode(this, Value, item, null);
                // GetGetMethod(true) also returns non-public getters, which are present when
                // non-public properties are included.
                var isStatic = item.GetGetMethod(true).IsStatic;
                if (isStatic)
                    staticMembers.Add(child);
                else
                    result.Add(child);
            }

            // Fields get the same dedupe, sort and static split, and come after all properties in
            // the list.
            foreach (var item in GetAllFields(valueType, bindingFlags, includeValueTypeMembers).DistinctBy(x => x.Name).OrderBy(x => x.Name))
            {
                var child = new ObjectFieldNode(this, Value, item);
                if (item.IsStatic)
                    staticMembers.Add(child);
                else
                    result.Add(child);
            }

            // Group nodes go to the front in a fixed order: static members, then types, then
            // results view. insertIndex keeps each after the previous one, giving for example
            // [Static members, Types, Results view, Count, ...].
            if (staticMembers.Count > 0)
                result.Insert(insertIndex++, new ObjectStaticMembersNode(this, Value, valueType, staticMembers));

            var interfaces = new List<Type>();
            // Base types are added only when the declared type is neither string nor an interface
            // and the inspected type derives from something other than object. An interface view
            // starts the walk at its base type and a normal view at the runtime type; both stop
            // before object.
            if (ValueType != typeof(string) && valueType.BaseType != typeof(object) && !ValueType.IsInterface)
                interfaces.AddRange(IsInterfaceView ? valueType.BaseType.Recursive(x => x.BaseType).TakeWhile(x => x != typeof(object)).ToArray() : valueType.Recursive(x => x.BaseType).TakeWhile(x => x != typeof(object)).ToArray());
            // Strings get no Types group. For other types, GetInterfaces returns every implemented
            // interface, inherited ones included.
            if (ValueType != typeof(string))
                interfaces.AddRange(valueType.GetInterfaces());
            if (interfaces.Count > 0)
                result.Insert(insertIndex++, new ObjectInterfacesNode(this, Value, interfaces));

            // This is tested on the declared type, so a list held in an object-typed member gets
            // no Results view, while a string gets one listing its characters.
            if (typeof(System.Collections.IEnumerable).IsAssignableFrom(ValueType))
                result.Insert(insertIndex, new ObjectEnumerableNode(this, Value));

            return result;
        }
        /// <summary>
        /// Keeps readable, non-indexed properties declared on exactly this type, minus names
        /// containing a dot, as explicit interface implementations have. With includeNested it
        /// recurses through base types until the base is object, so object's own members never
        /// appear.
        /// </summary>
        private IEnumerable<PropertyInfo> GetAllProperties(Type type, BindingFlags bindingFlags, bool includeNested)
        {
            var result = type
                .GetProperties(bindingFlags)
                .Where(x => x.DeclaringType == type && x.GetMethod != null && x.GetIndexParameters().Length == 0 && !x.Name.Contains("."));

            if (includeNested && type != typeof(object) && type.BaseType != typeof(object))
                result = result.Concat(GetAllProperties(type.BaseType, bindingFlags, true));
            return result;
        }
        /// <summary>
        /// Walks fields the same way, dropping any whose name contains "&lt;".
        /// </summary>
        private IEnumerable<FieldInfo> GetAllFields(Type type, BindingFlags bindingFlags, bool includeNested)
        {
            var result = type
                .GetFields(bindingFlags)
                .Where(x => x.DeclaringType == type && !x.Name.Contains("<"));

            if (includeNested && type != typeof(object) && type.BaseType != typeof(object))
                result = result.Concat(GetAllFields(type.BaseType, bindingFlags, true));
            return result;
        }

        /// <summary>
        /// The initializer sets the flags after construction. This still reaches every node because
        /// children copy the flags only when built, on first Children access. Both flags default to
        /// true.
        /// </summary>
        public static ObjectNode Create(object value, string name = null, bool includeStaticMembers = true, bool includeNonPublicMembers = true)
        {
            Guard.ArgumentNotNull(value, nameof(value));

            return new ObjectValueNode(null, name ?? value.GetType().GetTypeAlias() ?? value.GetType().GetGenericName(), value, value.GetType(), false)
            {
                _includeStaticMembers = includeStaticMembers,
                _includeNonPublicMembers = includeNonPublicMembers
            };
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// A node holding a fixed value; isElement marks items listed under a Results view.
        /// </summary>
        private class ObjectValueNode : ObjectNode
        {
            private readonly bool m_isElement;

            public override string Name { get; }
            public override Type ValueType { get; }
            public override object Value { get; }
            public override ObjectNodeType NodeType => m_isElement ? ObjectNodeType.Element : ObjectNodeType.Value;

            /// <summary>
            /// Used for exceptions caught while listing items; the node is named after the
            /// exception's type.
            /// </summary>
            public ObjectValueNode(ObjectNode parent, object value) : this(parent, value, value.GetType())
            {
                Guard.ArgumentNotNull(value, nameof(value));
            }
            public ObjectValueNode(ObjectNode parent, object value, Type valueTyp) : this(parent, valueTyp.GetGenericName(), value, valueTyp, false)
            {
            }
            public ObjectValueNode(ObjectNode parent, string name, object value, Type valueTyp, bool isElement) : base(parent)
            {
                Name = name;
                Value = value;
                ValueType = valueTyp;
                m_isElement = isElement;
            }
        }
        /// <summary>
        /// Reads the field again on every Value access; a null owner gives null, static fields
        /// included.
        /// </summary>
        private class ObjectFieldNode : ObjectNode
        {
            private readonly object m_owner;
            private readonly FieldInfo m_field;

            public override string Name => m_field.Name;
            public override Type ValueType => m_field.FieldType;
            public override object Value => m_owner == null ? null : m_field.GetValue(m_owner);
            public override ObjectNodeAccessType AccessType
            {
                get
                {
                    if (m_field.IsPublic)
                        return ObjectNodeAccessType.Public;
                    if (m_field.IsPrivate)
                        return ObjectNodeAccessType.Private;
                    if (m_field.IsFamily)
                        return ObjectNodeAccessType.Family;
                    if (m_field.IsAssembly)
                        return ObjectNodeAccessType.Assembly;
                    if (m_field.IsFamilyOrAssembly)
                        return ObjectNodeAccessType.FamilyOrAssembly;
                    if (m_field.IsFamilyAndAssembly)
                        return ObjectNodeAccessType.FamilyAndAssembly;
                    return ObjectNodeAccessType.Public;
                }
            }
            public override bool IsStatic => m_field.IsStatic;
            public override ObjectNodeType NodeType => ObjectNodeType.Field;

            public ObjectFieldNode(ObjectNode parent, object owner, FieldInfo field) : base(parent)
            {
                m_owner = owner;
                m_field = field;
            }
        }
        private class ObjectPropertyNode : ObjectNode
        {
            private readonly object m_owner;
            private readonly PropertyInfo m_property;

            private readonly object[] m_index;

            private object m_value;

            public override string Name => m_property.Name;
            public override Type ValueType => m_property.PropertyType;
            /// <summary>
            /// A successful read is not cached, so the getter runs on each access. Only an
            /// exception is stored, and from then on that exception object is returned instead of
            /// calling the getter again. Reflection wraps getter exceptions in
            /// TargetInvocationException, so that wrapper is what appears.
            /// </summary>
            public override object Value
            {
                get
                {
                    if (m_value == null)
                        try
                        {
                            return m_owner == null || !m_property.CanRead ? null : m_property.GetValue(m_owner, m_index);
                        }
                        catch (Exception ex)
                        {
                            m_value = ex;
                        }

                    return m_value;
                }
            }
            public override ObjectNodeAccessType AccessType
            {
                get
                {
                    var method = m_property.GetMethod;

                    if (method.IsPublic)
                        return ObjectNodeAccessType.Public;
                    if (method.IsPrivate)
                        return ObjectNodeAccessType.Private;
                    if (method.IsFamily)
                        return ObjectNodeAccessType.Family;
                    if (method.IsAssembly)
                        return ObjectNodeAccessType.Assembly;
                    if (method.IsFamilyOrAssembly)
                        return ObjectNodeAccessType.FamilyOrAssembly;
                    if (method.IsFamilyAndAssembly)
                        return ObjectNodeAccessType.FamilyAndAssembly;
                    return ObjectNodeAccessType.Public;
                }
            }
            public override bool IsStatic => m_property.GetMethod.IsStatic;
            public override ObjectNodeType NodeType => ObjectNodeType.Property;

            /// <summary>
            /// Unreadable properties are rejected here; GetAllProperties already keeps only those
            /// with a getter.
            /// </summary>
            public ObjectPropertyNode(ObjectNode parent, object owner, PropertyInfo property, object[] index) : base(parent)
            {
                if (!property.CanRead)
                    throw new ArgumentException(nameof(property));

                m_owner = owner;
                m_property = property;
                m_index = index;
            }
        }
        private class ObjectEnumerableNode : ObjectNode
        {
            private readonly object m_value;

            public override string Name => "Results view";
            public override Type ValueType => m_value.GetType();
            public override object Value => m_value;
            public override ObjectNodeType NodeType => ObjectNodeType.ResultsViewRoot;

            public ObjectEnumerableNode(ObjectNode parent, object value) : base(parent)
            {
                m_value = value;
            }

            /// <summary>
            /// IList items are named "[0]", "[1]", dictionary entries by their key's text, and
            /// other sequences "0", "1"; a type that is both IList and IDictionary takes the list
            /// branch. If enumeration throws, items read so far remain and the exception is
            /// appended as the last child.
            /// </summary>
            protected override IList<ObjectNode> GetChildren()
            {
                var result = new List<ObjectNode>();

                try
                {
                    if (typeof(System.Collections.IList).IsAssignableFrom(ValueType))
                    {
                        var index = 0;
                        foreach (var item in (System.Collections.IEnumerable)Value)
                            result.Add(new ObjectValueNode(this, string.Format("[{0}]", index++), item, item != null ? item.GetType() : typeof(object), true));
                    }
                    else if (typeof(System.Collections.IDictionary).IsAssignableFrom(ValueType))
                    {
                        foreach (System.Collections.DictionaryEntry item in (System.Collections.IDictionary)Value)
                            result.Add(new ObjectValueNode(this, item.Key.ToString(), item.Value, item.Value != null ? item.Value.GetType() : typeof(object), true));
                    }
                    else
                    {
                        var index = 0;
                        foreach (var item in (System.Collections.IEnumerable)Value)
                            result.Add(new ObjectValueNode(this, (index++).ToString(), item, item != null ? item.GetType() : typeof(object), true));
                    }
                }
                catch (Exception ex)
                {
                    result.Add(new ObjectValueNode(this, ex));
                }

                return result;
            }
        }
        /// <summary>
        /// A group listing each base type and interface of the value.
        /// </summary>
        private class ObjectInterfacesNode : ObjectNode
        {
            private readonly object m_value;
            private readonly IList<Type> m_interfaces;

            public override string Name => "Types";
            public override Type ValueType => m_value.GetType();
            public override object Value => m_value;
            public override ObjectNodeType NodeType => ObjectNodeType.TypesViewRoot;

            public ObjectInterfacesNode(ObjectNode parent, object value, IList<Type> interfaces) : base(parent)
            {
                m_value = value;
                m_interfaces = interfaces;
            }

            /// <summary>
            /// Every child shows the same object seen as one type, with IsInterfaceView set so that
            /// only that type's declared members appear.
            /// </summary>
            protected override IList<ObjectNode> GetChildren()
            {
                var result = new List<ObjectNode>();
                foreach (var item in m_interfaces)
                    result.Add(new ObjectValueNode(this, item.GetFullGenericName(), m_value, item, false) { IsInterfaceView = true });
                return result;
            }
        }
        /// <summary>
        /// A group whose children are the static member nodes built by the owning node's
        /// GetChildren. They are preset here, so GetChildren never runs for this group, and they
        /// keep the owning node as their Parent.
        /// </summary>
        private class ObjectStaticMembersNode : ObjectNode
        {
            public override string Name => "Static members";
            public override Type ValueType { get; }
            public override object Value { get; }
            public override ObjectNodeType NodeType => ObjectNodeType.StaticMembersViewRoot;

            public ObjectStaticMembersNode(ObjectNode parent, object value, Type valueType, IList<ObjectNode> nodes) : base(parent)
            {
                Value = value;
                ValueType = valueType;
                _children = nodes;
            }
        }
    }
}
