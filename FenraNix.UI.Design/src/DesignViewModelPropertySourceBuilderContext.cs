/*
 * Holds the shared, mutable state the property sources of one model see while their accessors are
 * built. Properties are registered in order with AddProperty. The caller sets CurrentProperty and
 * CurrentPropertyBuilder (and IsForDefaultValue) before each property is built, and Type,
 * Expression and the interface's Getter and Setter act on that current property. When an
 * expression is parsed, a bare name that matches a registered property becomes a typed read of
 * that property's value. The reading property is recorded in the read one's Derivatives, and
 * cycles are refused. The parser options are built once and reused for every property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using FenraNix.UI.Components;
using FenraNix.UI.Design.Sources;
using FenraNix.UI.Utils;

namespace FenraNix.UI.Design
{
    /// <summary>
    /// What the property sources of one model see while <see cref="DesignViewModelBuilder.TryCreate"/> builds its accessors:
    /// the model's properties, the one being built, and the expression parser's options (an expression reads the other
    /// properties of the model by name, and Model/ModelContext as the source's types).
    /// </summary>
    internal sealed class DesignViewModelPropertySourceBuilderContext : IDesignPropertyAccessorBuilderContext
    {
        /// <summary>
        /// The name of the single declared parameter of parsed expressions; ResolveMember looks it
        /// up by this name to recognise member accesses on the data.
        /// </summary>
        private const string DataParameterName = "__data";
        /// <summary>
        /// The generic definition of GetPropertyValue; ResolveMember closes it over each read
        /// property's type.
        /// </summary>
        private static readonly MethodInfo s_getValueMethod = typeof(DesignViewModelPropertySourceBuilderContext).GetMethod(nameof(GetPropertyValue), BindingFlags.NonPublic | BindingFlags.Static);

        private ExpressionParserOptions _parserOptions;

        public DesignViewModelSource Source { get; }
        public DesignViewModelBuilder Model { get; }
        public DataStateBuilder StateBuilder { get; }

        public List<DesignViewModelPropertyDefinition> Properties { get; } = new List<DesignViewModelPropertyDefinition>();
        public Dictionary<string, DesignViewModelPropertyDefinition> PropertiesMap { get; } = new Dictionary<string, DesignViewModelPropertyDefinition>();

        public DesignViewModelPropertyBuilder CurrentPropertyBuilder { get; set; }
        public DesignViewModelPropertyDefinition CurrentProperty { get; set; }
        public bool IsForDefaultValue { get; set; }

        /// <summary>
        /// Built on first use, so the included types are read then, and later changes to the
        /// settings don't reach a context whose options already exist.
        /// </summary>
        public ExpressionParserOptions ParserOptions => _parserOptions ??= CreateParserOptions();

        /// <summary>
        /// These forward to the current property or builder, so reading them before CurrentProperty
        /// or CurrentPropertyBuilder is set throws a NullReferenceException.
        /// </summary>
        public Type Type => CurrentProperty.Type;
        public string PropertyName => CurrentProperty.Name;
        public bool IsReadOnly => CurrentPropertyBuilder.IsReadOnly;
        public bool IsAutoCastExpression => CurrentPropertyBuilder.IsAutoCastExpression;
        /// <summary>
        /// While IsForDefaultValue is set, sources parse the default-value expression instead of
        /// the property's main expression.
        /// </summary>
        public string Expression => IsForDefaultValue ? CurrentPropertyBuilder.GetDefaultValueExpressionInternal() : CurrentPropertyBuilder.Expression;

        public DesignViewModelPropertySourceBuilderContext(DesignViewModelSource source, DesignViewModelBuilder model, DataStateBuilder stateBuilder)
        {
            Source = source;
            Model = model ?? throw new ArgumentNullException(nameof(model));
            StateBuilder = stateBuilder ?? throw new ArgumentNullException(nameof(stateBuilder));
        }

        public void AddProperty(DesignViewModelPropertyDefinition property)
        {
            // Indices step by ten: the first property gets 0 and the third gets 20. A duplicate
            // name makes PropertiesMap.Add throw after the property was already appended to
            // Properties.
            property.Index = Properties.Count * 10;
            Properties.Add(property);
            PropertiesMap.Add(property.Name, property);
        }

        private ExpressionParserOptions CreateParserOptions()
        {
            var options = new ExpressionParserOptions
            {
                UseFirstParameterAsThis = true,
                CustomPropertyResolver = ResolveMember
            };
            options.Parameters.Add((typeof(DesignViewModelData), DataParameterName));
            // The global included types come first, then the source's; a null Source adds none.
            foreach (var type in ViewModelDesignerSettings.IncludedExpressionTypes.Concat(Source?.IncludedExpressionTypes ?? Enumerable.Empty<Type>()))
                options.IncludedTypes.Add(type);
            return options;
        }
        private System.Linq.Expressions.Expression ResolveMember(IExpressionParserMemberResolverContext context)
        {
            var data = context.GetParameter(DataParameterName);
            // Only members read directly on the data parameter are handled here; returning null
            // declines the member.
            if (data == null || context.Instance != data)
                return null;

            if (PropertiesMap.TryGetValue(context.MemberName, out var property))
            {
                // The property read by the current one's expression: record the dependency, refuse a cycle
                var current = CurrentProperty;
                // A property that reads itself is refused here, because the Derivatives check
                // below only sees other properties.
                if (property == current)
                    throw new FormatException($"Property '{current.Name}' has recursive call.");
                // Example: while A's expression is parsed and reads B, B.Derivatives gains A;
                // later, when B's expression reads A, the current property is B, B.Derivatives
                // reaches A, and the pair is refused.
                if (current.Derivatives?.Recursive(x => x.Derivatives).Contains(property) == true)
                    throw new FormatException($"Properties '{current.Name}' and '{property.Name}' have recursive expressions.");
                (property.Derivatives ??= new HashSet<DesignViewModelPropertyDefinition>()).Add(current);

                // The read becomes a call to GetPropertyValue<T> with the property as a constant,
                // so the value is fetched from the data each time the expression runs.
                return System.Linq.Expressions.Expression.Call(s_getValueMethod.MakeGenericMethod(property.Type), data, System.Linq.Expressions.Expression.Constant(property));
            }

            // Model and ModelContext are cast to the source's declared types so an expression can
            // reach their members; with no source or no declared type, the name is declined.
            var sourceType = context.MemberName switch
            {
                nameof(DesignViewModelData.Model) => Source?.ModelType,
                nameof(DesignViewModelData.ModelContext) => Source?.ModelContextType,
                _ => null
            };
            return sourceType != null ? System.Linq.Expressions.Expression.Convert(System.Linq.Expressions.Expression.Property(data, context.MemberName), sourceType) : null;
        }
        /// <summary>
        /// A null value, or a value not of type T, yields default(T), e.g. 0 for an int property.
        /// </summary>
        private static T GetPropertyValue<T>(DesignViewModelData data, DesignViewModelPropertyDefinition property)
            => data.GetValue(property) is T value ? value : default;

        #region IDesignPropertyAccessorBuilderContext

        DesignViewModelSource IDesignPropertyAccessorBuilderContext.Source => Source;
        Dictionary<string, DesignViewModelPropertyDefinition> IDesignPropertyAccessorBuilderContext.PropertiesMap => PropertiesMap;
        DesignViewModelBuilder IDesignPropertyAccessorBuilderContext.Model => Model;
        DesignViewModelPropertyDefinition IDesignPropertyAccessorBuilderContext.Property => CurrentProperty;
        DesignViewModelTypeInfo IDesignPropertyAccessorBuilderContext.TypeInfo => CurrentProperty.TypeInfo;
        bool IDesignPropertyAccessorBuilderContext.IsForDefaultValue { get => IsForDefaultValue; set => IsForDefaultValue = value; }
        /// <summary>
        /// An accessor a source assigns through the interface lands on CurrentProperty, which is
        /// how the built Getter and Setter reach the definition.
        /// </summary>
        Func<DesignViewModelData, object> IDesignPropertyAccessorBuilderContext.Getter { get => CurrentProperty.Getter; set => CurrentProperty.Getter = value; }
        Action<DesignViewModelData, object> IDesignPropertyAccessorBuilderContext.Setter { get => CurrentProperty.Setter; set => CurrentProperty.Setter = value; }

        #endregion
    }
}
