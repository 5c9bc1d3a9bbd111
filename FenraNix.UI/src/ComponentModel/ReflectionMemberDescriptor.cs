/*
 * Wraps reflection members as descriptors that the UI reads, binds and invokes. The static
 * factories turn a Type, a PropertyInfo, a MethodInfo, a FieldInfo, an enum value or a dotted
 * property path into one of the private nested classes. Property descriptors carry getter and
 * setter delegates, and single properties can also subscribe handlers to change notification.
 * Descriptors built on a MemberInfo compare by concrete class and wrapped member. Each caches its
 * attributes and, for types, its property and method lists on first read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace FenraNix.UI.ComponentModel;

/// <summary>
/// A member descriptor read from reflection (its <see cref="MemberInfo"/>); the static methods create them:
/// types, properties (also chains "A.B.C"), methods, fields and enum values.
/// </summary>
public abstract class ReflectionMemberDescriptor : IMemberDescriptor
{
    /// <summary>
    /// Read on the first Attributes access and kept for this instance; inherited attributes are
    /// requested too.
    /// </summary>
    private IList<Attribute> _attributes;

    public abstract MemberInfo MemberInfo { get; }
    public virtual Type ComponentType => MemberInfo.DeclaringType;
    public abstract Type Type { get; }
    public virtual string Name => MemberInfo.Name;
    public IList<Attribute> Attributes => _attributes ??= GetAttributes(MemberInfo);

    /// <summary>
    /// Equal only when the concrete classes match and the wrapped MemberInfo objects are equal, so
    /// a FieldMember never equals an OtherMember; hashing the MemberInfo alone agrees with this.
    /// </summary>
    public override bool Equals(object obj) => obj is ReflectionMemberDescriptor m && GetType() == m.GetType() && Equals(MemberInfo, m.MemberInfo);
    public override int GetHashCode() => MemberInfo.GetHashCode();
    public override string ToString() => Name;

    public static ITypeDescriptor Create(Type type)
    {
        // Each call builds a new TypeMember with empty caches; two built for the same type still
        // compare equal.
        if (type == null) throw new ArgumentNullException(nameof(type));
        return new TypeMember(type);
    }

    public static IMemberDescriptor Create(MemberInfo memberInfo)
    {
        // ConstructorInfo is not a MethodInfo, so constructors, like events, fall to OtherMember
        // with a void type.
        switch (memberInfo)
        {
            case null: throw new ArgumentNullException(nameof(memberInfo));
            case Type type: return Create(type);
            case PropertyInfo property: return CreateProperty(property);
            case MethodInfo method: return CreateMethod(method);
            case FieldInfo field: return new FieldMember(field);
            default: return new OtherMember(memberInfo);
        }
    }

    public static IPropertyDescriptor CreateProperty(PropertyInfo property)
    {
        if (property == null) throw new ArgumentNullException(nameof(property));
        return new PropertyMember(property);
    }

    public static IList<IPropertyDescriptor> CreateProperties(Type type)
    {
        // Keeps public instance properties without index parameters whose getter is public, so
        // indexers and setter-only or private-getter properties are left out.
        return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(x => x.GetIndexParameters().Length == 0 && x.GetMethod?.IsPublic == true)
            .Select(x => (IPropertyDescriptor)new PropertyMember(x))
            .ToList();
    }

    public static IMethodDescriptor CreateMethod(MethodInfo method)
    {
        if (method == null) throw new ArgumentNullException(nameof(method));
        return new MethodMember(method);
    }

    /// <summary>Creates the descriptor of the instance method <paramref name="name"/> of the type (public or not, as a model's UIPrepare names its own handler); null (or an exception) when there is none.</summary>
    public static IMethodDescriptor CreateMethod(Type type, string name, bool throwIfNotFound = false)
    {
        // Takes the first method GetMethods returns with that name that is not an open generic
        // definition; overloads are not told apart by parameters, and static methods are not
        // searched.
        var method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition);
        if (method == null)
        {
            if (throwIfNotFound)
                throw new ArgumentException($"Method '{name}' not found in type '{type.FullName}'.", nameof(name));
            return null;
        }
        return new MethodMember(method);
    }

    /// <summary>A property "ToString" of every object: its text.</summary>
    public static IPropertyDescriptor CreateToStringProperty() => ToStringProperty.Instance;

    /// <summary>Older name: the property of a model type that a control binds to.</summary>
    public static IPropertyDescriptor CreateDataDescriptor(Type type, string name) => CreateChainProperty(type, name);

    /// <summary>
    /// Counts the type and its ancestors: object gives 1, a class directly under object gives 2, so
    /// a larger depth means a more derived declarer.
    /// </summary>
    private static int Depth(Type type) => type == null ? 0 : 1 + Depth(type.BaseType);

    /// <summary>A property reached through a path of property names, "Address.City".</summary>
    public static IPropertyDescriptor CreateChainProperty(Type type, string path)
    {
        // Each trimmed segment is looked up on the declared type of the previous property, so in
        // "Address.City" City is searched on the Address property's type, not on its runtime
        // value; an unknown segment throws.
        if (string.IsNullOrEmpty(path)) throw new ArgumentNullException(nameof(path));
        var chain = new List<PropertyInfo>();
        var current = type;
        foreach (var name in path.Split('.'))
        {
            // a property a derived class hides with "new" (WebViewControl.Source) is the derived one, as the compiler reads it
            var property = current.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(x => x.Name == name.Trim())
                               .OrderByDescending(x => Depth(x.DeclaringType)).FirstOrDefault()
                           ?? throw new ArgumentException($"Property '{name}' not found in type '{current.FullName}'.", nameof(path));
            chain.Add(property);
            current = property.PropertyType;
        }
        // A one-segment path gives a PropertyMember, which can report changes; longer paths give
        // ChainPropertyMember, which implements only IPropertyDescriptor.
        return chain.Count == 1 ? new PropertyMember(chain[0]) : new ChainPropertyMember(type, path, chain);
    }

    public static IMemberDescriptor CreateEnumField(object enumValue)
    {
        return TryCreateEnumField(enumValue) ?? throw new ArgumentException($"'{enumValue}' is not a defined enum value.", nameof(enumValue));
    }

    public static IMemberDescriptor TryCreateEnumField(object enumValue)
    {
        // Null, a non-enum value, or a value with no named field (Enum.GetName returns null then)
        // all yield null; CreateEnumField turns that into an ArgumentException.
        if (enumValue == null || !enumValue.GetType().IsEnum)
            return null;
        var name = Enum.GetName(enumValue.GetType(), enumValue);
        var field = name != null ? enumValue.GetType().GetField(name, BindingFlags.Public | BindingFlags.Static) : null;
        return field != null ? new FieldMember(field) : null;
    }

    private static IList<Attribute> GetAttributes(MemberInfo member) => member.GetCustomAttributes(true).OfType<Attribute>().ToArray();

    #region Members

    private sealed class TypeMember : ReflectionMemberDescriptor, ITypeDescriptor
    {
        private readonly Type _type;
        private IList<IPropertyDescriptor> _properties;
        private IList<IMethodDescriptor> _methods;

        public TypeMember(Type type) => _type = type;

        public override MemberInfo MemberInfo => _type;
        public override Type ComponentType => _type;
        public override Type Type => _type;
        public IList<IPropertyDescriptor> Properties => _properties ??= CreateProperties(_type).ToArray();
        /// <summary>
        /// Leaves out accessors and operators (special names), open generic methods and methods
        /// declared by object; an override of ToString declared in the type itself is kept.
        /// </summary>
        public IList<IMethodDescriptor> Methods => _methods ??= _type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(x => !x.IsSpecialName && !x.IsGenericMethodDefinition && x.DeclaringType != typeof(object))
            .Select(x => (IMethodDescriptor)new MethodMember(x))
            .ToArray();
    }

    private sealed class PropertyMember : ReflectionMemberDescriptor, INotifyPropertyDescriptor
    {
        private readonly PropertyInfo _property;
        /// <summary>
        /// Maps each (component, handler) pair to the PropertyChanged wrapper made for it, so
        /// removal can detach that same wrapper; the map belongs to this descriptor instance and is
        /// locked on each access.
        /// </summary>
        private readonly Dictionary<(object, EventHandler), PropertyChangedEventHandler> _handlers = new();

        public PropertyMember(PropertyInfo property)
        {
            _property = property;
            // Setter stays null unless the property has a public setter, so a property with a
            // private set is read-only here.
            Getter = property.GetValue;
            if (property.CanWrite && property.SetMethod?.IsPublic == true)
                Setter = property.SetValue;
        }

        public override MemberInfo MemberInfo => _property;
        public override Type Type => _property.PropertyType;
        public Func<object, object> Getter { get; }
        public Action<object, object> Setter { get; }

        public bool AddValueChanged(object component, EventHandler handler)
        {
            // The component's "<Property>Changed" event first (as ReflectPropertyDescriptor), else INotifyPropertyChanged.
            if (component != null && GetChangedEvent(component.GetType()) is { } changedEvent)
            {
                changedEvent.AddEventHandler(component, handler);
                return true;
            }
            if (component is not INotifyPropertyChanged npc)
                return false;
            // Forwards only changes of this property, or a null or empty name, which by
            // INotifyPropertyChanged convention means all properties changed.
            PropertyChangedEventHandler h = (s, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == _property.Name)
                    handler(s, EventArgs.Empty);
            };
            lock (_handlers)
                _handlers[(component, handler)] = h;
            npc.PropertyChanged += h;
            return true;
        }

        public bool RemoveValueChanged(object component, EventHandler handler)
        {
            // Uses the same event lookup as AddValueChanged; for INotifyPropertyChanged, only
            // pairs added through this same descriptor instance are found, and others return
            // false.
            if (component != null && GetChangedEvent(component.GetType()) is { } changedEvent)
            {
                changedEvent.RemoveEventHandler(component, handler);
                return true;
            }
            if (component is not INotifyPropertyChanged npc)
                return false;
            PropertyChangedEventHandler h;
            lock (_handlers)
            {
                if (!_handlers.TryGetValue((component, handler), out h))
                    return false;
                _handlers.Remove((component, handler));
            }
            npc.PropertyChanged -= h;
            return true;
        }

        private EventInfo GetChangedEvent(Type componentType)
        {
            var name = _property.Name + "Changed";
            // Looks for a public instance event named after the property plus "Changed", such as
            // TextChanged for Text, then in the implemented interfaces; an event whose delegate is
            // not exactly EventHandler is ignored.
            var changedEvent = componentType.GetEvent(name, BindingFlags.Public | BindingFlags.Instance)
                ?? componentType.GetInterfaces().Select(x => x.GetEvent(name)).FirstOrDefault(x => x != null);
            return changedEvent?.EventHandlerType == typeof(EventHandler) ? changedEvent : null;
        }
    }

    private sealed class ChainPropertyMember : IPropertyDescriptor
    {
        private readonly IList<PropertyInfo> _chain;

        public ChainPropertyMember(Type componentType, string path, IList<PropertyInfo> chain)
        {
            _chain = chain;
            ComponentType = componentType;
            Name = path;
            // Attributes come from the last property in the chain.
            Attributes = GetAttributes(chain[chain.Count - 1]);
            // Reading stops at the first null link, so "Address.City" with a null Address returns
            // null instead of throwing.
            Getter = component =>
            {
                var value = component;
                foreach (var p in _chain)
                {
                    if (value == null)
                        return null;
                    value = p.GetValue(value);
                }
                return value;
            };
            // Writable whenever the last property can be written; the setter walks all links but
            // the last and skips the write when any of them is null.
            if (chain[chain.Count - 1].CanWrite)
                Setter = (component, value) =>
                {
                    var target = component;
                    for (var i = 0; i < _chain.Count - 1 && target != null; i++)
                        target = _chain[i].GetValue(target);
                    if (target != null)
                        _chain[_chain.Count - 1].SetValue(target, value);
                };
        }

        public Type ComponentType { get; }
        public Type Type => _chain[_chain.Count - 1].PropertyType;
        public string Name { get; }
        public IList<Attribute> Attributes { get; }
        public Func<object, object> Getter { get; }
        public Action<object, object> Setter { get; }
        public override string ToString() => Name;
    }

    private sealed class MethodMember : ReflectionMemberDescriptor, IMethodDescriptor
    {
        private readonly MethodInfo _method;

        public MethodMember(MethodInfo method)
        {
            _method = method;
            Parameters = method.GetParameters().Select(x => (IParameterDescriptor)new Parameter(x)).ToArray();
        }

        public override MemberInfo MemberInfo => _method;
        public override Type Type => _method.ReturnType;
        public IList<IParameterDescriptor> Parameters { get; }

        public object Invoke(object component, object[] arguments)
        {
            try
            {
                return _method.Invoke(_method.IsStatic ? null : component, arguments);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                // Rethrows the method's own exception with its stack trace instead of the
                // TargetInvocationException wrapper; the throw after it is never reached.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }
    }

    /// <summary>
    /// Backs fields and enum values, exposing only name, type and attributes.
    /// </summary>
    private sealed class FieldMember : ReflectionMemberDescriptor
    {
        private readonly FieldInfo _field;
        public FieldMember(FieldInfo field) => _field = field;
        public override MemberInfo MemberInfo => _field;
        public override Type Type => _field.FieldType;
    }

    /// <summary>
    /// Covers constructors, events and other members, with void as the type.
    /// </summary>
    private sealed class OtherMember : ReflectionMemberDescriptor
    {
        private readonly MemberInfo _member;
        public OtherMember(MemberInfo member) => _member = member;
        public override MemberInfo MemberInfo => _member;
        public override Type Type => typeof(void);
    }

    private sealed class Parameter : IParameterDescriptor
    {
        private readonly ParameterInfo _parameter;
        public Parameter(ParameterInfo parameter) => _parameter = parameter;
        public string Name => _parameter.Name;
        public Type ParameterType => _parameter.ParameterType;
    }

    private sealed class ToStringProperty : IPropertyDescriptor
    {
        /// <summary>
        /// One shared instance: the getter returns the object's text, or null for null, with no
        /// attributes and no setter.
        /// </summary>
        public static readonly ToStringProperty Instance = new();
        public Type ComponentType => typeof(object);
        public Type Type => typeof(string);
        public string Name => nameof(ToString);
        public IList<Attribute> Attributes { get; } = Array.Empty<Attribute>();
        public Func<object, object> Getter { get; } = x => x?.ToString();
        public Action<object, object> Setter => null;
        public override string ToString() => Name;
    }

    #endregion
}
