/*
 * Base class for the named property sources. Each subclass builds a property's getter and optional
 * setter in CreateAccessors, and picks the settings object the designer shows in
 * CreateDesignViewModel. The static helpers compile C# expressions into Func<DesignViewModelData,
 * object> delegates and record which properties depend on which. They also split macro text with
 * {expression} placeholders into a string.Format pattern plus argument delegates, resolve dotted
 * member paths into property descriptors, and wrap getters in caches held by each
 * DesignViewModelData. Build problems go to context.StateBuilder as warnings and are signalled by
 * a null or false result.
 */
using System;
using System.Linq;
using FenraNix.Utils;

namespace FenraNix.UI.Design.Sources
{
    public abstract class DesignPropertySource
    {
        /// <summary>
        /// DictionarySource returns false; ExpressionSource and FormattedStringSource return true,
        /// since their values are computed and cannot be written back.
        /// </summary>
        public abstract bool IsReadOnly { get; }

        /// <summary>
        /// Fills context.Getter, and context.Setter where the source supports writing, for one
        /// property. False signals that the accessors could not be built.
        /// </summary>
        public abstract bool CreateAccessors(IDesignPropertyAccessorBuilderContext context);
        /// <summary>
        /// Returns the settings object the designer edits for this source, or null. editorMode
        /// selects between the compact variant and the full editor variant.
        /// </summary>
        public abstract object CreateDesignViewModel(IDesignPropertySourceBuilderContext context, bool editorMode);

        /// <summary>
        /// Compiles one expression into a getter in four steps: reject empty text, set the parser's
        /// result type, record dependencies on other properties, then parse and compile. Each
        /// failure adds a warning or the caught exception to context.StateBuilder and returns null.
        /// The context must be a DesignViewModelPropertySourceBuilderContext, because the cast for
        /// the parser options sits outside the try block and throws InvalidCastException otherwise.
        /// </summary>
        protected static System.Func<DesignViewModelData, object> CreateExpressionDelegate(string expression, IDesignPropertyAccessorBuilderContext context, bool isUnknownResultType)
        {
            // Base
            if (string.IsNullOrEmpty(expression))
            {
                context.StateBuilder.Add(Components.DataStateType.Warning, $"Property '{context.PropertyName}' uses empty empty expression.");
                return null;
            }

            // Parser options
            var options = ((DesignViewModelPropertySourceBuilderContext)context).ParserOptions;
            // Auto-cast expressions are parsed to object, so they need not match the property's
            // own type. Otherwise the parser must produce exactly context.Type.
            options.ResultType = isUnknownResultType ? typeof(object) : context.Type;

            // Dependencies
            var identifiersResult = Utils.ExpressionParser.DetectIdentifiers(expression, options);
            // The loop returns on its first pass, so only the first unknown identifier is
            // reported.
            foreach (var missingIdentifier in identifiersResult.missingIdentifiers)
            {
                context.StateBuilder.Add(Components.DataStateType.Warning, $"Property '{context.PropertyName}' uses unknown parameter '{missingIdentifier}' in expression.");
                return null;
            }

            // Each identifier that names a sibling property becomes a dependency edge. The current
            // property is added to the Derivatives set of every property it reads, so that
            // property knows who depends on it. Identifiers with no matching property are skipped.
            foreach (var dependsOnIdentifier in identifiersResult.dependsOnIdentifiers)
            {
                var property = context.PropertiesMap.TryGetValueDefault(dependsOnIdentifier);
                if (property is null)
                    continue;

                // Walks this property's Derivatives through Recursive and rejects the expression
                // if the property being read turns up there. Adding that edge would close a
                // dependency cycle.
                if (context.Property.Derivatives?.Recursive(x => x.Derivatives)?.Contains(property) == true)
                {
                    context.StateBuilder.Add(Components.DataStateType.Warning, $"Properties '{context.PropertyName}' and '{dependsOnIdentifier}' have recursive expressions.");
                    return null;
                }

                // Self-reference is checked by name. This catches it even while Derivatives is
                // still null, because the check above is then false.
                if (property.Name == context.PropertyName)
                {
                    context.StateBuilder.Add(Components.DataStateType.Warning, $"Property '{context.PropertyName}' has recursive call.");
                    return null;
                }

                (property.Derivatives ?? (property.Derivatives = new System.Collections.Generic.HashSet<DesignViewModelPropertyDefinition>())).Add(context.Property);
            }

            // Exec
            try
            {
                // Parse errors come back as text and are reported as a warning. Exceptions from
                // parsing, compiling or the delegate cast below are caught and recorded whole.
                if (!Utils.ExpressionParser.TryParse(expression, options, out var lambdaExpression, out var error))
                {
                    context.StateBuilder.Add(Components.DataStateType.Warning, error);
                    return null;
                }

                // Wrapping the body in Convert(object) boxes value-type results. Without it, an
                // int-returning lambda compiles to a delegate type that the cast to
                // Func<DesignViewModelData, object> rejects.
                if (lambdaExpression.ReturnType != typeof(object)) // the parser returns the result type; accessors return object
                    lambdaExpression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.Convert(lambdaExpression.Body, typeof(object)), lambdaExpression.Parameters);
                Delegate @delegate = lambdaExpression.Compile();
                // The cast requires a lambda with a single DesignViewModelData parameter. Any
                // other shape throws here and is recorded by the catch.
                return (System.Func<DesignViewModelData, object>)@delegate;
            }
            catch (Exception exc)
            {
                context.StateBuilder.Add(exc);
                return null;
            }
        }
        /// <summary>
        /// Turns macro text such as "Hello {Name}" into a format string and one object-typed
        /// delegate per distinct placeholder expression. Returns null after a warning on empty
        /// text, on any format error, or when any argument fails to compile.
        /// </summary>
        protected static (string format, System.Collections.Generic.List<System.Func<DesignViewModelData, object>> arguments)? ParseMacroExpression(IDesignPropertyAccessorBuilderContext context, string expression)
        {
            if (string.IsNullOrEmpty(expression))
            {
                context.StateBuilder.Add(Components.DataStateType.Warning, $"Empty expression for '{context.PropertyName}' property.");
                return null;
            }

            // Parse
            var (format, arguments, wasError) = ReformatMacroExpression(expression, context.StateBuilder);
            if (wasError)
                return null;

            // Arguments
            System.Collections.Generic.List<System.Func<DesignViewModelData, object>> argumentDelegates;
            // Warnings raised while compiling arguments are grouped under an ExpressionArguments
            // section, each under its own "Argument i" item.
            using (context.StateBuilder.BeginMemberSection("ExpressionArguments"))
            {
                // Select is lazy, so TakeWhile stops compiling at the first argument that fails.
                // The count check below turns the resulting short list into a null result.
                argumentDelegates = arguments
                    .Select((x, i) => { using (context.StateBuilder.BeginItemSection("Argument " + i)) return CreateExpressionDelegate(x, context, true); })
                    .TakeWhile(x => !(x is null))
                    .ToList();
            }

            if (argumentDelegates.Count != arguments.Count)
                return null;

            return (format, argumentDelegates);
        }

