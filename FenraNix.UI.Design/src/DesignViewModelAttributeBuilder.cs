/*
 * Captures an attribute as a type name plus a dictionary of member values, and can later build a
 * real attribute instance from that description. Values come in through the constructors (from a
 * Type, from reflection metadata, from a live attribute, or by copying another builder), or
 * through TypeName and the indexer when deserialized. The attribute type is resolved from TypeName
 * on first use and cached in _type. TryCreate picks the longest public constructor whose
 * parameters are all covered by member keys (compared case-insensitively) or by defaults, invokes
 * it, and sets the leftover members as properties. Failures are written to a DataStateBuilder as
 * errors instead of being thrown.
 */
namespace FenraNix.UI.Design
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using FenraNix.Utils;
    using FenraNix.UI.Annotations;
    using FenraNix.UI.Components;

    /// <summary>
    /// Composer for attribute created by <see cref="DesignViewModelPropertyBuilder"/>. Is an attribute container.
    /// </summary>
    public class DesignViewModelAttributeBuilder
    {
        /// <summary>
        /// Resolved attribute type, cached here; it stays null until a Type-based constructor sets
        /// it or TryGetAttributeType resolves TypeName, and assigning a new TypeName clears it.
        /// </summary>
        private Type _type;
        private string _typeName;

        /// <summary>
        /// Gets attribute type name.
        /// </summary>
        [JsonProperty("Type")]
        public string TypeName
        {
            get => _typeName;
            set
            {
                if (_typeName != value)
                {
                    // The name can go from null to a value only once; after that any different
                    // value, null included, throws, while assigning the same value does nothing.
                    if (_typeName != null)
                        throw new InvalidOperationException("Can not change attribute type.");
                    _typeName = value;
                    // Clearing the cached type makes the next lookup resolve it again from the new
                    // name.
                    _type = null;
                }
            }
        }
        /// <summary>
        /// Gets dictionary with members built with parameters and members invoked while attribute constructing. 
        /// </summary>
        public IDictionary<string, object> Members { get; }
        /// <summary>
        /// Gets or sets member value.
        /// </summary>
        /// <param name="memberName">Member name.</param>
        /// <returns>Member value.</returns>
        public object this[string memberName]
        {
            get
            {
                // A missing key reads as null instead of throwing.
                if (memberName == null)
                    throw new ArgumentNullException(nameof(memberName));
                return Members.TryGetValue(memberName, out var result) ? result : default;
            }
            set
            {
                if (memberName == null)
                    throw new ArgumentNullException(nameof(memberName));

                var oldValue = Members.TryGetValue(memberName, out var v) ? v : default;
                // An equal value is a no-op, and assigning null removes the key, so the indexer
                // never stores null values.
                if (!Equals(oldValue, value))
                    if (value == null)
                        Members.Remove(memberName);
                    else
                        Members[memberName] = value;
            }
        }

        /// <summary>
        /// Initializes a new <see cref="DesignViewModelAttributeBuilder"/> instance.
        /// </summary>
        public DesignViewModelAttributeBuilder()
        {
            Members = new Dictionary<string, object>();
        }
        /// <summary>
        /// Initializes a new <see cref="DesignViewModelAttributeBuilder"/> instance.
        /// </summary>
        /// <param name="type">Attribute type</param>
        public DesignViewModelAttributeBuilder(Type type) : this()
        {
            _type = type ?? throw new ArgumentNullException(nameof(type));
            // The name is stored in the short form that GetAttributeTypeName produces, which
            // FindType can turn back into the type.
            _typeName = GetAttributeTypeName(type);
        }
        /// <summary>
        /// Initializes a new <see cref="DesignViewModelAttributeBuilder"/> instance.
        /// </summary>
        /// <param name="attribute">Attribute instance.</param>
        public DesignViewModelAttributeBuilder(CustomAttributeData attribute) : this((attribute ?? throw new ArgumentNullException(nameof(attribute))).AttributeType)
        {
            // The constructor is matched on the exact types of the recorded arguments; when there
            // are no arguments or no constructor matches, only the named arguments are captured.
            var attributeConstructor = attribute.ConstructorArguments.Count > 0 ? attribute.AttributeType.GetConstructor(attribute.ConstructorArguments.Select(x => x.ArgumentType).ToArray()) : null;
            if (attributeConstructor != null)
            {
                var attributeConstructorParameters = attributeConstructor.GetParameters();
                if (attributeConstructorParameters.Length > 0)
                {
                    for (var i = 0; i < attributeConstructorParameters.Length; i++)
                    {
                        var p = attributeConstructorParameters[i];
                        // Caller line number parameters are skipped here because TryCreate fills
                        // them in with the line it is given.
                        if (p.GetCustomAttribute<CallerLineNumberAttribute>() != null)
                            continue;

                        // The first letter is upper-cased to match property naming, e.g. parameter
                        // "displayName" becomes key "DisplayName"; TryGetInit matches it back to
                        // the parameter ignoring case.
                        var key = p.Name.Substring(0, 1).ToUpperInvariant() + p.Name.Substring(1);
                        var type = p.ParameterType;
                        var value = attribute.ConstructorArguments[i].Value;
                        // Metadata can report an enum argument as its underlying integer, so it is
                        // turned back into the parameter's enum type before it is stored.
                        if (type.IsEnum && value != null && !value.GetType().IsEnum)
                            value = Enum.ToObject(type, value);

                        this[key] = value;
                    }
                }
            }

            if (attribute.NamedArguments != null)
            {
                foreach (var namedArgument in attribute.NamedArguments)
                {
                    // Only named arguments that target a property or a field are kept, and the
                    // declared type of that member drives the enum conversion.
                    if (((namedArgument.MemberInfo as PropertyInfo)?.PropertyType ?? (namedArgument.MemberInfo as FieldInfo)?.FieldType) is Type type)
                    {
                        var value = namedArgument.TypedValue.Value;
                        if (type.IsEnum && value != null && !value.GetType().IsEnum)
                            value = Enum.ToObject(type, value);

                        this[namedArgument.MemberName] = value;
                    }
                }
            }
        }
        /// <summary>
        /// Initializes a new <see cref="DesignViewModelAttributeBuilder"/> instance.
        /// </summary>
        /// <param name="attribute">Attribute instance.</param>
        public DesignViewModelAttributeBuilder(Attribute attribute) : this((attribute ?? throw new ArgumentNullException(nameof(attribute))).GetType())
        {
            // Lower-cased parameter names from all non-obsolete constructors; a get-only property
            // still counts as writable when a constructor takes a parameter with the same name,
            // because TryGetInit can pass it that way.
            var supportsNamedParameters = new HashSet<string>(_type.GetConstructors()
                .Where(x => x.GetCustomAttribute<ObsoleteAttribute>() == null)
                .SelectMany(x => x.GetParameters())
                .Select(x => x.Name.ToLowerInvariant()));
            var props = _type.GetProperties();
            var propList = props.Where(x => x.GetCustomAttribute<ObsoleteAttribute>() == null).Where(x => (x.GetMethod?.IsPublic ?? false) && ((x.SetMethod?.IsPublic ?? false) || supportsNamedParameters.Contains(x.Name.ToLowerInvariant()))).ToList();

            foreach (var property in propList)
            {
                var value = property.GetValue(attribute);
                // The default comes from DefaultValueAttribute if present, otherwise it is the
                // zero value for value types and null for reference types.
                var defaultValue = property.GetCustomAttribute<DefaultValueAttribute>()?.Value ?? (property.PropertyType.IsValueType ? Activator.CreateInstance(property.PropertyType) : null);
                // A value equal to its default is dropped unless a bool property named "Has" plus
                // the property name reads true; for example Order = 0 with HasOrder = true is
                // still recorded.
                if (Equals(value, defaultValue))
                {
                    var hasName = "Has" + property.Name;
                    var hasProperty = props.FirstOrDefault(x => x.Name == hasName && x.PropertyType == typeof(bool));
                    if (hasProperty == null || Equals(hasProperty.GetValue(attribute), false))
                        continue;
                }

                this[property.Name] = value;
            }
        }
        /// <summary>
        /// Initializes a new <see cref="DesignViewModelAttributeBuilder"/> instance.
        /// </summary>
        /// <param name="source">Source instance.</param>
        public DesignViewModelAttributeBuilder(DesignViewModelAttributeBuilder source)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            _type = source._type;
            _typeName = source._typeName;
            // The dictionary is copied so edits to the copy leave the source unchanged, though the
            // member values themselves are shared.
            Members = new Dictionary<string, object>(source.Members);
        }

        /// <summary>
        /// Create attribute instance.
        /// </summary>
        /// <param name="stateBuilder">Validation result.</param>
        /// <param name="line">Attribute line number in code.</param>
        /// <returns>Attribute instance or null.</returns>
        internal Attribute TryCreate(DataStateBuilder stateBuilder, ref int line)
        {
            try
            {
                // Type resolution and constructor choice report their own errors and return null,
                // so no exception is raised for those cases.
                var attributeType = TryGetAttributeType(stateBuilder);
                if (attributeType == null)
                    return null;

                var (ctor, arguments, members) = TryGetInit(attributeType, stateBuilder);
                if (ctor == null)
                    return null;

                var parameters = ctor.GetParameters();
                // TryGetInit leaves caller line number parameters null, and they receive the line
                // passed in here.
                for (var i = parameters.Length - 1; i >= 0; i--)
                {
                    if (arguments[i] == null && parameters[i].GetCustomAttribute<CallerLineNumberAttribute>() != null)
                        arguments[i] = line;
                }

                var invokeResult = ctor.Invoke(arguments);
                foreach (var member in members)
                {
                    // Members left over after the constructor arguments are set as properties,
                    // converted to the property type; a member with no matching property is
                    // skipped.
                    var property = invokeResult.GetProperty(member.Key, false);
                    property?.SetValue(invokeResult, member.Value.TryChangeTypeDefault(property.PropertyType));
                }

                return (Attribute)invokeResult;
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown inside the attribute's constructor or
                // setters, becomes an error entry and a null result; with no state builder it is
                // simply dropped.
                stateBuilder?.Add(DataStateType.Error, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Gets attribute type.
        /// </summary>
        /// <returns>Attribute type or null.</returns>
        public Type GetAttributeType() => TryGetAttributeType(null);
        /// <summary>
        /// Validation runs only on a newly resolved type, and only a type that passes is cached, so
        /// a failing name is looked up again on every call.
        /// </summary>
        private Type TryGetAttributeType(DataStateBuilder stateBuilder)
        {
            if (_type != null)
                return _type;

            var attributeTypeName = TypeName;
            if (string.IsNullOrEmpty(attributeTypeName))
            {
                stateBuilder?.Add(nameof(TypeName), DataStateType.Error, "Type name is empty or invalid.");
                return null;
            }

            if (FindType() is Type attributeType)
            {
                if (attributeType.IsAbstract)
                {
                    stateBuilder?.Add(nameof(TypeName), DataStateType.Error, $"Attribute \"{attributeType.FullName}\" is abstract.");
                    return null;
                }

                if (!typeof(Attribute).IsAssignableFrom(attributeType))
                {
                    stateBuilder?.Add(nameof(TypeName), DataStateType.Error, $"\"{attributeType.FullName}\" is not an attribute.");
                    return null;
                }

                _type = attributeType;
                return attributeType;
            }

            stateBuilder?.Add(nameof(TypeName), DataStateType.Error, $"Attribute \"{attributeTypeName}\" not found.");
            return null;

            Type FindType()
            {
                // Three short names map straight to their types; a name that already ends in
                // "Attribute" is looked up as written; any other name tries the suffixed form
                // first and then the bare form, e.g. "Foo" tries "FooAttribute" and then "Foo".
                return attributeTypeName == "DisplayName" ? typeof(DisplayNameAttribute) :
                    attributeTypeName == "Required" ? typeof(RequiredAttribute) :
                         attributeTypeName == "RuntimeGeneratedProperty" ? typeof(RuntimeGeneratedPropertyAttribute) :
                         attributeTypeName.EndsWith(nameof(Attribute)) ? TryGetType(attributeTypeName) :
                             TryGetType(attributeTypeName + nameof(Attribute)) ?? TryGetType(attributeTypeName);
            }
        }

        /// <summary>
        /// Gets attribute member value.
        /// </summary>
        /// <typeparam name="T">Member type.</typeparam>
        /// <param name="memberName">Member name.</param>
        /// <returns>Member value or null.</returns>
        public T GetMemberValueAsOrDefault<T>(string memberName)
        {
            // A missing member, a null value or a value of another type all give default(T); there
            // is no type conversion.
            return this[memberName] is T value ? value : default;
        }

        /// <summary>
        /// Gets invoke info for <see cref="DesignViewModelAttributeBuilder"/> type.
        /// </summary>
        /// <returns><see cref="DesignViewModelAttributeBuilder"/> constructor, arguments and attribute members description.</returns>
        internal ValueTuple<ConstructorInfo, object[], IEnumerable<KeyValuePair<string, object>>> TryGetInitInfo()
        {
            // Same lookup as TryCreate, but with no state builder, so failures only show up as a
            // default tuple.
            var type = GetAttributeType();
            if (type == null)
                return default;

            return TryGetInit(type, null);
        }
        /// <summary>
        /// Lower-cased member keys map back to the original keys, and two keys that differ only in
        /// case make ToDictionary throw. Constructors are scanned longest first, and the first one
        /// whose parameters are all matched or optional wins; with members Name and Order, a (name,
        /// order) constructor beats (name). The ordering is stable, so constructors of equal length
        /// keep their GetConstructors order.
        /// </summary>
        private ValueTuple<ConstructorInfo, object[], IEnumerable<KeyValuePair<string, object>>> TryGetInit(Type type, DataStateBuilder stateBuilder)
        {
            // Help find constructor with optional parameters
            var keys = Members.Keys.ToDictionary(x => x.ToLower(), x => x);

            // Max will have the longest constructor
            var (ctor, parameters) = type.GetConstructors().Select(x => (ctor: x, parameters: x.GetParameters())).OrderByDescending(x => x.parameters.Length)
                .FirstOrDefault(x => x.parameters.All(y => keys.ContainsKey(y.Name.ToLower()) || y.HasDefaultValue));
            if (ctor == null)
            {
                // No constructor can be fully supplied, which includes the case of a type with no
                // public constructors.
                stateBuilder?.Add(nameof(TypeName), DataStateType.Error, $"Not enough parameters to create \"{type.FullName}\" or public constructor is not available.");
                return default;
            }

            var arguments = new object[parameters.Length];
            var parametersNames = new HashSet<string>();
            for (var i = 0; i < parameters.Length; i++)
            {
                var pname = parameters[i].Name.ToLower();
                parametersNames.Add(pname);

                var mname = keys.TryGetValueDefault(pname);
                var value = mname != null ? Members.TryGetValueDefault(mname) : null;
                // A matched non-null member is converted to the parameter type; otherwise the
                // declared default is used, except that caller line number parameters stay null
                // for TryCreate to fill.
                arguments[i] = mname == null || value == null
                    ? (parameters[i].HasDefaultValue && parameters[i].GetCustomAttribute<CallerLineNumberAttribute>() == null ? parameters[i].DefaultValue : null)
                    : DataHelper.ChangeType(value, parameters[i].ParameterType);
            }

            // Members that did not feed a parameter become property assignments; the query is
            // deferred, so it reads Members when TryCreate enumerates it.
            var members = Members.Where(x => !parametersNames.Contains(x.Key.ToLower()));

            return (ctor, arguments, members);
        }

        // Static 
        private static string GetAttributeTypeName(Type type)
        {
            // An alias from TypeUtils takes priority over every other naming rule.
            if (TypeUtils.GetTypeAlias(type) is string typeName)
                return typeName;

            if (type == typeof(DisplayNameAttribute))
                return "DisplayName";
            if (type == typeof(RequiredAttribute))
                return "Required";
            if (type == typeof(RuntimeGeneratedPropertyAttribute))
                return "RuntimeGeneratedProperty";

            // Types from the annotations assembly whose names start with "UI" are written by their
            // short name when they sit in UILayoutAttribute's namespace and by their full name
            // otherwise, with the suffix trimmed.
            if (type.Assembly == typeof(UILayoutAttribute).Assembly && type.Name.StartsWith("UI", StringComparison.Ordinal))
                return TrimAttributeSuffix(type.Namespace == typeof(UILayoutAttribute).Namespace ? type.Name : type.FullName);

            // Any other type is written as its full name plus its simple assembly name, a form
            // that Type.GetType can resolve in TryGetType.
            return TrimAttributeSuffix(type.FullName + ", " + type.Assembly.GetName().Name);
        }
        private static string TrimAttributeSuffix(string name)
        {
            // For example "UILayoutAttribute" becomes "UILayout"; a name without the suffix comes
            // back unchanged.
            return name.EndsWith(nameof(Attribute)) ? name.Substring(0, name.Length - nameof(Attribute).Length) : name;
        }

        // Overrides
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return TypeName ?? "unknown";
        }

        // Current
        internal static Type TryGetType(string name)
        {
            // Type.GetType is tried first. If it finds nothing, names with either of the two
            // namespace prefixes are looked up in the annotations assembly, bare "UI" names get
            // the annotations namespace put in front, and names ending in ", System" are looked up
            // without that suffix in the assembly that holds DisplayNameAttribute.
            Type type = Type.GetType(name);
            if (type == null)
            {
                if (name.StartsWith("FenraNix.", StringComparison.Ordinal) || name.StartsWith("ELMEVEX.", StringComparison.Ordinal)) // FenraNix.UI also holds ELMEVEX.UI.Attributes (UIStatic)
                    type = typeof(UILayoutAttribute).Assembly.GetType(name);
                else if (type == null && name.StartsWith("UI", StringComparison.Ordinal))
                    type = typeof(UILayoutAttribute).Assembly.GetType("FenraNix.UI.Annotations." + name);
                else if (type == null && name.EndsWith(", System", StringComparison.Ordinal))
                    type = typeof(DisplayNameAttribute).Assembly.GetType(name.Substring(0, name.Length - ", System".Length));
            }

            return type;
        }
    }
}
