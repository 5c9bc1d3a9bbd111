/*
 * Describes one view-model property: its type name (serialized as "Type") with lazily parsed type
 * info, its name, its attributes, and settings for its value source, expression and default value.
 * Constructors fill it from a Type, a PropertyInfo, an IPropertyDescriptor or another builder.
 * TryCreate validates the type and name and produces the DesignViewModelPropertyDefinition that
 * the model builder registers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Sources;
using FenraNix.Utils;

namespace FenraNix.UI.Design
{
    [System.Diagnostics.DebuggerDisplay("{" + nameof(DebuggerDisplay) + "}")]
    public class DesignViewModelPropertyBuilder : DesignViewModelElementBuilder
    {
        private string DebuggerDisplay => (TypeName ?? "object") + " " + Name + " " + (CalculateIsReadOnly() ? "{ get; }" : "{ get; set;}");

        private DesignViewModelTypeInfo _typeInfo;
        private string _typeName;

        /// <summary>
        /// Parsed from _typeName on first access and cached. It returns null when the name is empty
        /// or TryParse yields null; a null result is not cached, so parsing is retried on the next
        /// access.
        /// </summary>
        internal DesignViewModelTypeInfo TypeInfo
        {
            get
            {
                if (_typeInfo == null)
                {
                    if (string.IsNullOrEmpty(_typeName))
                        return null;
                    _typeInfo = DesignViewModelTypeInfo.TryParse(_typeName);
                }
                return _typeInfo;
            }
            set
            {
                // The setter stores both fields, so TypeName always reads back as
                // value.ToString().
                if (value == null)
                    throw new ArgumentNullException(nameof(value));

                _typeName = value.ToString();
                _typeInfo = value;
            }
        }

        [JsonProperty("Type")]
        public string TypeName
        {
            get => _typeName;
            set
            {
                // The parsed info is dropped only when the name actually changes, so assigning the
                // same string keeps it.
                if (_typeName != value)
                {
                    _typeName = value;
                    _typeInfo = null;
                }
            }
        }
        private string _source;

        public string Source
        {
            get { return _source; }
            // "None" is normalized to null, so both forms mean no source.
            set { if (value == "None") value = null; _source = value; }
        }

        public string Expression { get; set; }
        public string DefaultValueSource { get; set; }
        public string DefaultValueExpression { get; set; }
        public string OverrideDictionaryKey { get; set; }
        public bool IsAutoCastExpression { get; set; }
        public bool IsReadOnly { get; set; }

        internal bool IsView => DesignViewHelper.IsViewProperty(this);
        internal bool IsColumn => DesignViewHelper.IsColumnProperty(this);
        internal bool IsGroup => DesignViewHelper.IsGroupProperty(this);
        internal bool IsRelatedProperty => DesignViewHelper.IsRelatedProperty(this);
        internal bool IsRuntimeGeneratedProperty => DesignViewHelper.IsRuntimeGeneratedProperty(this);

        public DesignViewModelPropertyBuilder() { }
        public DesignViewModelPropertyBuilder(string name) => Name = name;
        internal DesignViewModelPropertyBuilder(DesignViewModelTypeInfo typeInfo, string name)
        {
            _typeInfo = typeInfo ?? throw new ArgumentNullException(nameof(typeInfo));
            TypeName = typeInfo.ToString();
            Name = name;
        }
        public DesignViewModelPropertyBuilder(Type type)
        {
            var typeInfo = DesignViewModelTypeInfo.FromType(type);
            // A type that DesignViewModelTypeInfo.FromType cannot describe is rejected with
            // ArgumentNullException naming the type parameter.
            _typeInfo = typeInfo ?? throw new ArgumentNullException(nameof(type));
            TypeName = typeInfo.ToString();
        }
        public DesignViewModelPropertyBuilder(Type type, string name) : this(type) { Name = name; }
        public DesignViewModelPropertyBuilder(Type type, string name, IList<Attribute> attributes) : this(type, name)
        {
            AddAttributes(attributes);
        }
        /// <summary>
        /// Reads attribute metadata with GetCustomAttributesData instead of instantiating
        /// attributes. It keeps only public Attribute types and skips TupleElementNamesAttribute.
        /// </summary>
        public DesignViewModelPropertyBuilder(PropertyInfo propertyInfo) : this((propertyInfo ?? throw new ArgumentNullException(nameof(propertyInfo))).PropertyType, propertyInfo.Name)
        {
            foreach (var attr in propertyInfo.GetCustomAttributesData())
            {
                if (typeof(Attribute).IsAssignableFrom(attr.AttributeType) && attr.AttributeType.IsPublic)
                {
                    if (typeof(System.Runtime.CompilerServices.TupleElementNamesAttribute) == attr.AttributeType)
                        continue;

                    var item = new DesignViewModelAttributeBuilder(attr);
                    Attributes.Add(item);
                }
            }
        }
        public DesignViewModelPropertyBuilder(IPropertyDescriptor propertyInfo) : this((propertyInfo ?? throw new ArgumentNullException(nameof(propertyInfo))).Type, propertyInfo.Name, propertyInfo.Attributes) { }

        public DesignViewModelPropertyBuilder(DesignViewModelPropertyBuilder source) : base(source)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            // The fields are copied directly, so the copy keeps the already parsed type info.
            // Source goes through its setter, but the value is already normalized.
            _typeInfo = source._typeInfo;
            _typeName = source._typeName;
            Source = source.Source;
            Expression = source.Expression;
            IsAutoCastExpression = source.IsAutoCastExpression;
            DefaultValueSource = source.DefaultValueSource;
            DefaultValueExpression = source.DefaultValueExpression;
            OverrideDictionaryKey = source.OverrideDictionaryKey;
            IsReadOnly = source.IsReadOnly;
        }

        /// <summary>
        /// Checks run in order: unknown or empty type, then void, then a blank name, then
        /// attributes, and the first failure returns null. The name check rejects whitespace-only
        /// names, which is stricter than the model builder's IsNullOrEmpty test.
        /// </summary>
        internal DesignViewModelPropertyDefinition TryCreate(DataStateBuilder stateBuilder, ref int line)
        {
            var type = TypeInfo;
            if (type == null)
            {
                var typeName = TypeName;
                if (string.IsNullOrEmpty(typeName))
                {
                    stateBuilder.Add(nameof(TypeName), DataStateType.Error, "Type name is empty or invalid.");
                    return null;
                }
                else
                {
                    stateBuilder.Add(nameof(TypeName), DataStateType.Error, $"Type \"{typeName}\" not found.");
                    return null;
                }
            }
            if (type.Type == typeof(void))
            {
                stateBuilder.Add(nameof(TypeName), DataStateType.Error, "Void is not valid type for property.");
                return null;
            }

            var name = Name;
            if (string.IsNullOrWhiteSpace(name))
            {
                stateBuilder.Add(nameof(Name), DataStateType.Error, "Name is empty or invalid.");
                return null;
            }

            var attributes = new List<Attribute>();
            if (!TryCreateAttributes(attributes, stateBuilder, ref line))
                return null;

            return new DesignViewModelPropertyDefinition(type, name, attributes, Source, OverrideDictionaryKey);
        }

        /// <summary>
        /// With no source the property is writable, and an explicit IsReadOnly makes it read-only.
        /// Otherwise the source provider's IsReadOnly decides, and a Source no provider recognizes
        /// counts as read-only.
        /// </summary>
        internal bool CalculateIsReadOnly()
        {
            if (DesignViewModelPropertySource.IsNone(Source))
                return false;
            if (IsReadOnly)
                return true;

            return DesignPropertySourceProvider.Find(Source)?.IsReadOnly ?? true;
        }

        public override string ToString() => Name ?? string.Empty;

        internal string GetDefaultValueExpressionInternal()
        {
            // An empty DefaultValueExpression counts as unset. The fallback is "{}" for a "Json"
            // default source and null for any other.
            return DefaultValueExpression.NullIfEmpty() ?? (DefaultValueSource == "Json" ? "{}" : null);
        }
    }
}