        /// <summary>
        /// Scans the text once, copying literal characters into the format and collecting text
        /// between single braces as an argument. Repeated arguments reuse their index; for example
        /// "{A} of {B}, {A}" gives format "{0} of {1}, {0}" with arguments [A, B]. Escaped braces
        /// "{{" and "}}" stay doubled, so string.Format later prints a single brace. The scan stops
        /// at the first error after adding its warning.
        /// </summary>
        private static (string format, System.Collections.Generic.IList<string> arguments, bool wasError) ReformatMacroExpression(string expression, Components.DataStateBuilder stateBuilder)
        {
            var expressionFormat = new System.Text.StringBuilder();
            var expressionArguments = new System.Collections.Generic.List<string>();

            var currentArgument = new System.Text.StringBuilder();
            var collectArgument = false;
            var wasError = false;
            for (var i = 0; i < expression.Length && !wasError; ++i)
            {
                var c = expression[i];
                switch (c)
                {
                    case '{':
                        {
                            // A second '{' right after an opening one is an escaped brace.
                            // Collection is cancelled and "{{" goes to the format.
                            if (collectArgument)
                            {
                                collectArgument = false;
                                expressionFormat.Append("{{");
                            }
                            else
                                collectArgument = true;
                            break;
                        }
                    // Inside an argument, "}}" adds one '}' to the argument text; outside, it
                    // stays doubled for string.Format. The index skips the second brace.
                    case '}' when i + 1 < expression.Length && expression[i + 1] == '}':
                        {
                            ++i;
                            if (collectArgument)
                                currentArgument.Append(c);
                            else
                                expressionFormat.Append("}}");
                            break;
                        }
                    // A lone '}' closes the current argument. Without an open '{' it is a format
                    // error.
                    case '}':
                        {
                            if (!collectArgument)
                            {
                                wasError = true;
                                stateBuilder.Add(Components.DataStateType.Warning, "Format error, missing '{'.");
                            }
                            else
                            {
                                collectArgument = false;
                                // Trimming makes "{ A }" and "{A}" share one index. A placeholder
                                // holding only spaces counts as empty.
                                var argument = currentArgument.ToString().Trim();
                                currentArgument.Clear();

                                if (string.IsNullOrEmpty(argument))
                                {
                                    wasError = true;
                                    stateBuilder.Add(Components.DataStateType.Warning, "Format error, empty expression.");
                                }
                                else
                                {
                                    var argumentIndex = expressionArguments.IndexOf(argument);
                                    if (argumentIndex < 0)
                                    {
                                        // The triple braces emit a literal placeholder. With two
                                        // arguments already stored, this appends "{2}".
                                        expressionFormat.Append($"{{{expressionArguments.Count}}}");
                                        expressionArguments.Add(argument);
                                    }
                                    else
                                        expressionFormat.Append($"{{{argumentIndex}}}");
                                }
                            }
                            break;
                        }
                    default:
                        {
                            if (collectArgument)
                                currentArgument.Append(c);
                            else
                                expressionFormat.Append(c);
                            break;
                        }
                }
            }

            // Text that ends inside an open placeholder, such as "Total {Count", is an error.
            if (collectArgument)
            {
                wasError = true;
                stateBuilder.Add(Components.DataStateType.Warning, "Format error, missing '}'.");
            }

            return new(expressionFormat.ToString(), expressionArguments, wasError);
        }
        /// <summary>
        /// Resolves a dotted path against the source's model type into a chain of property
        /// descriptors, in path order. Returns null when ModelType is unset or any segment is not
        /// found. The first segment comes from ModelTypeDescriptor when that is present, otherwise
        /// by reflection on ModelType. Later segments are resolved by reflection through
        /// ResolveMember.
        /// </summary>
        protected static System.Collections.Generic.IList<ComponentModel.IPropertyDescriptor> ResolveModelMember(DesignViewModelSource source, string expression)
        {
            // Model
            if (source.ModelType is null)
                return null;

            // Find
            var splitterIndex = expression.IndexOf('.');
            var firstName = splitterIndex >= 0 ? expression.Substring(0, splitterIndex) : expression;

            ComponentModel.IPropertyDescriptor firstDescriptor = null;
            var modelTypeDescriptor = source.ModelTypeDescriptor;
            if (modelTypeDescriptor is not null)
                firstDescriptor = modelTypeDescriptor.Properties.FirstOrDefault(x => x.Name == firstName);
            else  // Fallback, type was not compiled
            {
                var firstProperty = TypeUtils.GetProperty(source.ModelType, firstName, false, false);
                if (firstProperty is not null)
                    firstDescriptor = ComponentModel.ReflectionMemberDescriptor.CreateProperty(firstProperty);
            }

            // Return
            if (firstDescriptor is null)
                return null;

            // Capacity 3 is only a size hint. For example, "Customer.Address.City" yields
            // descriptors for Customer, Address and City.
            var descriptors = new System.Collections.Generic.List<ComponentModel.IPropertyDescriptor>(splitterIndex > 0 ? 3 : 1) { firstDescriptor };
            if (splitterIndex > 0 && !ResolveMember(firstDescriptor.Type, expression.Substring(splitterIndex + 1), descriptors))
                return null;

            return descriptors;
        }
        /// <summary>
        /// Walks each dot-separated segment from the given type, adding one descriptor per segment
        /// and moving on to that property's type. Returns false at the first missing property;
        /// descriptors added before that stay in the collection.
        /// </summary>
        protected static bool ResolveMember(System.Type type, string expression, System.Collections.Generic.ICollection<ComponentModel.IPropertyDescriptor> descriptors)
        {
            var expressionFragments = expression.Split('.');
            foreach (var fragment in expressionFragments)
            {
                ComponentModel.IPropertyDescriptor descriptor = null;
                var property = TypeUtils.GetProperty(type, fragment, false, false);
                if (property != null)
                    descriptor = ComponentModel.ReflectionMemberDescriptor.CreateProperty(property);

                if (descriptor is null)
                    return false;

                descriptors.Add(descriptor);
                type = descriptor.Type;
            }

            return true;
        }
        /// <summary>
        /// Same path walk, but the first segment names a property of the view model builder rather
        /// than a model type. A single name returns that property with an empty descriptor list.
        /// "Order.Total" returns the Order property plus a descriptor for Total on Order's type.
        /// Returns null when either step fails.
        /// </summary>
        protected static (DesignViewModelPropertyBuilder rootProperty, System.Collections.Generic.IList<ComponentModel.IPropertyDescriptor> descriptors)? ResolveMember(DesignViewModelBuilder builder, string expression)
        {
            var splitterIndex = expression.IndexOf('.');
            var firstName = splitterIndex >= 0 ? expression.Substring(0, splitterIndex) : expression;

            var firstProperty = builder.Properties.FirstOrDefault(x => x.Name == firstName);
            if (firstProperty is null)
                return null;

            if (splitterIndex < 0)
                return (firstProperty, Array.Empty<ComponentModel.IPropertyDescriptor>());

            var descriptors = new System.Collections.Generic.List<ComponentModel.IPropertyDescriptor>(3);
            if (!ResolveMember(firstProperty.TypeInfo.Type, expression.Substring(splitterIndex + 1), descriptors))
                return null;

            return (firstProperty, descriptors);
        }
        protected static object GetDefaultValue(System.Type type)
        {
            // Non-nullable value types get their zero value (0, false, or a default struct).
            // Reference types and Nullable<T> get null.
            return type.IsValueType && Nullable.GetUnderlyingType(type) is null ? Activator.CreateInstance(type) : null;
        }

        /// <summary>
        /// Wraps a getter so its result is kept in the data object's cache under the property name.
        /// A null result is remembered through a separate "-ValueChecked" flag. The inner getter
        /// therefore runs only for a cache that holds neither entry.
        /// </summary>
        protected static System.Func<DesignViewModelData, object> UseCache(IDesignPropertyAccessorBuilderContext context, System.Func<DesignViewModelData, object> innerValueFuc)
        {
            var valueKey = context.PropertyName;
            var checkKey = valueKey + "-ValueChecked";
            System.Func<DesignViewModelData, object> expressionDelegate = c =>
            {
                // Get value
                var value = c.GetCacheValue(valueKey);
                // Without the flag, a getter that returns null would run on every read, since a
                // null cache value looks the same as a missing one.
                if (value is null && !Equals(c.GetCacheValue(checkKey), DataHelper.True))
                {
                    value = innerValueFuc.Invoke(c);
                    if (value is null)
                        c.SetCacheValue(checkKey, DataHelper.True);
                    else
                        c.SetCacheValue(valueKey, value);
                }

                return value;
            };
            return expressionDelegate;
        }
        /// <summary>
        /// Caches a computed value and recomputes it only when an argument value changes. Each read
        /// still evaluates every argument delegate and compares the results by Equals with the
        /// object[] stored under "&lt;name&gt;-Arguments"; the first read always computes. For
        /// example, with (3, "x") stored, reading (3, "x") again returns the cached value, while
        /// (4, "x") updates slot 0 and recomputes.
        /// </summary>
        protected static System.Func<DesignViewModelData, object> UseCacheWithArguments(IDesignPropertyAccessorBuilderContext context, System.Collections.Generic.IList<System.Func<DesignViewModelData, object>> argumentDelegates, System.Func<DesignViewModelData, object[], object> innerValueFuc)
        {
            // Base
            if (argumentDelegates.Count == 0)
                return UseCache(context, c => innerValueFuc.Invoke(c, System.Array.Empty<object>()));

            // Value
            var valueKey = context.PropertyName;
            var argumentsKey = valueKey + "-Arguments";
            System.Func<DesignViewModelData, object> expressionDelegate = c =>
            {
                // Get arguments
                var arguments = c.GetCacheValue(argumentsKey) as object[];
                var hasChanges = false;
                if (arguments is null)
                {
                    hasChanges = true;
                    arguments = new object[argumentDelegates.Count];
                    // The array is stored before it is filled and is then updated in place. The
                    // cache therefore holds the arguments of the latest read.
                    c.SetCacheValue(argumentsKey, arguments);
                }
                for (var i = 0; i < argumentDelegates.Count; ++i)
                {
                    var argument = argumentDelegates[i].Invoke(c);
                    // Equals compares boxed values by value, so a freshly computed 3 matches a
                    // stored 3.
                    if (!Equals(argument, arguments[i]))
                    {
                        hasChanges = true;
                        arguments[i] = argument;
                    }
                }

                if (!hasChanges)
                    return c.GetCacheValue(valueKey);

                // Get value
                var value = innerValueFuc.Invoke(c, arguments);
                c.SetCacheValue(valueKey, value);
                return value;
            };
            return expressionDelegate;
        }
    }
}
